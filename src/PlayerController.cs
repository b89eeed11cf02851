/*
 * Stores the player's progress in PlayerPrefs under two keys: the last level number and a flag
 * marking it finished. Both getters write a default of 0 when their key is missing, then return 0
 * or false.
 */
using UnityEngine;

public class PlayerController {

	// keys
	private static string LAST_LEVEL_KEY = "player.last.level";
	private static string LAST_LEVEL_FINISHED_KEY = "last.level.finished";

	public void setLastLevel(int level) {
		PlayerPrefs.SetInt(LAST_LEVEL_KEY, level);
	}

	public int getLastLevel() {
		if(PlayerPrefs.HasKey(LAST_LEVEL_KEY)) {
			return PlayerPrefs.GetInt(LAST_LEVEL_KEY);
		}
		setLastLevel(0);
		return 0;
	}

	public void finishLastLevel() {
		PlayerPrefs.SetInt(LAST_LEVEL_FINISHED_KEY, 1);
	}

	public bool lastLevelFinished() {
		if(PlayerPrefs.HasKey(LAST_LEVEL_FINISHED_KEY)) {
			return (PlayerPrefs.GetInt(LAST_LEVEL_FINISHED_KEY) > 0) ? true : false;
		}
		PlayerPrefs.SetInt(LAST_LEVEL_FINISHED_KEY, 0);
		return false;

	}



}
