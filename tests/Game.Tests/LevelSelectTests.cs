/*
 * Covers chapter select, level select, loading screens and LevelDataManager. Each test enters the
 * chapter select or boots, then presses named commands. It checks what SceneManager has loaded or
 * recorded in History, along with the saved coin and unlock prefs and the static flags in the game
 * constants. OpenChapter puts the player on a chapter's level select in one step. Several tests
 * also drive the offline/online split: a press before "online" raises an alert or popup, and the
 * same press afterwards goes through.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
	/// <summary>
	/// Opens the chapter select for the mode, then presses that mode's chapter button, leaving its
	/// level select loaded.
	/// </summary>
	void OpenChapter (RALVENIXGameConstants.ChapterMode mode)
	{
		AtChapterSelect (mode.ToString ());
		Press ("chapter " + mode);
	}

	[Fact]
	public void StartingALevelAddsLoadingThenTheEnvironmentAndTheLevel ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER);
		Press ("LevelSelect StartLevel Level_1_3");
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
		// History from the Loading add onward: entry 0 adds Loading, entry 1 loads a day or dusk
		// environment, and entry 2 adds the level.
		string[] loads = SceneManager.History.SkipWhile (h => h != "add Loading").ToArray ();
		Assert.Contains (loads[1], new[] { "load roadsigns", "load roadsigns_dusk" });
		Assert.Equal ("add Level_1_3", loads[2]);
		Assert.NotNull (Live<LoadingScene> ());
		// The loading scene removes itself within three simulated seconds.
		Host.Wait (3f);
		Assert.Null (Live<LoadingScene> ());
		NoErrors ();
	}

	[Fact]
	public void ALevelPastTheGracePlaysNeedsTheInternet ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CHALLENGES);
		// Mission number Grace_plays + 1 is the first play past the grace count. Offline it shows
		// the popup and stays on the missions select.
		Press ("LevelSelect StartLevel Mission_1_" + (RALVENIXGameConstants.Grace_plays + 1));
		Assert.True (Live<LevelSelect> ().noInternetPopup.activeSelf);
		Assert.True (Loaded ("LevelSelect_missions"));
		Press ("online");
		Press ("LevelSelect StartLevel Mission_1_" + (RALVENIXGameConstants.Grace_plays + 1));
		Assert.True (Loaded ("Mission_1_" + (RALVENIXGameConstants.Grace_plays + 1)));
		// Once online, the same level loads and the popup flag stays false.
		Assert.False (RALVENIXGameConstants.noInternetPopupShown);
	}

	[Fact]
	public void NightAndSeasonLevelsLoadTheirEnvironment ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.NIGHT);
		Press ("LevelSelect StartLevel Night_1_2");
		// Night levels load the night environment.
		Assert.True (Loaded ("roadsigns_night") && Loaded ("Night_1_2"));
		RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.FOG;
		OpenChapter (RALVENIXGameConstants.ChapterMode.SEASONS);
		// The fog level select is loaded by name and ticked once; fog levels use the plain day
		// environment.
		SceneManager.LoadScene ("LevelSelect_fog");
		Host.Tick ();
		Press ("LevelSelect StartLevel Fog_1_4");
		Assert.True (Loaded ("roadsigns") && Loaded ("Fog_1_4"));
		NoErrors ();
	}

	[Fact]
	public void ChapterButtonsOpenOnlyUnlockedChaptersAndFreeDriveUnlocksWithCoins ()
	{
		// The balance is set exactly to the free-drive cost.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.UnlockFreeDrive_Coins);
		AtChapterSelect ();
		ChapterSelect chapters = ChapterSelect._inst;
		Press ("chapter NIGHT");
		Press ("chapter CHALLENGES");
		Press ("chapter FREE");
		// Locked night and challenges chapters leave the player on ChapterSelect.
		Assert.True (Loaded ("ChapterSelect"));
		// A balance equal to the cost still gets the locked popup, which shows the count; the
		// unlock popup appears at cost + 100.
		Assert.True (chapters.FreeDriveLockedPopUp.activeSelf);
		Assert.Equal ("You have " + RALVENIXGameConstants.UnlockFreeDrive_Coins + " coins", chapters.freeDriveTotalCoinsText.text);
		Press ("ChapterSelect FreeDriveLater");
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.UnlockFreeDrive_Coins + 100);
		Press ("chapter FREE");
		Assert.True (chapters.FreeDriveUnLockedPopUp.activeSelf);
		Press ("ChapterSelect FreeDriveUnlock");
		// Unlocking deducts the cost, leaving the 100 extra.
		Assert.Equal (100, ScoreManager.GetCoinBalance ());
		Assert.True (chapters.CongratsPopUp.activeSelf);
		Press ("ChapterSelect CongratsTryNow");
		Assert.True (Loaded ("LevelSelect_FreeMode"));
		Assert.Equal (RALVENIXGameConstants.ChapterMode.FREE, RALVENIXGameConstants.curMode);
		Press ("LevelSelect BackButton");
		// With challenges unlocked, its button sets mission mode and opens the missions select.
		RALVENIXGameConstants.ChallengesUnlocked = true;
		Press ("chapter CHALLENGES");
		Assert.True (RALVENIXGameConstants.isMissionMode);
		Assert.True (Loaded ("LevelSelect_missions"));
	}

	[Fact]
	public void LevelSelectShowsTheCoinsAndTheDailyRewardForThirtyDays ()
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 1234);
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER);
		Assert.Equal ("1234", Live<LevelSelect> ().coinBalance.text);
		Assert.True (Loaded ("DailyReward"));
		Assert.NotNull (Live<LevelSelect> ().CarOnGarageBtn.sprite);
		// Two claims add 50 only once and advance currentDay to 1.
		Press ("NiobiumStudios.DailyRewardsInterface OnClaimClick");
		Press ("NiobiumStudios.DailyRewardsInterface OnClaimClick");
		Assert.Equal (1234 + 50, ScoreManager.GetCoinBalance ());
		Assert.Equal (1, PlayerPrefs.GetInt ("currentDay"));
		// At day 30, re-entering the career level select loads no daily reward, and the additively
		// loaded Pause is gone too.
		PlayerPrefs.SetInt ("currentDay", 30);
		SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
		Press ("LevelSelect BackButton");
		Press ("chapter CAREER");
		Assert.False (Loaded ("DailyReward"));
		Assert.False (Loaded ("Pause"));
	}

	[Fact]
	public void LevelButtonsShowLocksStarsAndPulseTheFirstUnplayed ()
	{
		// Level 1 has 3 stars, level 2 is unlocked with 2, and level 10 is unlocked with none;
		// level 3 stays locked.
		PlayerPrefs.SetInt ("Stars_Level_1_1", 3);
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_2", 1);
		PlayerPrefs.SetInt ("Stars_Level_1_2", 2);
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_10", 1);
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER);
		LevelStatus[] levels = UnityEngine.Object.FindObjectsOfType<LevelStatus> ();
		LevelStatus Level (int n) { return levels.Single (l => l.name == "Level" + n); }
		Assert.Equal (new[] { "StarOn", "StarOn", "StarOn" }, Level (1).star.Select (s => s.GetComponent<Image> ().sprite.name));
		Assert.Equal (new[] { "StarOn", "StarOn", "StarOff" }, Level (2).star.Select (s => s.GetComponent<Image> ().sprite.name));
		Assert.False (Level (3).GetComponent<Button> ().interactable);
		Assert.True (Level (3).transform.FindChild ("lock").gameObject.activeSelf);
		// The animator pulses on level 10, the unlocked level without stars, and not on played
		// level 2.
		Assert.True (Level (10).GetComponent<Animator> ().enabled);
		Assert.False (Level (2).GetComponent<Animator> ().enabled);
		// The expected container offset is 1925 - 540 = 1385.
		Assert.Equal (1925 - 6 * 90, GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition.x);
	}

	[Fact]
	public void FreeDriveLoadsTheEnvironmentAndTheFreeLevel ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.FREE);
		// Free drive 3 loads the night environment, sets NIGHT mode and stores 3 for restarts.
		Press ("LevelSelect OpenFreeDrive 3");
		Assert.True (Loaded ("roadsigns_night") && Loaded ("Level_free"));
		Assert.Equal (RALVENIXGameConstants.FreeDriveMode.NIGHT, RALVENIXGameConstants.CurFreeDriveMode);
		Assert.Equal (3, LevelSelect.FreeDriveRestartNumber);
		LevelSelect.FreeDriveRestartNumber = 2;
		// Changing the stored number to 2 before restarting gives the dusk environment.
		LevelDataManager.instance.RestartFreeDrive ();
		Host.Wait (1f);
		Assert.True (Loaded ("roadsigns_dusk") && Loaded ("Level_free"));
		Press ("load ChapterSelect");
		Press ("chapter FREE");
		Press ("LevelSelect OpenFreeDrive 5");
		// Free drive 5 opens the snow level select instead of a free level.
		Assert.True (Loaded ("LevelSelect_snow"));
		Press ("LevelSelect StartLevel Snow_1_2");
		Assert.True (Loaded ("Snow_1_2"));
	}

	[Fact]
	public void SnowUnlocksWithEnoughCoinsOnly ()
	{
		// As with free drive, a balance equal to the cost shows the locked popup; the unlock popup
		// appears at cost + 100.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.UnlockSnow_Coins);
		OpenChapter (RALVENIXGameConstants.ChapterMode.SEASONS);
		LevelSelect select = Live<LevelSelect> ();
		Press ("LevelSelect OpenSnow");
		Assert.True (select.snowLockedPopUp.activeSelf);
		Assert.Equal ("You have " + RALVENIXGameConstants.UnlockSnow_Coins + " coins", select.snowTotalCoinsText.text);
		Press ("LevelSelect SnowLaterLocked");
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.UnlockSnow_Coins + 100);
		Press ("LevelSelect OpenSnow");
		Assert.True (select.snowUnlockedPopUp.activeSelf);
		Press ("LevelSelect SnowUnlocked");
		// Unlocking deducts the cost, saves IsSnowUnlocked and opens the congratulations popup.
		Assert.Equal (100, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool ("IsSnowUnlocked"));
		Assert.True (select.snowCongratsPopUp.activeSelf);
		Press ("LevelSelect SnowCongratsTryNow");
		Assert.True (Loaded ("LevelSelect_snow"));
		Assert.Equal (RALVENIXGameConstants.SeasonType.SNOW, RALVENIXGameConstants.curSeason);
		Press ("LevelSelect BackFromSeasons");
		// Once unlocked, OpenSnow goes straight to the snow level select.
		Press ("LevelSelect OpenSnow");
		Assert.True (Loaded ("LevelSelect_snow"));
	}

	[Fact]
	public void LevelSelectButtonsLoadWhatTheyName ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER);
		Press ("LevelSelect OpenStore");
		// The store loads on top of the level select.
		Assert.True (Loaded ("Store") && Loaded ("LevelSelect"));
		Press ("LevelSelect SettingsBtn");
		Assert.True (Loaded ("Settings"));
		Press ("LevelSelect GarageBtn");
		Assert.True (Loaded ("Garage"));
		// Opening the garage from here sets GarageFromLevelSelect, so its back button returns to
		// the level select.
		Assert.True (RALVENIXGameConstants.GarageFromLevelSelect);
		Press ("BaseGarage BackToChapterSelectButton");
		Press ("LevelSelect BackButton");
		Assert.True (Loaded ("ChapterSelect"));
	}

	[Fact]
	public void ALevelSceneThatCannotLoadAlertsAndResetGoesToChapterSelect ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER);
		Press ("online");
		// Level_1_51 cannot be loaded, so an alert is raised instead.
		Press ("LevelSelect StartLevel Level_1_51");
		Assert.Contains ("stuck in a traffic jam", EtceteraAndroid.Alerts.Last ());
		// The alert's Reset button returns to ChapterSelect.
		Press ("alert Reset");
		Assert.True (Loaded ("ChapterSelect"));
	}

	[Fact]
	public void LoadingTipsFitTheChapterAndCountUp ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CHALLENGES);
		Press ("LevelSelect StartLevel Mission_1_1");
		LoadingTips tips = Live<LoadingTips> ();
		// The tip chosen for the challenges chapter mentions challenges.
		Assert.StartsWith ("Tip", tips.signText.text);
		Assert.Contains ("challenge", tips.signText.text);
		string first = tips.loadingPercentage.text;
		Host.Wait (1.3f);
		// The loading percentage text changes within 1.3 simulated seconds.
		Assert.NotEqual (first, tips.loadingPercentage.text);
	}

	[Fact]
	public void TheOlderLoaderShowsItsPanelWhileItLoads ()
	{
		Scenes.Boot ();
		Press ("Loading LoadLevelWithPercentage Intro");
		// The older loader hides its first child panel while it loads Intro.
		Assert.False (Live<Loading> ().transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal ("load Intro", SceneManager.History.Last ());
	}

	[Fact]
	public void LevelDataManagerRestartsAndLoadsNextLevelsOfEveryChapter ()
	{
		Scenes.Boot ();
		// A single boot counts one session.
		Assert.Equal (1, RALVENIXGameConstants.SessionCounter);
		RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.CHALLENGES;
		RALVENIXGameConstants.isMissionMode = true;
		// In mission mode, restart 4 reloads Mission_1_4.
		LevelDataManager.instance.RestartLevel (4);
		Host.Wait (1f);
		Assert.True (Loaded ("Mission_1_4"));
		RALVENIXGameConstants.isMissionMode = false;
		RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.SEASONS;
		RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.SNOW;
		// In SNOW season, LoadNextLevel(5) loads the day environment plus Snow_1_5.
		LevelDataManager.instance.LoadNextLevel (5);
		Host.Wait (1f);
		Assert.True (Loaded ("roadsigns") && Loaded ("Snow_1_5"));
		RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.CAREER;
		// GetSceneByName yields buildIndex -1 for an unloaded scene, so Level_1_7's build index is
		// taken from Scenes.Build.
		LevelDataManager.instance.StartNextLevel (SceneManager.GetSceneByName ("Level_1_7").buildIndex < 0 ? Scenes.Build.IndexOf ("Level_1_7") : 0);
		Host.Wait (1f);
		Assert.True (Loaded ("Level_1_7"));
	}
}
