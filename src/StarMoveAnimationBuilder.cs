/*
 * Builds and plays a legacy AnimationClip that drifts the object's local position away from where
 * it starts, with random offsets chosen each time it is built. Start keys the current position at
 * time 0, adds three more keys per axis at increasing times, sets the curves on the Transform and
 * plays the clip in ping-pong mode. OnEnable calls Start again, so each enable builds and adds a
 * fresh clip with new random values. The object needs an Animation component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StarMoveAnimationBuilder : MonoBehaviour
{
    private AnimationCurve curveX;
    private AnimationCurve curveY;
    public float firstRandomMinRange = -100f;
    public float firstRandomMaxRange = 100f;
    public bool firstX = true;
    public bool firstY = true;
    public float secondRandomMinRange = -100f;
    public float secondRandomMaxRange = 100f;
    public bool secondX = true;
    public bool secondY = true;
    public float thirdRandomMinRange = -100f;
    public float thirdRandomMaxRange = 100f;
    public bool thirdX = true;
    public bool thirdY = true;
    /// <summary>
    /// These are used as key times in seconds, not as frame rates; with randomFrameRate each key
    /// time is drawn between its value and the next one, so the first falls between 16 and 32.
    /// </summary>
    public float firstFrameRate = 16f;
    public float secondFrameRate = 32f;
    public float thirdFrameRate = 64f;
    public float fourthFrameRate = 128f;
    public bool randomFrameRate = true;
    Animation anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
        AnimationClip AC = new AnimationClip();
        AC.legacy = true;

        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        // The z curve gets only the time-0 key, so z stays at its starting value.
        AnimationCurve curveZ = new AnimationCurve();

        Vector3 vec = this.transform.localPosition;
        curveX.AddKey(0f, vec.x);
        curveY.AddKey(0f, vec.y);
        curveZ.AddKey(0f, vec.z);

        float framerate = firstFrameRate;
        if (randomFrameRate)
        {
            framerate = UnityEngine.Random.Range(firstFrameRate, secondFrameRate);
        }


        if (firstX)
        {
            // Example: a starting x of 10 and a draw of 30 put this key at 40, and the next key
            // adds its own draw to 40, so offsets accumulate rather than being measured from the
            // start.
            curveX.AddKey(framerate, vec.x + UnityEngine.Random.Range(firstRandomMinRange, firstRandomMaxRange));
        }
        else
        {
            curveX.AddKey(framerate, vec.x);
        }
        if (firstY)
        {
            curveY.AddKey(framerate, vec.y + UnityEngine.Random.Range(firstRandomMinRange, firstRandomMaxRange));
        }
        else
        {
            curveY.AddKey(framerate, vec.y);
        }

        // Only the x keys get their tangents changed, to slope 1 arriving and flat leaving; the y
        // keys keep whatever tangents AddKey gave them.
        Keyframe frameX = curveX[1];
        Keyframe frameY = curveY[1];
        frameX.inTangent = 1;
        frameX.outTangent = 0;
        curveX.MoveKey(1, frameX);

        framerate = secondFrameRate;
        if (randomFrameRate)
        {
            framerate = UnityEngine.Random.Range(secondFrameRate, thirdFrameRate);
        }

        if (secondX)
        {
            curveX.AddKey(framerate, frameX.value + UnityEngine.Random.Range(secondRandomMinRange, secondRandomMaxRange));
        }
        else
        {
            curveX.AddKey(framerate, frameX.value);
        }
        if (secondY)
        {
            curveY.AddKey(framerate, frameY.value + UnityEngine.Random.Range(secondRandomMinRange, secondRandomMaxRange));
        }
        else
        {
            curveY.AddKey(framerate, frameY.value);
        }
        frameX = curveX[2];
        frameY = curveY[2];
        frameX.inTangent = 1;
        frameX.outTangent = 0;
        curveX.MoveKey(2, frameX);

        framerate = thirdFrameRate;
        if (randomFrameRate)
        {
            framerate = UnityEngine.Random.Range(thirdFrameRate, fourthFrameRate);
        }

        if (thirdX)
        {
            curveX.AddKey(framerate, frameX.value + UnityEngine.Random.Range(thirdRandomMinRange, thirdRandomMaxRange));
        }
        else
        {
            curveX.AddKey(framerate, frameX.value);
        }
        if (thirdY)
        {
            curveY.AddKey(framerate, frameY.value + UnityEngine.Random.Range(thirdRandomMinRange, thirdRandomMaxRange));
        }
        else
        {
            curveY.AddKey(framerate, frameY.value);
        }


        AC.SetCurve("", typeof(Transform), "localPosition.x", curveX);
        AC.SetCurve("", typeof(Transform), "localPosition.y", curveY);
        AC.SetCurve("", typeof(Transform), "localPosition.z", curveZ);

        // PingPong plays the curves forward to the last key and back again, repeatedly.
        AC.wrapMode = WrapMode.PingPong;
        anim.AddClip(AC, AC.name);
        anim.Play(AC.name);
    }

    void OnEnable()
    {
        Start();
    }
}
