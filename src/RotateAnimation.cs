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

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
