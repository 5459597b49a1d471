/*
 * Boot and intro-screen tests. Each test drives the game through the GameTest harness: it seeds
 * prefs or connectivity, boots the scenes, presses named buttons or keys, and asserts on scene
 * list, game state, saved prefs and UI flags. Several tests call Host.Reset and boot again to
 * check that a one-time effect does not repeat on a second launch.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewPlayerOfflineBootsToIntroWithTheDefaultCoins ()
	{
		Scenes.Boot ();
		// After an offline first boot, Intro must be the only loaded scene.
		Assert.Equal (new[] { "Intro" }, Enumerable.Range (0, SceneManager.sceneCount).Select (i => SceneManager.GetSceneAt (i).name));
		Assert.Equal (GameStates.INTRO, RALVENIXGameConstants.gameState);
		// The first boot itself sets YouAreOld, so a later boot counts as a returning player.
		Assert.True (P31Prefs.getBool ("YouAreOld"));
		Assert.Equal (RALVENIXGameConstants.DefaultCoinBalance, ScoreManager.GetCoinBalance ());
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Zotye_E200"));
		NoErrors ();
		// Reading _gamePlayCount twice must give the same value, so reading it must not change the
		// stored count.
		PlayerPrefs.SetInt ("gameplaycount", 3);
		Assert.Equal (3, GameConstants.constants._gamePlayCount);
		Assert.Equal (3, GameConstants.constants._gamePlayCount);
	}

	[Fact]
	public void NewPlayerOnlineIsAskedToSignInOnceAndGetsTheGiveAwayCoins ()
	{
		// Reporting LAN reachability is what makes this boot count as online.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (RALVENIXGameConstants.AdditionalGiveAwayCoins, ScoreManager.GetCoinBalance ());
		Assert.Equal (1, GameServicesHelper.SignInRequests);
		// After Host.Reset and a second boot, SignInRequests stays 1 and the balance is not
		// doubled, so both the prompt and the coin grant happen only once.
		Host.Reset ();
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (1, GameServicesHelper.SignInRequests);
		Assert.Equal (RALVENIXGameConstants.AdditionalGiveAwayCoins, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void ReturningPlayerGetsTheOlderCarOnce ()
	{
		// Setting YouAreOld and a balance of 42 before boot makes this a returning player; the
		// older-car gift must leave the 42 coins untouched.
		P31Prefs.setBool ("YouAreOld", true);
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 42);
		Scenes.Boot ();
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Zotye_E200"));
		Assert.True (P31Prefs.getBool ("UnlockOlderCar"));
		Assert.Equal (42, ScoreManager.GetCoinBalance ());
		// The car flag is cleared while UnlockOlderCar stays set, so the next boot must not grant
		// the car again.
		P31Prefs.setBool ("CarIsUnlock_Zotye_E200", false);
		Host.Reset ();
		Scenes.Boot ();
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Zotye_E200"));
	}

	[Fact]
	public void UnlockedBuildUnlocksEveryLevelAndDeleteDataClearsTheSave ()
	{
		PlayerPrefs.SetString ("CurrentlyChosenCharacter", "Owen");
		Host.BuildScenes = Scenes.Build;
		// The flags are set inside the Build callback on the MainController object; afterwards the
		// saved character key must be gone and night level 49, night and challenges must all be
		// unlocked.
		Host.Build (() => {
			MainController main = World.Obj ("MainController").With<MainController> ();
			main.lockedBuild = false;
			main.deleteData = true;
		});
		Assert.False (PlayerPrefs.HasKey ("CurrentlyChosenCharacter"));
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Night_1_49"));
		Assert.True (P31Prefs.getBool ("IsNightUnlocked"));
		Assert.True (P31Prefs.getBool ("IsChallengesUnlocked"));
	}

	[Fact]
	public void TapToContinueAsksForACharacterFirst ()
	{
		Scenes.Boot ();
		// With no saved character, Tap to Continue stays on Intro and opens the character panel,
		// with Continue disabled until a pick is made.
		Press ("Intro TapToContinue");
		Assert.True (Live<Intro> ().CharacterSelectPanel.activeSelf);
		Assert.True (Loaded ("Intro"));
		Assert.False (Live<SelectInstructor> ().ContinueCharacterSelection.interactable);
	}

	[Fact]
	public void ChoosingACharacterSavesItAndTicksIt ()
	{
		Scenes.Boot ();
		Press ("Intro TapToContinue");
		// Index 2 selects Beckie, so only the third of the four ticks is active: false, false,
		// true, false.
		Press ("SelectInstructor SelectCharacter 2");
		SelectInstructor select = Live<SelectInstructor> ();
		Assert.Equal ("Beckie", PlayerPrefs.GetString ("CurrentlyChosenCharacter"));
		Assert.Equal (new[] { false, false, true, false }, select.Chosen_CharacterTick.Select (t => t.activeSelf));
		Assert.True (select.ContinueCharacterSelection.interactable);
		Press ("Intro CharacterSelectContinue");
		Assert.True (Loaded ("ChapterSelect"));
		Assert.Equal (GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void ASavedCharacterGoesStraightToChapterSelect ()
	{
		// A saved character skips the panel, so Tap to Continue loads ChapterSelect and unloads
		// Intro.
		PlayerPrefs.SetString ("CurrentlyChosenCharacter", "Lucas");
		Scenes.Boot ();
		Press ("Intro TapToContinue");
		Assert.True (Loaded ("ChapterSelect"));
		Assert.False (Loaded ("Intro"));
		NoErrors ();
	}

	[Fact]
	public void EscapeOpensAndClosesTheExitPopup ()
	{
		Scenes.Boot ();
		Intro intro = Live<Intro> ();
		Press ("key Escape");
		Assert.True (intro.exitGamePanel.activeSelf);
		Assert.True (RALVENIXGameConstants.isExitGamePopupActive);
		// The first Escape opens the exit popup and registers the phone exit banner; the second
		// closes it and removes every banner.
		Assert.True (MoPub.Banners.ContainsKey (RALVENIXGameConstants.mopubExitAdPhoneID));
		Press ("key Escape");
		Assert.False (intro.exitGamePanel.activeSelf);
		Assert.Empty (MoPub.Banners);
		Press ("Intro TapToContinue");
		// While the character panel is open, Escape closes that panel and does not open the exit
		// popup.
		Press ("key Escape");
		Assert.False (intro.CharacterSelectPanel.activeSelf);
		Assert.False (intro.exitGamePanel.activeSelf);
	}

	[Fact]
	public void ExitPopupButtons ()
	{
		Scenes.Boot ();
		Press ("key Escape");
		Press ("Intro ExitGameNo");
		Assert.False (Live<Intro> ().exitGamePanel.activeSelf);
		// Offline, the static ad shows one alert and opens no URL; after going online, the same
		// press opens exactly one URL.
		Press ("Intro StaticExitAd");
		Assert.Single (EtceteraAndroid.Alerts);
		Assert.Empty (Application.OpenedURLs);
		Press ("online");
		Press ("Intro StaticExitAd");
		Assert.Single (Application.OpenedURLs);
		Press ("Intro ExitGameYes");
		Assert.True (Application.QuitRequested);
	}
}
