/*
 * Plays a flipbook wake-up sequence by showing one of kiraSprites at a time, then waits 1.5
 * seconds and messages the main camera to start the credits. startKiraWakeupAnimation starts it
 * only when the first sprite is the active one, which setKiraWakeupFirst arranges, and it also
 * fires triggers on the bear and bear-eye animators.
 */
using System.Collections.Generic;
using UnityEngine;

public class KiraWakeUp : MonoBehaviour
{
    static string LOOKBEAR_ANIM_KEY = "lookBear";
    static string OPENEYE_ANIM_KEY = "openEye";
    private bool isAnimating = false;
    private bool isDelaying = false;
    private float delay = 0f;
    public GameObject bear;
    public GameObject bearEye;
    public List<GameObject> kiraSprites = new List<GameObject>();
    private int index = 0;
    private float step = 0.05f;
    private float totalTime = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isAnimating)
        {
            if (!isDelaying)
            {
                // At most one frame advances per Update, and frame n is left once totalTime
                // exceeds n times 0.05 s, so frame 0 is left on the second Update and frame 1
                // after 0.05 s.
                float compare = step * index;
                if (compare < totalTime)
                {
                    kiraSprites[index].SetActive(false);
                    index += 1;
                    index %= kiraSprites.Count;
                    kiraSprites[index].SetActive(true);
                    // Reaching the last sprite ends the stepping and starts the delay countdown,
                    // so the modulo wrap only matters for a single-sprite list.
                    if (index == kiraSprites.Count - 1)
                    {
                        isDelaying = true;
                    }
                }
                totalTime += Time.deltaTime;
            }
            else
            {
                delay -= Time.deltaTime;
                if (delay <= 0)
                {
                    stopKiraWakeupAnimation();
                }
            }
        }
    }

    public void setKiraWakeupFirst()
    {
        foreach (GameObject go in kiraSprites)
        {
            go.SetActive(false);
        }
        // Assumes a non-empty list; index 0 throws otherwise, as do isfirst and isLast.
        kiraSprites[0].SetActive(true);
    }

    public void setKiraWakeupLast()
    {
        foreach (GameObject go in kiraSprites)
        {
            go.SetActive(false);
        }
        kiraSprites[kiraSprites.Count - 1].SetActive(true);
    }

    public void startKiraWakeupAnimation()
    {
        if (isfirst())
        {
            isAnimating = true;
            isDelaying = false;
            delay = 1.5f;
            index = 0;
            totalTime = 0;
            Animator bearAnimator = bear.GetComponent<Animator>();
            bearAnimator.SetTrigger(LOOKBEAR_ANIM_KEY);
            Animator bearEyeAnimator = bearEye.GetComponent<Animator>();
            bearEyeAnimator.SetTrigger(OPENEYE_ANIM_KEY);
        }
    }

    public void stopKiraWakeupAnimation()
    {
        isAnimating = false;
        Camera.main.SendMessage("startCreditsAnimation");
    }

    public bool isLast()
    {
        return kiraSprites[kiraSprites.Count - 1].activeSelf;
    }

    public bool isfirst()
    {
        return kiraSprites[0].activeSelf;
    }
}
