using System;
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
    [Range(0, 100)]
    public float speed = 10.0f;
    public float delay;
    public bool reverse;
    public bool clockWise = true;
    public bool endless = true;
    public bool finished = false;
    private bool clockWiseStart;
    private bool reverseWorked = false;
    private float currentTime;
    private float turned;

    // Use this for initialization
    void Start()
    {
        clockWiseStart = clockWise;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentTime < delay)
        {
            currentTime = currentTime + Time.deltaTime;
            return;
        }

        if (!finished)
        {
            // The last step of a turn is cut to end it at exactly 360 degrees.
            float angle = Mathf.Min(speed * Time.deltaTime, 360.0f - turned);
            transform.Rotate(new Vector3(0, 0, clockWiseStart ? -angle : angle));
            turned = turned + angle;
            if (turned >= 360.0f)
            {
                turned = 0.0f;
                if (reverse)
                {
                    clockWiseStart = !clockWiseStart;
                    // Without endless, the first turn only sets reverseWorked, so it stops after one turn each way.
                    if (!endless && reverseWorked)
                    {
                        finished = true;
                    }
                    reverseWorked = true;
                }
                else if (!endless)
                {
                    finished = true;
                }
            }
        }
    }
}
