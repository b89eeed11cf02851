/*
 * Loads level and language data as JSON text assets from Resources and parses them with
 * JsonUtility; a level is found by its number, a language by its SystemLanguage name.
 */
using UnityEngine;

public class LevelController {

	public LevelDO LoadLevelData(int levelNumber) {
		TextAsset asset = Resources.Load("Levels/" + levelNumber, typeof(TextAsset)) as TextAsset;
		LevelDO level = JsonUtility.FromJson<LevelDO> (asset.ToString());
		return level;
	}

	public LanguageDO LoadLanguageData(SystemLanguage lang) {
		TextAsset asset = Resources.Load("Languages/" + lang, typeof(TextAsset)) as TextAsset;	
		// A language with no text asset of its own falls back to English.
		if(asset == null) {
			// set en asset
			asset = Resources.Load("Languages/" + SystemLanguage.English.ToString(), typeof(TextAsset)) as TextAsset;
		}
		LanguageDO language = JsonUtility.FromJson<LanguageDO> (asset.ToString());
		return language;
	}
}
