/*
 * Plays a credits screen as a per-frame state machine. After startAnimation, the background fades
 * to bgFadeInAlpha, then the logo, each text in list order and the button fade in, and the screen
 * waits for the button, Fire1 or Submit. Next the background fades to full opacity, the level
 * panel replaces the game panel behind it, and everything fades out before the credits panel is
 * hidden. Each fade adds deltaTime over its duration to its own private value. The full background
 * fade continues from the alpha the half fade reached.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CreditsAnimation : MonoBehaviour {

	public GameObject gameCreditsPanel;
	public SpriteRenderer gameBlock;
	public SpriteRenderer levelBlock;
	public GameObject gamePanel;
	public GameObject levelPanel;

	// CREDIT ANIMATION
	public List<CanvasRenderer> texts = new List<CanvasRenderer>();
	/// <summary>
	/// START_WAITING falls to the default case in Update, so nothing animates until startAnimation
	/// sets a new state.
	/// </summary>
	public enum AnimationState {START_WAITING, BACKGROUND_HALF_FADE_IN, LOGO_FADE_IN, TEXT_FADE_IN, BUTTON_FADE_IN, WAITING, BACKGROUND_FULL_FADE_IN, ALL_FADE_OUT}
	public AnimationState state;
	public SpriteRenderer logo;
	public CanvasRenderer background;
	public SpriteRenderer goLevelButton;

	public UnityEngine.UI.Image buttonImage;
	
	public float bgFadeInAlpha = 0.7f;

	public float bgFadeInDuration = 1.0f;
	public float logoFadeInDuration = 1.0f;
	public float textFadeInDuration = 1.0f;
	public float buttonFadeInDuration = 1.0f;
	public float bgFullFadeInDuration = 1.0f;
	public float allFadeOutDuration = 1.0f;

	/// <summary>
	/// Index of the one text now fading in; texts appear one after another, not together.
	/// </summary>
	private int textIndex = 0;
	
	private float BG_FADEIN_ALPHA_CALC = 0.0f;
	private float LOGO_FADEIN_ALPHA_CALC = 0.0f;
	private float TEXT_FADEIN_ALPHA_CALC = 0.0f;
	private float BUTTON_FADEIN_ALPHA_CALC = 0.0f;
	private float BG_FULL_FADEIN_ALPHA_CALC = 0.0f;
	private float ALL_FADEOUT_ALPHA_CALC = 0.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case AnimationState.BACKGROUND_HALF_FADE_IN:
			backgroundHalfFadeIn ();
			break;
		case AnimationState.LOGO_FADE_IN:
			logoFadeIn ();
			break;
		case AnimationState.TEXT_FADE_IN:
			textFadeIn ();
			break;
		case AnimationState.BUTTON_FADE_IN:
			buttonFadeIn ();
			break;
		case AnimationState.WAITING:
			waiting ();
			break;
		case AnimationState.BACKGROUND_FULL_FADE_IN:
			backgroundFullFadeIn ();
			break;
		case AnimationState.ALL_FADE_OUT:
			allFadeOut ();
			break;
		default:
			break;
		}

		// Input only skips ahead from WAITING; clicks during earlier fades are ignored.
		if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Submit")) {
			if (state == AnimationState.WAITING) {
				state = AnimationState.BACKGROUND_FULL_FADE_IN;
			}
		}
	}
	
	public void startAnimation () {
		hideAll ();
		gameCreditsPanel.SetActive (true);
		BG_FADEIN_ALPHA_CALC = 0.0f;
		LOGO_FADEIN_ALPHA_CALC = 0.0f;
		TEXT_FADEIN_ALPHA_CALC = 0.0f;
		textIndex = 0;
		BUTTON_FADEIN_ALPHA_CALC = 0.0f;
		// The fade-out value starts at 1 because that fade counts down. BG_FULL is not reset here,
		// since it is taken from the background alpha when the half fade ends.
		ALL_FADEOUT_ALPHA_CALC = 1.0f;
		state = AnimationState.BACKGROUND_HALF_FADE_IN;
	}
	
	public void hideAll () {
		logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 0.0f);
		background.SetAlpha(0.0f);
		goLevelButton.color = new Color(goLevelButton.color.r, goLevelButton.color.g, goLevelButton.color.b, 0.0f);
		foreach (CanvasRenderer text in texts) {
			text.SetAlpha(0.0f);
		}
	}
	
	public void backgroundHalfFadeIn () {
		// With duration 1 and bgFadeInAlpha 0.7, each second adds 0.7, so the target is reached
		// after about one second.
		BG_FADEIN_ALPHA_CALC = BG_FADEIN_ALPHA_CALC + Time.deltaTime / bgFadeInDuration * bgFadeInAlpha;
		background.SetAlpha (BG_FADEIN_ALPHA_CALC);
		if (background.GetAlpha () >= bgFadeInAlpha) {
			state = AnimationState.LOGO_FADE_IN;
			BG_FULL_FADEIN_ALPHA_CALC = background.GetAlpha ();
		}
	}

	public void logoFadeIn () {
		LOGO_FADEIN_ALPHA_CALC = LOGO_FADEIN_ALPHA_CALC + Time.deltaTime / logoFadeInDuration;
		logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, LOGO_FADEIN_ALPHA_CALC);
		if (logo.color.a >= 1.0f) {
			state = AnimationState.TEXT_FADE_IN;
		}
	}

	/// <summary>
	/// texts must hold at least one entry, because index 0 is read on the first frame of this
	/// state.
	/// </summary>
	public void textFadeIn () {
		TEXT_FADEIN_ALPHA_CALC = TEXT_FADEIN_ALPHA_CALC + Time.deltaTime / textFadeInDuration;

		texts[textIndex].SetAlpha (TEXT_FADEIN_ALPHA_CALC);
		if (texts[textIndex].GetAlpha () >= 1.0f) {
			// Moves to the next text and restarts its alpha at 0; after the last text, the button
			// fade begins.
			if (texts.Count - 1 > textIndex) {
				textIndex++;
				TEXT_FADEIN_ALPHA_CALC = 0.0f;
			} else {
				state = AnimationState.BUTTON_FADE_IN;
			}
		}
	}
	
	public void buttonFadeIn () {
		BUTTON_FADEIN_ALPHA_CALC = BUTTON_FADEIN_ALPHA_CALC + Time.deltaTime / buttonFadeInDuration;
		goLevelButton.color = new Color(goLevelButton.color.r, goLevelButton.color.g, goLevelButton.color.b, BUTTON_FADEIN_ALPHA_CALC);
		if (goLevelButton.color.a >= 1.0f) {
			state = AnimationState.WAITING;
		}
	}

	public void waiting () {
		
	}

	public void clickGoToLevelButton () {
		state = AnimationState.BACKGROUND_FULL_FADE_IN;
	}

	//마지막 버튼은 이제 레벨 선택으로 넘어감
	public void backgroundFullFadeIn () {
		// Only the remaining 1 - bgFadeInAlpha is added per duration: with 0.7, alpha climbs from
		// 0.7 to 1.0 in about bgFullFadeInDuration seconds.
		BG_FULL_FADEIN_ALPHA_CALC = BG_FULL_FADEIN_ALPHA_CALC + Time.deltaTime / bgFullFadeInDuration * (1.0f - bgFadeInAlpha);
		background.SetAlpha (BG_FULL_FADEIN_ALPHA_CALC);
		if (background.GetAlpha () >= 1.0f) {
			state = AnimationState.ALL_FADE_OUT;
			// While the background is fully opaque, the game block turns opaque, the camera gets
			// setKiraWakeupFirst and the level panel replaces the game panel, so the swap is
			// hidden under the credits.
			gameBlock.color = new Color(gameBlock.color.r, gameBlock.color.g, gameBlock.color.b, 1.0f);
			Camera.main.SendMessage ("setKiraWakeupFirst");
			gamePanel.SetActive (false);
			levelBlock.color = new Color(levelBlock.color.r, levelBlock.color.g, levelBlock.color.b, 0.0f);
			levelPanel.SetActive (true);
		}
	}

	public void allFadeOut () {
		// Logo, background, button and texts all share one value and fade together from 1 to 0
		// over allFadeOutDuration.
		ALL_FADEOUT_ALPHA_CALC = ALL_FADEOUT_ALPHA_CALC - Time.deltaTime / allFadeOutDuration;
		logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, ALL_FADEOUT_ALPHA_CALC);
		background.SetAlpha (ALL_FADEOUT_ALPHA_CALC);
		goLevelButton.color = new Color(goLevelButton.color.r, goLevelButton.color.g, goLevelButton.color.b, ALL_FADEOUT_ALPHA_CALC);
		foreach (CanvasRenderer text in texts) {
			text.SetAlpha(ALL_FADEOUT_ALPHA_CALC);
		}
		// Once alpha reaches 0, the panel is closed and hideAll leaves every part at zero alpha
		// for the next startAnimation.
		if (ALL_FADEOUT_ALPHA_CALC <= 0.0f) {
			state = AnimationState.START_WAITING;
			gameCreditsPanel.SetActive(false);
			hideAll ();
		}
	}
}
