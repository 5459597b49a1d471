/*
 * Covers the in-level pause screen and the settings screen reached from it or from boot. Pausing
 * stops time and the level's audio, resuming restores both, and confirm panels guard Home,
 * LevelSelect, Restart and Garage. The tests also check how sliders map to audio volume and stored
 * sensitivity, and how control choices set GameManager.currentDrive and the stored drive. Further
 * cases cover mute and volume storage, links that need connectivity, tutorial paging and the
 * separate GamePlay pause template. Most tests start a level with Play, act through Press command
 * strings and read the live Pause or Settings component with Live<T>.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseSettingsTests : GameTest
{

	[Fact]
	public void PausingMutesTheLevelAndShowsTheSavedSettings ()
	{
		// sfx 3 and a stored sensitivity of 2.9 for the current car are set before the level
		// starts. On pause the sliders show 3 and 2, so the fraction of the stored sensitivity is
		// dropped.
		RALVENIXGameConstants.sfx = 3;
		PlayerPrefs.SetString ("CurrentCar", "Beetle");
		PlayerPrefs.SetFloat ("sensitivityBeetle", 2.9f);
		GameManager level = Play ();
		Press ("UIManager PauseGame");
		Pause pause = Live<Pause> ();
		Assert.Equal (0, Time.timeScale);
		Assert.False (level.GetComponent<AudioSource> ().enabled);
		Assert.True (pause.pausePanel.activeSelf);
		Assert.False (pause.pausePanelFreeDrive.activeSelf);
		Assert.Equal (3, pause.sfxSlider.value);
		Assert.Equal (2, pause.sensitivitySlider.value);
		Assert.False (UIManager.ui.onScreenUIPanel.activeSelf);
		Press ("Pause Resume");
		Assert.False (Loaded ("Pause"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (level.GetComponent<AudioSource> ().enabled);
		Assert.True (UIManager.ui.onScreenUIPanel.activeSelf);
	}

	[Fact]
	public void ResumingShowsTheInGameBannerOnDayRoads ()
	{
		Play ();
		// The banner is created and then hidden before pausing; after Resume on this day level,
		// MoPub.Banners reports it shown again.
		MoPub.createBanner (RALVENIXGameConstants.mopubBannerPhoneID, MoPubAdPosition.TopCenter);
		MoPub.showBanner (RALVENIXGameConstants.mopubBannerPhoneID, false);
		Press ("UIManager PauseGame");
		Press ("Pause Resume");
		Assert.True (MoPub.Banners[RALVENIXGameConstants.mopubBannerPhoneID]);
	}

	[Fact]
	public void FreeDrivePausesWithItsOwnPanelAndRestartsTheFreeDrive ()
	{
		// Free drive 2 pauses into its own panel, and confirming Restart reloads roadsigns_dusk
		// and Level_free with Pause unloaded.
		GameManager level = Play ("FREE", "LevelSelect OpenFreeDrive 2");
		Press ("UIManager PauseGame");
		Assert.True (Live<Pause> ().pausePanelFreeDrive.activeSelf);
		Press ("Pause Restart");
		Press ("Pause RestartYes");
		Assert.True (Loaded ("roadsigns_dusk") && Loaded ("Level_free"));
		Assert.False (Loaded ("Pause"));
	}

	[Fact]
	public void QuittingGoesHomeOrToTheChaptersLevelSelect ()
	{
		Play ();
		Press ("UIManager PauseGame");
		// Home first shows the quit confirmation: No returns to the pause panel, and Yes goes to
		// ChapterSelect with time scale back at 1.
		Press ("Pause Home");
		Assert.True (Live<Pause> ().reallyWantToQuitPanel.activeSelf);
		Press ("Pause No");
		Assert.True (Live<Pause> ().pausePanel.activeSelf);
		Press ("Pause Home");
		Press ("Pause Yes");
		Assert.True (Loaded ("ChapterSelect"));
		Assert.Equal (1, Time.timeScale);
		Play ("CHALLENGES", "LevelSelect StartLevel Mission_1_2");
		Press ("UIManager PauseGame");
		// From a challenges level, LevelSelect followed by Yes leads to LevelSelect_missions
		// instead of the chapters.
		Press ("Pause LevelSelect");
		Press ("Pause Yes");
		Assert.True (Loaded ("LevelSelect_missions"));
	}

	[Fact]
	public void RestartingReplaysThePlay ()
	{
		Play ();
		Press ("UIManager PauseGame");
		Press ("Pause Restart");
		Assert.True (Live<Pause> ().reallyWantToRestartPanel.activeSelf);
		Press ("Pause RestartNo");
		Assert.False (Live<Pause> ().reallyWantToRestartPanel.activeSelf);
		Press ("Pause Restart");
		// RestartYes re-adds Level_1_3 as the last history entry, and the new GameManager keeps
		// level number 3.
		Press ("Pause RestartYes");
		Assert.Equal ("add Level_1_3", SceneManager.History.Last ());
		Assert.Equal (3, GameManager.gameManager.thisLevelNumber);
	}

	[Fact]
	public void EscapePausesAndResumesAndClosesTheConfirmFirst ()
	{
		Play ();
		Host.Wait (2f);
		// Escape opens Pause and sets IsEscapePause. With the quit confirmation up, the next
		// Escape closes only that panel and keeps Pause loaded, and a third Escape resumes.
		Press ("key Escape");
		Assert.True (Loaded ("Pause"));
		Assert.True (UIManager.IsEscapePause);
		Press ("Pause Home");
		Press ("key Escape");
		Assert.True (Loaded ("Pause"));
		Assert.False (Live<Pause> ().reallyWantToQuitPanel.activeSelf);
		Press ("key Escape");
		Assert.False (Loaded ("Pause"));
	}

	[Fact]
	public void SlidersSetEveryAudioSourceToASixth ()
	{
		GameManager level = Play ();
		Press ("UIManager PauseGame");
		// Slider values count sixths: sfx 3 gives the level's source 3/6 = 0.5, and music 2 gives
		// the AudioManager source 2/6 ≈ 0.333.
		Live<Pause> ().sfxSlider.value = 3;
		Press ("Pause UpdateSFX");
		Live<Pause> ().musicSlider.value = 2;
		Press ("Pause UpdateMusic");
		Assert.Equal (0.5f, level.GetComponent<AudioSource> ().volume);
		Assert.Equal (2f / 6, AudioManager.aud.GetComponent<AudioSource> ().volume, 3);
		Assert.Equal (3f, RALVENIXGameConstants.sfx);
		PlayerPrefs.SetString ("CurrentCar", "Beetle");
		// A sensitivity of 3.6 is stored as 3 for the current car, the same drop of the fraction
		// seen when the slider loads.
		Live<Pause> ().sensitivitySlider.value = 3.6f;
		Press ("Pause ChangeSensitivity");
		Assert.Equal (3f, PlayerPrefs.GetFloat ("sensitivityBeetle"));
		Press ("Pause AskGoToGarage");
		Press ("Pause GoToGarageNo");
		Assert.False (Live<Pause> ().reallyWantToGoToGaragePanel.activeSelf);
		// Going to the garage resets time scale to 1 and clears Pause.inPause, so a later level
		// does not start paused.
		Press ("Pause GoToGarageYes");
		Assert.True (Loaded ("Garage"));
		Assert.Equal (1, Time.timeScale);
		Assert.False (Pause.inPause);
	}

	[Fact]
	public void SettingsFromPauseGoBackToPause ()
	{
		Play ();
		Press ("UIManager PauseGame");
		// Opening settings from pause unloads Pause and sets SettingsOpen. Escape then unloads
		// Settings and brings back exactly one Pause scene, not a duplicate.
		Press ("Pause OpenSettings");
		Assert.True (Loaded ("Settings"));
		Assert.False (Loaded ("Pause"));
		Assert.True (RALVENIXGameConstants.SettingsOpen);
		Press ("key Escape");
		Assert.False (Loaded ("Settings"));
		Assert.Single (Enumerable.Range (0, SceneManager.sceneCount), i => SceneManager.GetSceneAt (i).name == "Pause");
		Press ("Pause Resume");
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void ControlChoicesSetTheDrive ()
	{
		GameManager level = Play ();
		Press ("UIManager PauseGame");
		Press ("Pause OpenSettings");
		// Accelerometer maps to CurrentControl 2. Right-hand buttons map to 1 and show the button
		// controls. Left-hand maps to 0 and stores drive 1.
		Press ("Settings SelectAccelerometer");
		Assert.Equal (GameManager.allDrives.ACCELEROMETER, level.currentDrive);
		Assert.Equal (2, RALVENIXGameConstants.CurrentControl);
		Press ("Settings SelectButtonsRight");
		Assert.Equal (GameManager.allDrives.RIGHT_HAND, level.currentDrive);
		Assert.Equal (1, RALVENIXGameConstants.CurrentControl);
		Assert.True (UIManager.ui.buttonControls.activeSelf);
		Press ("Settings SelectLHC");
		Assert.Equal (GameManager.allDrives.LEFT_HAND, level.currentDrive);
		Assert.Equal (1, PlayerPrefs.GetInt ("drive"));
		Assert.Equal (0, RALVENIXGameConstants.CurrentControl);
		Settings settings = Live<Settings> ();
		// Turning the flip toggle off before FlipControls stores drive 2; choosing left-hand and
		// then right-hand afterwards leaves it at 2.
		settings.flipControlsToggle.isOn = false;
		Press ("Settings FlipControls");
		Assert.Equal (2, PlayerPrefs.GetInt ("drive"));
		Press ("Settings SelectTiltControls");
		Assert.True (settings.tiltPanel.activeSelf && !settings.leftHandPanel.activeSelf);
		Press ("Settings MaultransmissionBtn");
		Assert.True (RALVENIXGameConstants.IsManualTransmission);
		Assert.True (settings.Manual_on.activeSelf);
		Press ("Settings SelectLHC");
		Press ("Settings SelectRHC");
		Assert.Equal (2, PlayerPrefs.GetInt ("drive"));
	}

	[Fact]
	public void MuteAndVolumeAreKeptAsOneKind ()
	{
		Scenes.Boot ();
		// Settings is loaded additively over the booted game and ticked twice before its component
		// is used.
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		Host.Tick (2);
		Settings settings = Live<Settings> ();
		// The first ShowAudioPanel leaves the listener at 0 with the mute sprite.
		// ChangeAudioVolume stores the slider's 0.4 under Volume, and a second ShowAudioPanel
		// writes 0 to that same key, so mute and volume share one stored value.
		Press ("Settings ShowAudioPanel");
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("audioMuteButton", settings.audioButton.image.sprite.name);
		settings.volumeController.value = 0.4f;
		Press ("Settings ChangeAudioVolume");
		Assert.Equal (0.4f, PlayerPrefs.GetFloat ("Volume"));
		Press ("Settings ShowAudioPanel");
		Assert.Equal (0f, PlayerPrefs.GetFloat ("Volume", 1));
	}

	[Fact]
	public void LinksNeedTheInternet ()
	{
		Scenes.Boot ();
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		Host.Tick (2);
		// Offline, each of the six links raises one alert and opens nothing. Online, four links
		// open URLs, the email composer records one email, and game center makes one sign-in
		// request and sets shouldShowAchievement.
		foreach (string link in new[] { "MoreGames", "OnFacebook", "OnTwitter", "ShowEmailComposer", "WhatsappShare", "OnGameCenter" })
			Press ("Settings " + link);
		Assert.Equal (6, EtceteraAndroid.Alerts.Count);
		Assert.Empty (Application.OpenedURLs);
		Press ("online");
		foreach (string link in new[] { "MoreGames", "OnFacebook", "OnTwitter", "ShowEmailComposer", "WhatsappShare", "OnGameCenter" })
			Press ("Settings " + link);
		Assert.Equal (4, Application.OpenedURLs.Count);
		Assert.Single (EtceteraAndroid.Emails);
		Assert.Equal (1, GameServicesHelper.SignInRequests);
		Assert.True (GameServicesHelper.shouldShowAchievement);
		Assert.False (Live<Settings> ().restoreButton.activeSelf);
		Press ("Settings SwitchRevive");
		Assert.True (GameConstants.isReviveOn);
		Assert.Equal (Color.green, Live<Settings> ().switchButton.image.color);
		// The revive flag is static and is reset here so it does not carry into other tests.
		GameConstants.isReviveOn = false;
	}

	[Fact]
	public void TutorialPagesStepWithinTheirBounds ()
	{
		Scenes.Boot ();
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		Host.Wait (1f);
		Press ("Settings ShowTutorials");
		Tutorials tutorials = Live<Tutorials> ();
		// With three pages, two Next presses reach the last page. The third press changes nothing
		// and Next becomes disabled. Two Prev presses return to page 0 and disable Prev.
		Press ("Tutorials ShowNextTutorial");
		Press ("Tutorials ShowNextTutorial");
		Press ("Tutorials ShowNextTutorial");
		Assert.Equal (new[] { false, false, true }, tutorials.tutorialPages.Select (p => p.activeSelf));
		Assert.False (tutorials.nextButton.interactable);
		Press ("Tutorials ShowPrevTutorial");
		Press ("Tutorials ShowPrevTutorial");
		Assert.False (tutorials.prevButton.interactable);
		Assert.True (tutorials.tutorialPages[0].activeSelf);
	}

	[Fact]
	public void ThePauseTemplateTogglesOnEscapeAndEndsTheGame ()
	{
		Scenes.Boot ();
		SceneManager.LoadScene ("GamePlay");
		Host.Tick (2);
		// Starting from GAME_PLAY, Escape shows the template's pause panel and sets GAME_PAUSE,
		// and a second Escape hides it again.
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		Press ("key Escape");
		Assert.True (Live<GamePlay> ().pauseScreenPanel.activeSelf);
		Assert.Equal (GameStates.GAME_PAUSE, RALVENIXGameConstants.gameState);
		Press ("key Escape");
		Assert.False (Live<GamePlay> ().pauseScreenPanel.activeSelf);
		// Reset reloads GamePlay as a single load, and GameOverLose sets GAME_LOSE and loads
		// GameOver.
		Press ("ResetLevel Reset");
		Assert.Equal ("load GamePlay", SceneManager.History.Last ());
		Press ("GamePlay GameOverLose");
		Assert.Equal (GameStates.GAME_LOSE, RALVENIXGameConstants.gameState);
		Assert.True (Loaded ("GameOver"));
	}
}
