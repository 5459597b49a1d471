/*
 * Plays levels and checks the rules of a run: parking wins, damage and lives, star times,
 * checkpoint chains, AI rivals, free-drive stars, tutorials, the relay trial, camera behaviour and
 * the offers screen. Play starts a level from a chapter and returns its GameManager. Commands
 * named drive, stay, enter, exit, hit and heading act on the player's car, and Host.Deliver sends
 * a Unity message such as OnTriggerEnter to an object directly. Host.Wait and Host.Tick advance
 * simulated time, so timers and coroutines can be checked after exact delays. Results are read
 * back from GameManager statics, the game constants, prefs and UIManager.ui.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{

	[Fact]
	public void ParkingAtRestWinsTheLevelOnce ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_3");
		// Staying on the spot at speed 10 does not end the level.
		Press ("drive 10");
		Press ("stay ParkCheck");
		Assert.False (GameManager.levelEnd);
		Press ("drive 0");
		Press ("stay ParkCheck");
		// After two stays at rest, the reward, unlock and play counter reflect a single win.
		Press ("stay ParkCheck");
		Assert.True (GameManager.levelEnd);
		Assert.True (RALVENIXGameConstants.Level_win_lose);
		Assert.Equal (3, RALVENIXGameConstants.currentStarCount);
		// Starting from 0 coins, the balance equals the 3-star reward.
		Assert.Equal (RALVENIXGameConstants.Star_3_CoinsReward, ScoreManager.GetCoinBalance ());
		Assert.Equal (3, ScoreManager.GetStarsFor (3));
		Assert.True (ScoreManager.IsLevelUnlocked (4));
		Assert.Equal (4, RALVENIXGameConstants.LastUnlockedLevel);
		Assert.Equal (1, RALVENIXGameConstants.GamePlayCounter);
		Assert.True (UIManager.ui.levelEndPanel.activeSelf);
		Assert.True (UIManager.ui.bGameWon);
		NoErrors ();
	}

	[Fact]
	public void StarsFollowTheLevelsStarTimes ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_3");
		// Each array holds one time limit per level, so index 2 belongs to Level_1_3.
		int[] star2 = PlayerPrefsX.GetIntArray ("city_driving_star_2"), star3 = PlayerPrefsX.GetIntArray ("city_driving_star_3");
		// A time equal to the 3-star limit still scores 3, one second over scores 2, and one
		// second past the 2-star limit scores 1.
		Assert.Equal (3, level.StarsForTime (star3[2]));
		Assert.Equal (2, level.StarsForTime (star3[2] + 1));
		Assert.Equal (1, level.StarsForTime (star2[2] + 1));
		level.timer = star2[2] + 1;
		Press ("stay ParkCheck");
		// With the timer past the 2-star limit, parking scores 1 star and pays the 1-star reward.
		Assert.Equal (1, RALVENIXGameConstants.currentStarCount);
		Assert.Equal (RALVENIXGameConstants.Star_1_CoinsReward, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void TheStarClockStartsWithPlay ()
	{
		AtLevelSelect ();
		Press ("LevelSelect StartLevel Level_1_3");
		// Eighty seconds pass before StartGame, yet the run still gets 3 stars, so the clock does
		// not count time before play starts.
		Host.Wait (80f);
		Press ("InGameHUD StartGame");
		Press ("drive 0");
		Press ("stay ParkCheck");
		Assert.Equal (3, RALVENIXGameConstants.currentStarCount);
	}

	[Fact]
	public void TheFirstRunHintsShowUntilTheFirstLevelIsOver ()
	{
		Play ();
		Host.Wait (2f);
		// On the first level, the control-select popup is showing and there is no brake button.
		Assert.True (UIManager.ui.controlSelectPopup.activeInHierarchy);
		Assert.Null (UnityEngine.Object.FindObjectsOfType<DrivingButtons> ().FirstOrDefault (b => b.isBrake));
		Press ("stay ParkCheck");
		Press ("load ChapterSelect");
		Press ("chapter CAREER");
		Press ("LevelSelect StartLevel Level_1_4");
		Press ("InGameHUD StartGame");
		Host.Wait (2f);
		// After the first level is finished, later levels skip the popup and show a brake button.
		Assert.False (UIManager.ui.controlSelectPopup.activeInHierarchy);
		Assert.NotNull (UnityEngine.Object.FindObjectsOfType<DrivingButtons> ().FirstOrDefault (b => b.isBrake));
	}

	[Fact]
	public void AReverseOnlySpotTellsTheWrongHeading ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_4");
		MainParker spot = Live<MainParker> ();
		// Setting the check count to 4 and marking the car as not moving leaves heading as the
		// only remaining condition.
		spot.checks = 4;
		spot.noVelo = true;
		Press ("heading 180");
		Press ("MainParker fullParked");
		// A 180-degree heading on a reverse-only spot shows the warning and does not end the
		// level; heading 10 ends it.
		Assert.Equal ("HEY! YOU NEED TO PARK IN REVERSE ONLY.", UIManager.ui.notificationText.text);
		Assert.False (GameManager.levelEnd);
		Press ("heading 10");
		Press ("MainParker fullParked");
		Assert.True (GameManager.levelEnd);
		// A second MainParker is added after the end, and the level must still log no errors.
		World.Obj ("SecondSpot").With<MainParker> ();
		NoErrors ();
	}

	[Fact]
	public void ACheckpointChainLeadsToTheEndSpot ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_2");
		Press ("enter ParkCheck");
		// Each entry advances currentParkingNumber and swaps which spot is active.
		Assert.Equal (1, level.currentParkingNumber);
		Assert.False (level.allParkings[0].activeSelf);
		Assert.True (level.allParkings[1].activeSelf);
		Press ("enter ParkCheck");
		Assert.Equal (2, level.currentParkingNumber);
		Assert.False (GameManager.levelEnd);
		Press ("drive 30");
		// At the last spot, entering at speed 30 does not end the level; leaving, stopping and
		// entering again wins.
		Press ("enter ParkCheck");
		Assert.False (GameManager.levelEnd);
		Press ("exit ParkCheck");
		Press ("drive 0");
		Press ("enter ParkCheck");
		Assert.True (GameManager.levelEnd && RALVENIXGameConstants.Level_win_lose);
	}

	[Fact]
	public void CollisionsCostLivesUntilTheLevelIsLost ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_3");
		Press ("hit Wall");
		// One hit takes damage from 3 to 2 and hides life icon 2.
		Assert.Equal (2, level.currentDamage);
		Assert.False (UIManager.ui.lives[2].activeSelf);
		Command.Run ("hit Wall");
		Press ("hit Wall");
		// The third hit reaches 0 and loses the level: no stars, level 4 stays locked, and one
		// play is counted.
		Assert.Equal (0, level.currentDamage);
		Assert.True (GameManager.levelEnd);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
		Assert.Equal (0, RALVENIXGameConstants.currentStarCount);
		Assert.True (UIManager.ui.levelEndPanel.activeSelf);
		Assert.False (ScoreManager.IsLevelUnlocked (4));
		Assert.Equal (1, RALVENIXGameConstants.GamePlayCounter);
	}

	[Fact]
	public void TheMegaPackTakesNoDamageAndHitsTooCloseCountOnce ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_3");
		Command.Car ().GetComponent<CustomPlayerController> ().SendMessage ("Start");
		// Two collisions in a row count once, so damage goes from 3 to 2, not 1.
		Host.Deliver (Command.Car (), "OnCollisionEnter", new Collision (GameObject.Find ("Wall").GetComponent<Collider> ()));
		Host.Deliver (Command.Car (), "OnCollisionEnter", new Collision (GameObject.Find ("Wall").GetComponent<Collider> ()));
		Assert.Equal (2, level.currentDamage);
		// With the mega pack flag on, a hit costs nothing; the static flag is cleared afterwards.
		GameConstants.ComboPurchased = true;
		Press ("hit Wall");
		Assert.Equal (2, level.currentDamage);
		GameConstants.ComboPurchased = false;
	}

	[Fact]
	public void TheAiReachingTheSpotFirstLosesTheLevel ()
	{
		GameManager level = Play ("CHALLENGES", "LevelSelect StartLevel Mission_1_1");
		// The AI car entering the spot first loses the level within a second.
		Press ("enter ParkCheck AiCar");
		Host.Wait (1f);
		Assert.True (GameManager.levelEnd);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
	}

	[Fact]
	public void FreeDriveSpawnsStarsToCollect ()
	{
		GameManager level = Play ("FREE", "LevelSelect OpenFreeDrive 1");
		Assert.True (level.isFreeMode);
		foreach (GameObject marker in GameObject.FindGameObjectsWithTag ("Star"))
			Host.Deliver (Live<StarSpawner> ().gameObject, "OnTriggerEnter", marker.GetComponent<Collider> () ?? marker.AddComponent<BoxCollider> ());
		Host.Wait (GameConstants.StarsRespawnTime + 0.5f);
		StarPickup star = Live<StarPickup> ();
		Assert.NotNull (star);
		Press ("enter StarPickup");
		Assert.Equal (1, level.starCollectedInFreeDrive);
		// Picking up one star counts 1 in both the level count and the global count.
		Assert.Equal (1, GameConstants.collectedStars);
		Press ("enter Key");
		// Entering the key saves key1 as 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("key1"));
	}

	[Fact]
	public void TheNightTutorialStepsThroughTheHeadlights ()
	{
		GameManager level = Play ("NIGHT", "LevelSelect StartLevel Night_1_1", 1000);
		NightTutorial night = Live<NightTutorial> ();
		// The first headlight switch advances the tutorial to its second panel.
		Press ("UIManager SwitchHeadlights");
		Assert.StartsWith ("GREAT!", night.instructionsText.text);
		Assert.True (night.panel2.activeSelf);
		Press ("UIManager SwitchHeadlights");
		Assert.StartsWith ("WELL DONE!", night.instructionsText.text);
		// The second switch reaches upper beam, level 2.
		Assert.Equal (2, level.myCar.isUpperHeadlight);
		Press ("enter NoOvertakingRoad");
		// With headlights on, the no-overtaking road raises no headlight warning.
		Assert.DoesNotContain ("HEADLIGHTS", UIManager.ui.notificationText.text);
		Host.Wait (4f);
		// The tutorial hides itself within 4 seconds and is marked done.
		Assert.False (night.gameObject.activeSelf);
		Assert.True (NightTutorial.nightTutorialDone);
		Press ("UIManager SwitchHeadlights");
		Press ("enter NoUTurnRoad");
		// After one more switch, the no-U-turn road warns about headlights.
		Assert.Equal ("SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!", UIManager.ui.notificationText.text);
		night.gameObject.SetActive (true);
		night.UpdateText ();
		// Re-enabling the tutorial and refreshing its text leaves it marked done.
		Assert.True (NightTutorial.nightTutorialDone);
	}

	[Fact]
	public void TheTimeTrialRelaysItsCars ()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameManager level = Play ("CHALLENGES", "LevelSelect StartLevel Mission_1_10");
		TimeTrail relay = Live<TimeTrail> ();
		// The relay's first car is the player's car at the start.
		Assert.Same (relay.cars[0].GetComponent<VehicleControl> (), level.myCar);
		Host.Wait (2f);
		int remaining = (int)level.timeRemaining;
		relay.cam.stopCameraUpdate = true;
		// Switching to car 1 while camera updates are stopped lifts the camera to height 10 or
		// more.
		relay.carchanging (1);
		Assert.Same (relay.cars[1].GetComponent<VehicleControl> (), level.myCar);
		Host.Wait (0.5f);
		Assert.True (relay.cam.height >= 10);
		relay.cam.stopCameraUpdate = false;
		// Each switch sets the limit to the remaining time + 30; e.g. 58 seconds remaining gives
		// 88.
		Assert.Equal (remaining + 30, level.maxTimeInSeconds);
		Host.Wait (2.5f);
		// The previous car is deactivated by 2.5 seconds after the switch.
		Assert.False (relay.cars[0].activeSelf);
		// Running out the full limit ends the relay as a loss without errors from the camera
		// follow.
		Host.Wait (level.maxTimeInSeconds);
		Assert.True (GameManager.levelEnd);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
		Assert.DoesNotContain (Host.Errors, e => e.Contains ("CamFollw"));
	}

	[Fact]
	public void IntroPagesStartTheCameraAndTheHud ()
	{
		AtChapterSelect ("NIGHT");
		Press ("chapter CAREER");
		Press ("LevelSelect StartLevel Level_1_1");
		Assert.True (Live<InGameHUD> ().allPages[0].activeSelf);
		Press ("InGameHUD NextPage");
		// Level_1_1 has two intro pages, and the HUD loads only after the second.
		Assert.False (Loaded ("HUD"));
		Press ("InGameHUD NextPage");
		Assert.True (Loaded ("HUD"));
		Host.Wait (2f);
		Assert.True (UIManager.ui.onScreenUIPanel.activeSelf);
		Press ("load ChapterSelect");
		Press ("chapter NIGHT");
		Press ("LevelSelect StartLevel Night_1_3");
		Host.Wait (1f);
		// Once the tutorial is completed, Night_1_3 loads the HUD without pages.
		Assert.True (Loaded ("HUD"));
		Assert.True (InGameHUD.tutorialCompleted);
	}

	[Fact]
	public void BlinkersControlsAndSkidSigns ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_3");
		Blinkers left = UnityEngine.Object.FindObjectsOfType<Blinkers> ().Single (b => b.myType == Blinkers.BlinkerType.Left);
		left.StartBlinker ();
		Assert.True (level.myCar.isLeftBlinkerOn);
		Host.Wait (8.5f);
		// The left blinker switches itself off within 8.5 seconds.
		Assert.False (level.myCar.isLeftBlinkerOn);
		Press ("ControlSelect SelectRHC");
		Assert.Equal (GameManager.allDrives.RIGHT_HAND, level.currentDrive);
		// Choosing right-hand control saves drive as 2.
		Assert.Equal (2, PlayerPrefs.GetInt ("drive"));
		GameObject skid = World.Obj ("Skid");
		skid.With<SkidSign> ();
		Press ("drive 40");
		Press ("stay Skid");
		// Staying on the skid sign at speed 40 drops stiffness to 0.5; leaving restores 3.
		Assert.Equal (0.5f, level.myCar.carSetting.stiffness);
		Press ("exit Skid");
		Assert.Equal (3f, level.myCar.carSetting.stiffness);
	}

	[Fact]
	public void TheCameraDucksUnderObstaclesAndTheArrowsPointTheWay ()
	{
		GameManager level = Play ("CAREER", "LevelSelect StartLevel Level_1_2");
		CarCameras cam = Camera.main.GetComponent<CarCameras> ();
		GameObject camera = Camera.main.gameObject;
		GameObject beam = World.Obj ("Beam", tag: "Obstacle");
		Host.Deliver (camera, "OnTriggerEnter", beam.With<BoxCollider> ());
		// Entering an obstacle pulls the camera distance to 6.
		Assert.Equal (6f, cam.distance);
		Host.Wait (2f);
		Host.Deliver (camera, "OnTriggerExit", beam.GetComponent<Collider> ());
		cam.height = 0;
		camera.GetComponent<CameraDuck> ().enabled = false;
		// Toggling CameraDuck re-runs its enable step from height 0 before the next entry.
		camera.GetComponent<CameraDuck> ().enabled = true;
		Host.Tick (3);
		Host.Deliver (camera, "OnTriggerEnter", beam.GetComponent<Collider> ());
		Host.Wait (2f);
		// Two seconds under the obstacle bring the height to 2.5, compared at zero decimal places.
		Assert.Equal (2.5f, cam.height, 0);
		Collider wall = World.Obj ("TunnelWall", tag: "wall").With<BoxCollider> ();
		Host.Deliver (camera, "OnTriggerEnter", wall);
		// Camera updates stop while the camera is inside a wall-tagged collider and resume on
		// exit.
		Assert.True (cam.stopCameraUpdate);
		Host.Deliver (camera, "OnTriggerExit", wall);
		Assert.False (cam.stopCameraUpdate);
		Press ("enter 0");
		Assert.True (GameObject.Find ("CheckpointArrow") != null);
		Live<DisplayPointer> ().EnablePointer (level.currentParkingspot.transform);
		// The pointer arrows show for a parking spot and hide themselves within 5.5 seconds.
		Assert.True (Live<DisplayPointer> ().pointingArrows.activeSelf);
		Host.Wait (5.5f);
		Assert.False (Live<DisplayPointer> ().pointingArrows.activeSelf);
	}

	[Fact]
	public void TheOffersScreenNeedsTheInternetAndClosesItself ()
	{
		Play ("FREE", "LevelSelect OpenFreeDrive 1");
		Press ("load Offers add");
		Press ("EarnFreeStars ShowAd");
		Press ("EarnFreeStars ShowOffers");
		// Offline, both buttons raise alerts.
		Assert.Equal (2, EtceteraAndroid.Alerts.Count);
		Press ("online");
		Press ("EarnFreeStars ShowAd");
		// Online, watching an ad increments numOfAdsWatched.
		Assert.Equal (1, PlayerPrefs.GetInt ("numOfAdsWatched"));
		Press ("EarnFreeStars ShowThankYou 5");
		Assert.Equal ("You have earned 5 stars!", Live<EarnFreeStars> ().starsText.text);
		Press ("key Escape");
		Press ("Pause Resume");
		// Escape pauses the game, and Resume leaves the offers screen closed.
		Assert.False (Loaded ("Offers"));
	}
}
