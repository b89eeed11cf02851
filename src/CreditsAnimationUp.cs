/*
 * Plays a scrolling version of the credits. startAnimation drops every text object 11 units, the
 * background fades to bgFadeInAlpha, and then the texts rise 28 units at textUpSpeed units per
 * second. The texts are then deactivated and moved back. The background fades to full opacity
 * while the level panel replaces the game panel, then the background fades out, the credits panel
 * closes and the texts are reactivated. Update runs one step per frame according to state, and no
 * input skips ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CreditsAnimationUp : MonoBehaviour {
	
	public GameObject gameCreditsPanel;
	public SpriteRenderer gameBlock;
	public SpriteRenderer levelBlock;
	public GameObject gamePanel;
	public GameObject levelPanel;
	
	// CREDIT ANIMATION
	public List<GameObject> texts = new List<GameObject>();
	public enum AnimationState {START_WAITING, BACKGROUND_HALF_FADE_IN, TEXT_UP, BACKGROUND_FADE_IN, BACKGROUND_FADE_OUT}
	public AnimationState state;
	public CanvasRenderer background;
	
	public UnityEngine.UI.Image buttonImage;
	
	public float bgFadeInAlpha = 0.7f;
	
	public float bgFadeInDuration = 1.0f;
	public float logoFadeInDuration = 1.0f;
	public float textFadeInDuration = 1.0f;
	public float buttonFadeInDuration = 1.0f;
	public float bgFullFadeInDuration = 1.0f;
	public float allFadeOutDuration = 1.0f;

	private float BG_FADEIN_ALPHA_CALC = 0.0f;
	private float BG_FULL_FADEIN_ALPHA_CALC = 0.0f;
	private float ALL_FADEOUT_ALPHA_CALC = 0.0f;
	private float TEXT_DOWN_DISTANCE = 0.0f;
	private float TEXT_UP_DISTANCE = 0.0f;
	private float TEXT_UP_DISTANCE_CALC = 0.0f;
	/// <summary>
	/// Private, so the scroll always runs at 1 unit per second and takes about 28 seconds.
	/// </summary>
	private float textUpSpeed = 1.0f;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case AnimationState.BACKGROUND_HALF_FADE_IN:
			backgroundHalfFadeIn ();
			break;
		case AnimationState.TEXT_UP:
			textUp ();
			break;
		case AnimationState.BACKGROUND_FADE_IN:
			backgroundFullFadeIn ();
			break;
		case AnimationState.BACKGROUND_FADE_OUT:
			allFadeOut ();
			break;
		default:
			break;
		}
	}

	public void hideAll () {
		background.SetAlpha(0.0f);
	}
	
	public void startAnimation () {
		hideAll ();
		gameCreditsPanel.SetActive (true);
		BG_FADEIN_ALPHA_CALC = 0.0f;
		ALL_FADEOUT_ALPHA_CALC = 1.0f;
		// With these numbers, texts start 11 units below their resting place and rise 28, ending
		// 17 above it. textUp then lowers them by 28 - 11 = 17 to put them back.
		TEXT_UP_DISTANCE = 28.0f;
		TEXT_UP_DISTANCE_CALC = TEXT_UP_DISTANCE;
		TEXT_DOWN_DISTANCE = 11.0f;
		foreach (GameObject text in texts) {
			// Moves are relative to each text's current world position, not to a stored start
			// point.
			text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y - TEXT_DOWN_DISTANCE, text.transform.position.z);
		}
		state = AnimationState.BACKGROUND_HALF_FADE_IN;
	}
	
	public void backgroundHalfFadeIn () {
		BG_FADEIN_ALPHA_CALC = BG_FADEIN_ALPHA_CALC + Time.deltaTime / bgFadeInDuration * bgFadeInAlpha;
		background.SetAlpha (BG_FADEIN_ALPHA_CALC);
		if (background.GetAlpha () >= bgFadeInAlpha) {
			state = AnimationState.TEXT_UP;
			BG_FULL_FADEIN_ALPHA_CALC = background.GetAlpha ();
		}
	}

	public void textUp () {
		float dist = Time.deltaTime * textUpSpeed;
		TEXT_UP_DISTANCE_CALC = TEXT_UP_DISTANCE_CALC - dist;
		foreach (GameObject text in texts) {
			text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y + dist, text.transform.position.z);
		}
		// Ends when the remaining distance is used up. Texts are deactivated as they are moved
		// back, so the jump is never visible.
		if (TEXT_UP_DISTANCE_CALC <= 0.0f) {
			state = AnimationState.BACKGROUND_FADE_IN;
			foreach (GameObject text in texts) {
				text.SetActive (false);
				text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y - (TEXT_UP_DISTANCE - TEXT_DOWN_DISTANCE), text.transform.position.z);
			}
		}
	}
	
	//마지막 버튼은 이제 레벨 선택으로 넘어감
	public void backgroundFullFadeIn () {
		// Continues from the alpha the half fade reached, adding only the remaining 1 -
		// bgFadeInAlpha over bgFullFadeInDuration.
		BG_FULL_FADEIN_ALPHA_CALC = BG_FULL_FADEIN_ALPHA_CALC + Time.deltaTime / bgFullFadeInDuration * (1.0f - bgFadeInAlpha);
		background.SetAlpha (BG_FULL_FADEIN_ALPHA_CALC);
		if (background.GetAlpha () >= 1.0f) {
			state = AnimationState.BACKGROUND_FADE_OUT;
			gameBlock.color = new Color(gameBlock.color.r, gameBlock.color.g, gameBlock.color.b, 1.0f);
			Camera.main.SendMessage ("setKiraWakeupFirst");
			gamePanel.SetActive (false);
			levelBlock.color = new Color(levelBlock.color.r, levelBlock.color.g, levelBlock.color.b, 0.0f);
			levelPanel.SetActive (true);
		}
	}
	
	/// <summary>
	/// Only the background fades out here; the texts stay inactive until alpha reaches 0, then are
	/// turned back on for the next run.
	/// </summary>
	public void allFadeOut () {
		ALL_FADEOUT_ALPHA_CALC = ALL_FADEOUT_ALPHA_CALC - Time.deltaTime / allFadeOutDuration;
		background.SetAlpha (ALL_FADEOUT_ALPHA_CALC);

		if (ALL_FADEOUT_ALPHA_CALC <= 0.0f) {
			state = AnimationState.START_WAITING;
			gameCreditsPanel.SetActive (false);
			foreach (GameObject text in texts) {
				text.SetActive (true);
			}
		}
	}
}
