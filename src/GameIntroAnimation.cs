/*
 * Runs a timed intro sequence as a per-frame state machine: the background fades in, the animation
 * objects fade in, a pause follows, the background dims to a set alpha, the play button fades in,
 * and the screen then waits until a press or playGame starts the final fade-out. startAnimation
 * must be called first, because it resets the per-phase countdowns, hides everything and sets
 * isAnimating, which Update checks each frame. Each phase method adds Time.deltaTime divided by
 * its public duration to an alpha and subtracts Time.deltaTime from its private countdown, moving
 * to the next state once that countdown runs out. The sequence is frozen while the linked
 * PanelTransition reports a game-to-game transition, and stopAnimation ends it by hiding the panel
 * and messaging the main camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameIntroAnimation : MonoBehaviour
{
    public GameObject platform;
    public GameObject transitionObject;
    /// <summary>
    /// Cached in Start from transitionObject; Update reads it every frame, so transitionObject
    /// needs a PanelTransition component.
    /// </summary>
    private PanelTransition panelTransition;
    public GameObject gameIntroPanel;
    public bool isAnimating = false;
    public AnimationState state = AnimationState.BACKGROUND_FADE_IN;
    public CanvasRenderer background;
    public CanvasRenderer playGameButton;
    private Color buttonColor;
    public float BACKGROUND_FADE_IN_DURATION = 1f;
    public float FADE_IN_DURATION = 1f;
    public float WAITING_DURATION = 1f;
    public float BACKGROUND_WAIT_ALPHA = 0.2f;
    public float BACKGROUND_FADE_OUT_DURATION = 1f;
    public float PLAY_BUTTON_FADE_IN_DURATION = 1f;
    public float FOREGROUND_FADE_OUT_DURATION = 1f;
    /// <summary>
    /// Countdowns for each phase, copied from the public durations in startAnimation, so Inspector
    /// values are taken at each start while the public fields stay as the per-frame alpha divisor.
    /// </summary>
    private float BACKGROUND_FADE_IN_DURATION_CALC = 1f;
    private float FADE_IN_DURATION_CALC = 1f;
    private float WAITING_DURATION_CALC = 1f;
    private float BACKGROUND_FADE_OUT_DURATION_CALC = 1f;
    private float PLAY_BUTTON_FADE_IN_DURATION_CALC = 1f;
    private float FOREGROUND_FADE_OUT_DURATION_CALC = 1f;

    public List<CanvasRenderer> animationObjects = new List<CanvasRenderer>();
    public List<SpriteRenderer> animationSpriteObjects = new List<SpriteRenderer>();

    public enum AnimationState
    {
        /// <summary>
        /// The phases run in the listed order except that PLAY_BUTTON_FADE_IN comes before
        /// FOREGROUND_WAIT, and FOREGROUND_WAIT only ends through input or playGame.
        /// </summary>
        BACKGROUND_FADE_IN, FADE_IN, WAITING, BACKGROUND_FADE_OUT, PLAY_BUTTON_FADE_IN, FOREGROUND_WAIT, FOREGROUND_FADE_OUT
    }

    void Start()
    {
        panelTransition = transitionObject.GetComponent<PanelTransition>();
    }

    void Update()
    {
        // Phases do not advance while a game-to-game transition is playing, so their countdowns
        // pause as well.
        if (isAnimating && !panelTransition.gameToGamePlaying())
        {
            switch (state)
            {
                case AnimationState.BACKGROUND_FADE_IN:
                    backgroundFadeIn();
                    break;

                case AnimationState.FADE_IN:
                    fadeIn();
                    break;

                case AnimationState.WAITING:
                    waiting();
                    break;

                case AnimationState.BACKGROUND_FADE_OUT:
                    backgroundFadeOut();
                    break;

                case AnimationState.FOREGROUND_WAIT:
                    foregroundWait();
                    break;

                case AnimationState.PLAY_BUTTON_FADE_IN:
                    playButtonFadeIn();
                    break;

                case AnimationState.FOREGROUND_FADE_OUT:
                    foregroundFadeOut();
                    break;

                default:
                    break;
            }
        }
        // Input is checked even when isAnimating is false; from WAITING onward a press jumps
        // straight to the fade-out, which then runs its full countdown.
        if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Submit"))
        {
            if (state == AnimationState.WAITING || state == AnimationState.BACKGROUND_FADE_OUT || state == AnimationState.FOREGROUND_WAIT || state == AnimationState.PLAY_BUTTON_FADE_IN)
            {
                state = AnimationState.FOREGROUND_FADE_OUT;
            }
        }
    }

    public void startAnimation()
    {
        gameIntroPanel.SetActive(true);
        BACKGROUND_FADE_IN_DURATION_CALC = BACKGROUND_FADE_IN_DURATION;
        FADE_IN_DURATION_CALC = FADE_IN_DURATION;
        WAITING_DURATION_CALC = WAITING_DURATION;
        BACKGROUND_FADE_OUT_DURATION_CALC = BACKGROUND_FADE_OUT_DURATION;
        PLAY_BUTTON_FADE_IN_DURATION_CALC = PLAY_BUTTON_FADE_IN_DURATION;
        FOREGROUND_FADE_OUT_DURATION_CALC = FOREGROUND_FADE_OUT_DURATION;
        isAnimating = true;
        state = AnimationState.BACKGROUND_FADE_IN;
        // The platform stays hidden until the background fade-in completes.
        platform.SetActive(false);
        // Everything starts transparent so the additive fades below climb from zero.
        hideAnimationObjects();
    }

    public void stopAnimation()
    {
        isAnimating = false;
        gameIntroPanel.SetActive(false);
        // SendMessage reaches components on the main camera's object by method name.
        Camera.main.SendMessage("unlockPlayerForIntroAnimation");
        Camera.main.SendMessage("checkTutorial");
    }

    public void hideAnimationObjects()
    {
        background.SetAlpha(0f);
        playGameButton.SetAlpha(0f);
        foreach (CanvasRenderer cr in animationObjects)
        {
            cr.SetAlpha(0f);
        }
        foreach (SpriteRenderer sp in animationSpriteObjects)
        {
            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, 0);
        }
    }

    public void showAnimationObjects()
    {
        background.SetAlpha(1f);
        playGameButton.SetAlpha(1f);
        foreach (CanvasRenderer cr in animationObjects)
        {
            cr.SetAlpha(1f);
        }
        foreach (SpriteRenderer sp in animationSpriteObjects)
        {
            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, 1);
        }
    }

    public void backgroundFadeIn()
    {
        // Example: a duration of 1 at 60 frames per second adds about 0.0167 per frame and reaches
        // about 1 after 60 frames; the countdown, not the alpha, ends the phase.
        float delta = Time.deltaTime / BACKGROUND_FADE_IN_DURATION;
        this.BACKGROUND_FADE_IN_DURATION_CALC -= Time.deltaTime;
        background.SetAlpha(background.GetAlpha() + delta);
        if (this.BACKGROUND_FADE_IN_DURATION_CALC <= 0f)
        {
            Camera.main.SendMessage("playRandomMusic");
            state = AnimationState.FADE_IN;
            platform.SetActive(true);
        }
    }

    public void fadeIn()
    {
        float delta = Time.deltaTime / FADE_IN_DURATION;
        this.FADE_IN_DURATION_CALC -= Time.deltaTime;
        foreach (CanvasRenderer cr in animationObjects)
        {
            cr.SetAlpha(cr.GetAlpha() + delta);
        }
        foreach (SpriteRenderer sp in animationSpriteObjects)
        {
            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, sp.color.a + delta);
        }
        if (this.FADE_IN_DURATION_CALC <= 0f)
        {
            state = AnimationState.WAITING;
        }
    }

    public void waiting()
    {
        this.WAITING_DURATION_CALC -= Time.deltaTime;
        if (this.WAITING_DURATION_CALC <= 0f)
        {
            state = AnimationState.BACKGROUND_FADE_OUT;
        }
    }

    public void backgroundFadeOut()
    {
        float delta = Time.deltaTime / BACKGROUND_FADE_OUT_DURATION;
        this.BACKGROUND_FADE_OUT_DURATION_CALC -= Time.deltaTime;
        // The background only dims down to about BACKGROUND_WAIT_ALPHA, possibly one step below
        // it, then holds while the countdown finishes; from alpha 1 with a duration of 1 it stops
        // dimming after about 0.8 seconds and holds for 0.2.
        if (background.GetAlpha() > BACKGROUND_WAIT_ALPHA)
        {
            background.SetAlpha(background.GetAlpha() - delta);
        }
        if (this.BACKGROUND_FADE_OUT_DURATION_CALC <= 0f)
        {
            state = AnimationState.PLAY_BUTTON_FADE_IN;
        }
    }

    /// <summary>
    /// Does nothing; the state is left only through the input check in Update or through playGame.
    /// </summary>
    public void foregroundWait()
    {

    }

    public void playButtonFadeIn()
    {
        float delta = Time.deltaTime / PLAY_BUTTON_FADE_IN_DURATION;
        this.PLAY_BUTTON_FADE_IN_DURATION_CALC -= Time.deltaTime;
        playGameButton.SetAlpha(playGameButton.GetAlpha() + delta);
        // This phase ends once its countdown is strictly below zero, while the other phases also
        // end at exactly zero.
        if (this.PLAY_BUTTON_FADE_IN_DURATION_CALC < 0f)
        {
            state = AnimationState.FOREGROUND_WAIT;
        }

    }

    public void foregroundFadeOut()
    {
        // The same step is subtracted from every object, so the background, which starts near
        // BACKGROUND_WAIT_ALPHA, reaches zero well before the animation objects that start near 1.
        float delta = Time.deltaTime / FOREGROUND_FADE_OUT_DURATION;
        this.FOREGROUND_FADE_OUT_DURATION_CALC -= Time.deltaTime;
        
        foreach (CanvasRenderer cr in animationObjects)
        {
            cr.SetAlpha(cr.GetAlpha() - delta);
        }
        
        foreach(SpriteRenderer sp in animationSpriteObjects)
        {
            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, sp.color.a - delta);
        }

        playGameButton.SetAlpha(playGameButton.GetAlpha() - delta);
        background.SetAlpha(background.GetAlpha() - delta);

        if (this.FOREGROUND_FADE_OUT_DURATION_CALC <= 0f)
        {
            // stopAnimation clears isAnimating, so no further phase method runs.
            stopAnimation();
        }
    }

    public void playGame()
    {
        // Only acts in FOREGROUND_WAIT, so a call before the play button has finished fading in is
        // ignored.
        if (state == AnimationState.FOREGROUND_WAIT)
        {
            state = AnimationState.FOREGROUND_FADE_OUT;
        }
    }
}
