// The level-select screens, the daily reward and the loading screen.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Each chapter's level select: its levels, the coins, the garage button and the fog/snow unlock popups.
	static void LevelSelect (string scene)
	{
		GameObject canvas = World.UI ("Canvas");
		LevelSelect select = World.Obj ("LevelSelect").With<LevelSelect> ();
		select.coinBalance = World.Text ("CoinBalance", canvas);
		select.CarUnlockBlip = World.UI ("CarUnlockBlip", canvas, false);
		select.CarOnGarageBtn = World.Image ("GarageButton", canvas);
		select.gracePlayMsg = World.Text ("GracePlayMessage", canvas);
		select.noInternetPopup = World.UI ("NoInternetPopup", canvas, false);
		select.fogUnlockedPopUp = World.UI ("FogUnlockPopup", canvas, false);
		select.fogLockedPopUp = World.UI ("FogLockedPopup", canvas, false);
		// The unlocked popup shows the required coins. The locked popup shows both the total and
		// the required coins. The snow popups below follow the same pattern.
		select.fogRequiredCoinsText = World.Text ("Required", select.fogUnlockedPopUp);
		select.fogTotalCoinsText = World.Text ("Total", select.fogLockedPopUp);
		select.fogRequiredCoinsLocked = World.Text ("Required", select.fogLockedPopUp);
		select.fogCongratsPopUp = World.UI ("FogCongratsPopup", canvas, false);
		select.snowUnlockedPopUp = World.UI ("SnowUnlockPopup", canvas, false);
		select.snowLockedPopUp = World.UI ("SnowLockedPopup", canvas, false);
		select.snowRequiredCoinsText = World.Text ("Required", select.snowUnlockedPopUp);
		select.snowTotalCoinsText = World.Text ("Total", select.snowLockedPopUp);
		select.snowRequiredCoinsLocked = World.Text ("Required", select.snowLockedPopUp);
		select.snowCongratsPopUp = World.UI ("SnowCongratsPopup", canvas, false);

		// "LevelSelect" gets 50 level buttons, the free mode and seasons screens get none, and
		// every other chapter gets 25.
		int levels = scene == "LevelSelect" ? 50 : scene == "LevelSelect_FreeMode" || scene == "LevelSelect_Seasons" ? 0 : 25;
		GameObject container = World.UI ("LevelSelectContainer", canvas);
		// One pair of star sprites is shared by every level button.
		Sprite on = new Sprite { name = "StarOn" }, off = new Sprite { name = "StarOff" };
		// Buttons are named "Level1" up to "Level" plus the count. Each has a "lock" child, a
		// LevelStatus and three star images.
		for (int n = 1; n <= levels; n++) {
			GameObject button = World.UI ("Level" + n, container);
			button.With<Image> ();
			button.With<Button> ();
			button.With<Animator> ();
			World.UI ("lock", button);
			LevelStatus status = button.With<LevelStatus> ();
			status.star = World.Many ("Star", button, 3);
			foreach (GameObject star in status.star) star.With<Image> ();
			status.StarON = on;
			status.StarOff = off;
		}
	}

	static void DailyReward ()
	{
		NiobiumStudios.DailyRewardsInterface rewards = World.Obj ("DailyRewards").With<NiobiumStudios.DailyRewardsInterface> ();
		// The rewards canvas is a child of the DailyRewards object.
		rewards.canvas = World.UI ("DailyRewardsCanvas", rewards.gameObject).With<Canvas> ();
	}

	// The loading overlay, kept until the level is up, with a tip for the chapter.
	static void Loading ()
	{
		LoadingScene loading = World.UI ("LoadingCanvas").With<LoadingScene> ();
		LoadingTips tips = World.UI ("LoadingTips", loading.gameObject).With<LoadingTips> ();
		tips.loadingPercentage = World.Text ("Percentage", tips.gameObject);
		tips.okButton = World.UI ("OK", tips.gameObject, false);
		tips.signImage = World.Image ("Sign", tips.gameObject);
		tips.signText = World.Text ("SignText", tips.gameObject);
		tips.header = World.Text ("Header", tips.gameObject);
		// Each chapter gets twelve sprites and twelve tips, index for index.
		tips.signImages = Sprites ("Sign", 12);
		tips.signTexts = Texts ("Obey the road signs.", 12);
		tips.signImages_Academy = Sprites ("Academy", 12);
		tips.signTexts_Academy = Texts ("Park slowly and check your mirrors.", 12);
		tips.signImages_Challenges = Sprites ("Challenge", 12);
		tips.signTexts_Challenges = Texts ("Finish the challenge before the time runs out.", 12);
		tips.signImages_Night = Sprites ("Night", 12);
		tips.signTexts_Night = Texts ("Switch your headlights on at night.", 12);
	}

	static Sprite[] Sprites (string name, int count)
	{
		Sprite[] all = new Sprite[count];
		// Names run from "Sign 0" to "Sign 11" for a name of "Sign" and a count of 12.
		for (int i = 0; i < count; i++) all[i] = new Sprite { name = name + " " + i };
		return all;
	}

	static string[] Texts (string tip, int count)
	{
		string[] all = new string[count];
		// Tips are numbered from 1: "Tip 1: Obey the road signs." through "Tip 12: ...".
		for (int i = 0; i < count; i++) all[i] = "Tip " + (i + 1) + ": " + tip;
		return all;
	}
}
