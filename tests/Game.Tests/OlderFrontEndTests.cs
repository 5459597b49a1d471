/*
 * Exercises the older front-end screens end to end: the main menu at build index 0, its chapter
 * buttons and unlock gates, the city-pack download flow, the level pages, and the older garage and
 * its camera. It also covers the city gates, the debug keys and a sweep of the remaining menu
 * buttons. Each test builds on the GameTest harness and drives the game through command strings or
 * direct calls. It advances frames with Host.Tick or Host.Wait, then checks visible panels,
 * PlayerPrefs, static constants, scene history and the recorded Android alerts. Tests that never
 * mark the device online see the offline paths, such as the network alert.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The older front end: build index 0's main menu lives for the frame before MainController moves on to "Intro".
public class OlderFrontEndTests : GameTest
{
	/// <summary>
	/// Loads build index 0 and ticks exactly once, then returns the static MainMenu.menu; callers
	/// use the menu before ticking again, since the menu only lives for that frame.
	/// </summary>
	MainMenu Menu ()
	{
		SceneManager.LoadScene (0);
		Host.Tick ();
		return MainMenu.menu;
	}

	/// <summary>
	/// Invokes a handler by component and method name through Command.Call; the argument defaults
	/// to null for handlers that take none.
	/// </summary>
	static void Tap (string component, string method, string argument = null) { Command.Call (component, method, argument); }

	[Fact]
	public void TheOlderMenuOpensItsChaptersByTheirUnlocks ()
	{
		MainMenu menu = Menu ();
		Tap ("MainMenu", "OpenDrivingTest");
		Assert.True (menu.drivingTest.activeSelf);
		Assert.Equal (GameConstants.Modes.Licence_test, GameConstants.constants.currentMode);
		Tap ("MainMenu", "BackFromLevelselection");
		Assert.True (menu.modeselctionscreen.activeSelf && !menu.drivingTest.activeSelf);
		// Basement parking stays shut until the unlockbase pref is 1; the second press opens the
		// panel and sets the current scene to LEVEL_SELECT.
		Tap ("MainMenu", "OpenBasementParking");
		Assert.False (menu.basementParking.activeSelf);
		PlayerPrefs.SetInt ("unlockbase", 1);
		Tap ("MainMenu", "OpenBasementParking");
		Assert.True (menu.basementParking.activeSelf);
		Assert.Equal (GameConstants.Scenes.LEVEL_SELECT, GameConstants.constants.currentScene);
		// Garage takes as its argument the screen to come back to, which ends up in
		// GameConstants.fromScreen.
		Tap ("MainMenu", "Garage", "modes");
		Assert.True (menu.carSelect.enabled);
		Assert.Equal ("modes", GameConstants.fromScreen);
	}

	[Fact]
	public void ACityChapterNeedsItsPackDownloadedOnline ()
	{
		MainMenu menu = Menu ();
		// The city chapter first asks to confirm the download, and starting it while offline
		// yields exactly one alert.
		Tap ("MainMenu", "opencity");
		Assert.True (menu.downloadConfirmationPopUp.activeSelf);
		Tap ("MainMenu", "StartDownload");
		// Alerts are recorded as text with fields joined by '|', and only the first field, the
		// message, is compared.
		Assert.Equal ("Please check your network", EtceteraAndroid.Alerts.Single ().Split ('|')[0]);
		// MoreGames also raises an alert offline, which brings the count to two.
		Tap ("MainMenu", "MoreGames");
		Assert.Equal (2, EtceteraAndroid.Alerts.Count);
	}

	[Fact]
	public void TappingToContinueAsksForTheInstructorTheFirstTime ()
	{
		MainMenu menu = Menu ();
		// With the device marked online, the first TapToContinue shows the instructor popup and
		// stores 1 under 'First Time 1'; one more tick adds the Garage scene, as seen in the
		// history.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap ("MainMenu", "TapToContinue");
		Assert.True (menu.selectInstructorPopUp.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("First Time 1"));
		Host.Tick ();
		Assert.Contains ("add Garage", SceneManager.History);
	}

	[Fact]
	public void OlderLevelButtonsShowTheirStarsAndAddTheLoadingScreen ()
	{
		// These stored level values are set before boot so the buttons read them on start. In the
		// checks below, button 2's star3 image becomes the star sprite, button 4 is locked and not
		// interactable, and button 3 can be pressed.
		PlayerPrefs.SetInt ("Level2", 4);
		PlayerPrefs.SetInt ("Level3", 1);
		Scenes.Boot ();
		Press ("load Chapters");
		Press ("Chapters Parking");
		Assert.True (Loaded ("Parking Levels"));
		SelectLevelButtons[] buttons = UnityEngine.Object.FindObjectsOfType<SelectLevelButtons> ();
		// Buttons are matched by GameObject name, which is the level number as text; Single throws
		// if a number has no button or several.
		SelectLevelButtons Button (int n) { return buttons.Single (b => b.name == n.ToString ()); }
		Assert.Same (Button (2).star, Button (2).star3.sprite);
		Assert.False (Button (4).GetComponent<Button> ().interactable);
		Assert.True (Button (4).locksprite.activeSelf);
		Button (3).GetComponent<Button> ().Press ();
		Host.Tick ();
		Assert.True (Loaded ("Loading"));
	}

	[Fact]
	public void LevelPagesSwitchOnePageAtATimeAndAgainAfterBeingHidden ()
	{
		LevelSelectionAnim pages = null;
		// Builds a bare Pages object with a LevelSelectionAnim wired to three panels, each given
		// an Animator, so the paging runs without a scene.
		Host.Build (() => {
			pages = World.UI ("Pages").With<LevelSelectionAnim> ().Wire (("panels", 3));
			foreach (GameObject panel in pages.panels) panel.With<Animator> ();
		});
		// Two presses in the same moment advance only one page, leaving panelNum at 1, so a press
		// during a switch is ignored.
		pages.RightBtn ();
		pages.RightBtn ();
		Assert.Equal (1, pages.panelNum);
		Host.Wait (0.5f);
		// This press lands mid-switch. The object is then disabled and re-enabled, and the final
		// press checks that paging still responds afterwards, through panel 1's active state.
		pages.RightBtn ();
		pages.gameObject.SetActive (false);
		pages.gameObject.SetActive (true);
		Host.Wait (0.5f);
		pages.RightBtn ();
		Assert.True (pages.panels[1].activeSelf);
	}

	[Fact]
	public void TheIntroductionLeadsToTheChapters ()
	{
		Scenes.Boot ();
		Press ("load Chapters");
		// Waiting 2.5 seconds must not advance on its own: the last history entry is still the
		// chapter load.
		Host.Wait (2.5f);
		Assert.Equal ("load Chapters", SceneManager.History.Last ());
		Press ("Chapters TimeTrial");
		Assert.True (Loaded ("Time Trial"));
	}

	[Fact]
	public void TheOlderGarageStepsThroughItsCars ()
	{
		Scenes.Boot ();
		Press ("load Car Select Menu");
		string Shown () { return UnityEngine.Object.FindObjectsOfType<Cars> ().Single ().carName; }
		// PreviousCar on the first car stays on it rather than wrapping, NextCar moves to the
		// second car, and PreviousCar returns to the first.
		Assert.Equal ("Zotye_E200", Shown ());
		Press ("GarageManager PreviousCar");
		Assert.Equal ("Zotye_E200", Shown ());
		Press ("GarageManager NextCar");
		Assert.Equal ("Beetle", Shown ());
		Press ("GarageManager PreviousCar");
		Assert.Equal ("Zotye_E200", Shown ());
		Assert.Equal ("10", UnityEngine.Object.FindObjectOfType<StarsRequired> ().GetComponentInChildren<Text> ().text);
		// GetNextHigherStars(5) and GetNextLowerStars(15) both return 10, the same value
		// StarsRequired shows for the first car.
		Assert.Equal (10, CarAndLevelUnlockManager.instance.GetNextHigherStars (5));
		Assert.Equal (10, CarAndLevelUnlockManager.instance.GetNextLowerStars (15));
	}

	[Fact]
	public void DraggingTheOlderGarageCameraKeepsItsPitchNearLevel ()
	{
		Scenes.Boot ();
		Press ("load Car Select Menu");
		// The test sets the current scene to CAR_SELECT itself before simulating the drag.
		GameConstants.constants.currentScene = GameConstants.Scenes.CAR_SELECT;
		Transform camera = Camera.main.transform;
		// Pitch starts at 359.5°, just under level on the wrap side. After one frame with the
		// mouse pressed, x must lie within one degree of 0 on either side of 360, so clamping that
		// treated 359.5 as a large angle would fail.
		camera.eulerAngles = new Vector3 (359.5f, 0, 0);
		Host.PressMouse (0);
		Host.Tick ();
		Assert.True (camera.eulerAngles.x > 359 || camera.eulerAngles.x < 1);
	}
}

public class OlderCityTests : GameTest
{
	[Fact]
	public void TheCityPackBringsItsScenesAndTheGatesStreamTheCity ()
	{
		StartServer ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerPrefs.SetString ("CurrentlyChosenCharacter", "Katie");
		Scenes.Boot ();
		// Before the pack is in memory, loading cityday fails with a logged error.
		// LoadBundleFromCacheInv(0) plus a tick brings pack 0 to IS_LOADED_IN_MEMORY. After that,
		// cityday, the additive free scene and the tunnel part all load, and free mode is on.
		Press ("load cityday");
		Assert.False (Loaded ("cityday"));
		Assert.Contains (Host.Errors, e => e.Contains ("'cityday' couldn't be loaded"));
		LevelPackManager.Instance.LoadBundleFromCacheInv (0);
		Host.Tick ();
		Assert.Equal (LevelPackManager.Instance.IS_LOADED_IN_MEMORY, LevelPackManager.Instance.GetPackStatus (0));
		Press ("load cityday");
		Press ("load free add");
		Assert.True (Loaded ("cityday") && Loaded ("free") && Loaded ("HS_TunnelPart"));
		Assert.True (GameManager.gameManager.isFreeMode);
		// Passing the tunnel gate and then the road-signs gate streams in the roadsigns scene.
		Press ("enter TunnelGate");
		Press ("enter RoadSignsGate");
		Assert.True (Loaded ("roadsigns"));
	}
}

public class OlderFreeRoamTests : GameTest
{
	[Fact]
	public void FreeRoamAsksToDownloadTheCityPackFirst ()
	{
		StartServer ();
		SceneManager.LoadScene (0);
		Host.Tick ();
		FreeMode free = UnityEngine.Object.FindObjectOfType<FreeMode> ();
		// Picking day free mode without the pack opens DownloadManager's confirmation and records
		// "day" as the mode name. The first StartDownload while offline raises only one alert.
		// Once online, it shows the downloading panel, and a tick later pack 0 is in memory and
		// the complete popup is up.
		free.Modes = FreeMode.modes.day;
		free.SelectMode ();
		DownloadManager downloads = UnityEngine.Object.FindObjectOfType<DownloadManager> ();
		Assert.True (downloads.downloadConfirmationPopUp.activeSelf);
		Assert.Equal ("day", downloads.freeModeName);
		downloads.StartDownload ();
		Assert.Single (EtceteraAndroid.Alerts);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		downloads.StartDownload ();
		Assert.True (downloads.downloadingPanelPopup.activeSelf);
		Host.Tick ();
		Assert.Equal (LevelPackManager.Instance.IS_LOADED_IN_MEMORY, LevelPackManager.Instance.GetPackStatus (0));
		Assert.True (downloads.downloadCompletePopup.activeSelf);
	}
}

public class DebugKeyTests : GameTest
{
	[Fact]
	public void DebugKeysMoveTheCarToItsSpotAndSetTheTrafficRange ()
	{
		AtLevelSelect ();
		Press ("LevelSelect StartLevel Level_1_3");
		// Key O moves the car onto the current parking spot, and key S sets the traffic spawner's
		// MaxDistance to 80.
		Press ("key O");
		Assert.Equal (GameManager.gameManager.currentParkingspot.transform.position, GameManager.gameManager.myCar.transform.position);
		Press ("key S");
		Assert.Equal (80, GameObject.Find ("TrafficSpawner").GetComponent<TSTrafficSpawner> ().MaxDistance);
	}
}

public class OlderDownloadTests : GameTest
{
	[Fact]
	public void AStalledDownloadIsCancelledAndAMissingSceneAlertsFromTheLevelPages ()
	{
		SceneManager.LoadScene (0);
		Host.Tick ();
		MainMenu menu = MainMenu.menu;
		Command.Call ("MainMenu", "opencity", null);
		// Setting previousProgress to the current progress makes CheckProgress see no advance,
		// which is treated as a stall and answered with the network alert.
		LevelPackManager.previousProgress = LevelPackManager.Instance.DloadProgress (0);
		Host.CallMessage (menu, "CheckProgress");
		Assert.Equal ("Please check your network", EtceteraAndroid.Alerts.Last ().Split ('|')[0]);
		Command.Call ("MainMenu", "OpenDrivingTest", null);
		// With the driving test open, loading cityday without its pack raises an alert starting
		// with "Oops!"; answering Reset adds Garage after a tick.
		SceneManager.LoadScene ("cityday");
		Assert.StartsWith ("Oops!", EtceteraAndroid.Alerts.Last ());
		EtceteraAndroidManager.RaiseAlertButtonClicked ("Reset");
		Host.Tick ();
		Assert.Contains ("add Garage", SceneManager.History);
	}
}

public class OlderMenuButtonTests : GameTest
{
	[Fact]
	public void EveryOlderMenuButtonWorksInItsFrame ()
	{
		SceneManager.LoadScene (0);
		Host.Tick ();
		MainMenu menu = MainMenu.menu;
		// Calls each listed MainMenu handler once, in this order, within the menu's frame. The
		// later checks read the end state: no errors, the permission popup hidden and the howdy
		// popup shown, the download complete popup shown, and ExitGame requesting quit.
		foreach (string button in new[] { "ShowPermissionPopup", "ContinueOnInstructorSelect", "RequestPermission", "OpenFreeDrive", "OpencarTest",
			"opencity1", "opencity2", "opencity3", "openSnow", "openRain", "openRoadSigns", "BackOnLevelSelect", "NextOnCarSelect", "UpdateAllStars",
			"UpdateInstructorText", "GameCenter", "CancelDownloadPopup", "CancelDownloadConfirm", "CloseDownloadConfirmationPopUp",
			"CloseDownloadCancelConfirmationPopUp", "CloseDownloadCompletePopup", "AssetBundleDownloadSucceed", "ClearCash", "ExitGame" })
			Command.Call ("MainMenu", button, null);
		Assert.Empty (Host.Errors);
		Assert.True (menu.permissionPopup.activeSelf == false && menu.howdyPopUp.activeSelf);
		// The mode selection star text must match GameConstants.totalStars after the sweep.
		Assert.Equal (GameConstants.totalStars.ToString (), menu.modeselctionscreen.GetComponent<ModeselectionScript> ().starsText.text);
		Assert.True (menu.downloadCompletePopup.activeSelf);
		Assert.True (Application.QuitRequested);
		Command.Call ("MainMenu", "OpenDrivingTest", null);
		LevelSelection pages = menu.drivingTest.GetComponent<LevelSelection> ();
		// NextPanel and PrevPanel swap between panels 0 and 1 of the driving test's
		// LevelSelection; OpenSettings then loads Settings after a tick and records "levels" as
		// the screen to return to.
		Command.Call ("LevelSelection", "NextPanel", null);
		Assert.True (pages.panels[1].activeSelf && !pages.panels[0].activeSelf);
		Command.Call ("LevelSelection", "PrevPanel", null);
		Assert.True (pages.panels[0].activeSelf);
		Command.Call ("LevelSelection", "OpenSettings", null);
		Host.Tick ();
		Assert.True (Loaded ("Settings"));
		Assert.Equal ("levels", GameConstants.fromScreen);
	}
}
