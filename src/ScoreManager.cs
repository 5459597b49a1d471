using UnityEngine;
using Prime31;

// The coin wallet and each level's stars and lock, for the chapter being played.
public static class ScoreManager {

	public static int GetCoinBalance ()
	{
		return P31Prefs.getInt (RALVENIXGameConstants.KEY_COINBALANCE, 0);
	}

	public static int GetCoinBalancePurchased ()
	{
		return P31Prefs.getInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, 0);
	}

	// The level scenes' prefix for the current chapter: "Level_1_", "Mission_1_", "Night_1_", "Fog_1_" or "Snow_1_".
	public static string LevelPrefix ()
	{
		switch (RALVENIXGameConstants.curMode) {
		case RALVENIXGameConstants.ChapterMode.CHALLENGES:
			return "Mission_1_";
		case RALVENIXGameConstants.ChapterMode.NIGHT:
			return "Night_1_";
		case RALVENIXGameConstants.ChapterMode.SEASONS:
			return RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SNOW ? "Snow_1_" : "Fog_1_";
		default:
			return "Level_1_";
		}
	}

	public static int GetStarsFor (short levelNo)
	{
		return PlayerPrefs.GetInt ("Stars_" + LevelPrefix () + levelNo, 0);
	}

	public static bool IsLevelUnlocked (short levelNo)
	{
		return levelNo <= 1 || PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + LevelPrefix () + levelNo, 0) == 1;
	}

	// A won level keeps its best stars and unlocks the next one.
	public static void SaveLevelResult (short levelNo, int stars)
	{
		if (stars > GetStarsFor (levelNo))
			PlayerPrefs.SetInt ("Stars_" + LevelPrefix () + levelNo, stars);
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + LevelPrefix () + (levelNo + 1), 1);
		PlayerPrefs.Save ();
	}
}
