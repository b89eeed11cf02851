/*
 * Counts each level's deaths and completions in PlayerPrefs and shows a Unity Ads video whenever a
 * count reaches a multiple of that level's threshold, unless ads were removed. Removal is a
 * PlayerPrefs flag that removeAds sets; it also gates initialization and drives the remove-ads
 * button and texts. Before an ad shows, the main camera gets "transitionAdShow", and every result
 * sends "transitionAdHide".
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// ADVERTISEMENT
public class Advetisement : MonoBehaviour {
	private static string DIE_KEY = "DIE";
	private static string FINISH_KEY = "FINISH";
	private static string DISABLE_ADS_KEY = "DISABLE_ADS";

	public string placementId = "video";
	public string gameId = "YOUR_GAME_ID";

	public Button disableAdsButton;
	public Text removeAdsText;
	public Text removeAdsPriceText;
	public Text adsRemovedText;

	void Start () {
		checkAdsRemoved ();
	}

	public void gameOverAdvertise (LevelDO level) {
		//지금 죽은 횟수!!
		int diedCount = checkDiedLevelCount (level.levelNumber);
		// The counter above is incremented even when ads are removed. With level.dieCount 3, ads
		// come on the 3rd, 6th and 9th death; a dieCount of 0 or less never shows one and also
		// avoids a modulo by zero.
		if (!isAdsRemoved ()
		    && level.dieCount > 0
		    && diedCount % level.dieCount == 0) {
			showIxronoAdvertisement ();
		}
	}

	public void nextLevelAdvertise (LevelDO level) {
		int finishCount = checkFinishedLevelCount (level.levelNumber);
		if (!isAdsRemoved ()
		    && level.finishCount > 0
		    && finishCount % level.finishCount == 0) {
			showIxronoAdvertisement ();
		}
	}
	
	/// <summary>
	/// The key is the level number followed by DIE. A missing key starts at 1, otherwise the stored
	/// value goes up by one, and the new value is returned.
	/// </summary>
	private int checkDiedLevelCount (int levelNumber) {
		string key = levelNumber.ToString () + DIE_KEY;
		if (PlayerPrefs.HasKey (key)) {
			int diedCount = PlayerPrefs.GetInt (key);
			diedCount++;
			PlayerPrefs.SetInt (key, diedCount);
		} else {
			PlayerPrefs.SetInt (key, 1);
		}
		return PlayerPrefs.GetInt (key);
	}
	
	private int checkFinishedLevelCount (int levelNumber) {
		string key = levelNumber.ToString () + FINISH_KEY;
		if (PlayerPrefs.HasKey (key)) {
			int finishedCount = PlayerPrefs.GetInt (key);
			finishedCount++;
			PlayerPrefs.SetInt (key, finishedCount);
		} else {
			PlayerPrefs.SetInt (key, 1);
		}
		return PlayerPrefs.GetInt (key);
	}

	public void initializeIxronoAdvertisement () {
		if (!isAdsRemoved ()) {
			Advertisement.Initialize (gameId);
		}
	}

	/// <summary>
	/// Clears the ad-removal flag and the plain, DIE and FINISH keys for level numbers 1 to 60
	/// only; higher levels keep their counts.
	/// </summary>
	public void resetPlayedNumbers () {
		PlayerPrefs.SetInt (DISABLE_ADS_KEY, 0);
		for (int i = 1 ; i <= 60 ; i++) {
			string numberKey = i.ToString ();
			string dieKey = i.ToString () + DIE_KEY;
			string finishKey = i.ToString () + FINISH_KEY;

			if (PlayerPrefs.HasKey (numberKey)) {
				PlayerPrefs.DeleteKey (numberKey);
			}

			if (PlayerPrefs.HasKey (dieKey)) {
				PlayerPrefs.DeleteKey (dieKey);
			}

			if (PlayerPrefs.HasKey (finishKey)) {
				PlayerPrefs.DeleteKey (finishKey);
			}
		}
		Debug.Log ("reset played numbers");
	}

	public void showIxronoAdvertisement () {
		// If no ad is ready, nothing is shown and no transition message is sent, so the camera
		// never leaves its normal state.
		if (Advertisement.IsReady (placementId)) {
			Camera.main.SendMessage ("transitionAdShow");
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show (placementId, options);
		}
	}
	
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Camera.main.SendMessage ("transitionAdHide");
			break;
		case ShowResult.Skipped:
			Camera.main.SendMessage ("transitionAdHide");
			break;
		case ShowResult.Failed:
			Camera.main.SendMessage ("transitionAdHide");
			break;
		}
	}

	/// <summary>
	/// Writes 0 on the first read, so only a stored value above 0 counts as removed.
	/// </summary>
	public bool isAdsRemoved () {
		int isAdsRemoved = 0;
		if (!PlayerPrefs.HasKey (DISABLE_ADS_KEY)) {
			PlayerPrefs.SetInt (DISABLE_ADS_KEY, 0);
		}
		isAdsRemoved = PlayerPrefs.GetInt (DISABLE_ADS_KEY);

		return (isAdsRemoved > 0 ? true : false);
	}
	public void removeAds () {
		PlayerPrefs.SetInt (DISABLE_ADS_KEY, 1);
		checkAdsRemoved ();
	}
	/// <summary>
	/// Start calls this so the button and texts match the saved flag: either the purchasable state
	/// with the price shown, or only the removed label.
	/// </summary>
	public void checkAdsRemoved () {
		if (isAdsRemoved ()) {
			//광고 삭제된 거라면
			disableAdsButton.interactable = false;
			removeAdsText.enabled = false;
			removeAdsPriceText.enabled = false;
			adsRemovedText.enabled = true;
			return;
		} else {
			disableAdsButton.interactable = true;
			removeAdsText.enabled = true;
			removeAdsPriceText.enabled = true;
			adsRemovedText.enabled = false;
			return;
		}
	}
}
