/*
 * Drives the front-end menu of a driving game by switching panels on and off and recording where
 * the player is in the shared GameConstants state (currentScene, currentMode, themeNumber,
 * fromScreen). Start rebuilds the right panel from that state when the scene reloads, so a player
 * coming back from a level lands on the same chapter or mode page. Chapter buttons either open a
 * level panel directly or, for downloadable packs, set assetType and show a confirmation popup.
 * StartDownload then begins the load, Update shows progress each frame, and CheckProgress cancels
 * a stalled download. First-run flow goes through ShowPermissionPopup and TapToContinue, which
 * picks an instructor popup or the mode screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	public GameObject mainMenu;
	public GameObject levelSelect;
	public Canvas carSelect;
	public GameObject modeselctionscreen;
	public GameObject titleBar;
	/// <summary>
	/// Static handle set in Awake; the last MainMenu to wake replaces any earlier one, and
	/// NextOnCarSelect reaches panels through it.
	/// </summary>
	public static MainMenu menu;

	//programmer code -------
	public GameObject howdyPopUp;
	public Transform cam;
	public GameObject drivingTest;
	public GameObject basementParking;
	public GameObject carTest;
	public GameObject cityTest;
	public GameObject snowLevel;
	public GameObject rainLevel;
	public GameObject roadSignsLevel;
	public GameObject newCity1;
	public GameObject newCity2;
	public GameObject newCity3;
	/// <summary>
	/// Read nowhere in this class.
	/// </summary>
	public bool clearPlayerPrefs;
	/// <summary>
	/// When false, Start unlocks every chapter and writes 4 into Level1 to Level299 on every
	/// launch.
	/// </summary>
	public bool lockedBuild;
	/// <summary>
	/// When set, Awake marks the combo purchase as owned before any Start runs.
	/// </summary>
	public bool isInvinsible;
	public GameObject carselectcanvas;
	public LevelPackManager levelPackManager;

	//download popups-----
	public GameObject downloadingPanelPopup;
	public Slider downloadProgressBar;
	public Text downloadPercentText;
	public Text downloadText;
	/// <summary>
	/// Animated part of the progress bar, in percent; it climbs to about 70 and is reset to 0 only
	/// by CancelDownloadConfirm.
	/// </summary>
	float percentAnim;
	public GameObject downloadConfirmationPopUp;
	public GameObject downloadCancelConfirmationPopUp;
	public GameObject downloadCompletePopup;
	public GameObject ExitPopUp;
	/// <summary>
	/// While true, the Escape handling in Update ignores the mode screen and download popups.
	/// </summary>
	public static bool FreeModeDownload;

	/// <summary>
	/// When set, the city, snow and rain buttons open their panels without checking pack status or
	/// unlock flags.
	/// </summary>
	public bool overrideAssetBundles;
	public Button selectInstructorContinueButton;
	public Image instructorImage;
	public Image permissionPopInstructorImage;
	public Text instructorText;
	public GameObject selectInstructorPopUp;
	public bool unlockable;
	/// <summary>
	/// Cleared in Update whenever no finger touches the screen.
	/// </summary>
	bool changedSettings;
	LevelSelection levelSelectObj;
	/// <summary>
	/// Hidden in the Inspector and not read in this class.
	/// </summary>
	[HideInInspector]public bool downloadingContentFromLevelSelect;
	public bool overrideAds;
	/// <summary>
	/// Makes TapToContinue load the Garage scene additively only once for each instance; Start
	/// clears it.
	/// </summary>
	bool tapped;
	/// <summary>
	/// Chapter label set by the open* methods and added to the parameter dictionaries in
	/// StartDownload and CancelDownloadConfirm.
	/// </summary>
	public static string chapterName;

	public GameObject permissionPopup;
	/// <summary>
	/// Static, so it lasts across scene reloads for the whole process and keeps the rationale popup
	/// from showing twice in one run.
	/// </summary>
	public static bool HasAskedForPermission;

	public void Awake () {
		menu = this;
		if(isInvinsible)
		{
			GameConstants.ComboPurchased = true;
		}
	}

	public void ClearCash()
	{
		// Passes straight through to the pack manager singleton.
		LevelPackManager.Instance.ClearCache ();
	}

	//new function to check if a scene is loaded
	public bool GetLoadedSceneByName (string name) {
		
		// Walks every scene loaded at this moment, additive ones included, and stops at the first
		// name match; "Pause" is checked this way in Start.
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			
			if (SceneManager.GetSceneAt (i).name == name)
				return true;
		}
		return false;
	}

	void Start () {
		//check if pause menu is already loaded, if it is then first unload it before carrying on
		if(GetLoadedSceneByName("Pause"))
		{
			// The pause scene is loaded additively over a level. Unloading it and restoring
			// timeScale to 1 stops the menu from opening frozen after a quit from pause.
			SceneManager.UnloadScene ("Pause");
			Time.timeScale = 1;
		}
		// Kept off until something else turns it on, so the instructor popup cannot go on with
		// nothing selected.
		selectInstructorContinueButton.interactable = false;
		tapped = false;
		// A Level value of 2 or more means the level earned at least one star. Beating level 10
		// opens level 11 once, and the Level11 == 0 test stops this from firing again.
		if (PlayerPrefs.GetInt ("Level10") >= 2 && PlayerPrefs.GetInt ("Level11") == 0) {
			PlayerPrefs.SetInt ("status", 1);
			PlayerPrefs.SetInt ("Level11", 1);
		}
		// Adds up stars from the first 40 levels: a stored 2 gives 1 star, 3 gives 2 and 4 gives
		// 3. For example Level1 = 4 and Level2 = 2 give a total of 4. Values 0 and 1 add nothing.
		GameConstants.totalStars = 0;
		for (int i=1; i<=40; i++) {
			if (PlayerPrefs.GetInt ("Level" + i.ToString ()) == 2) {
				GameConstants.totalStars += 1;
			} else if (PlayerPrefs.GetInt ("Level" + i.ToString ()) == 3) {
				GameConstants.totalStars += 2;
			}
			if (PlayerPrefs.GetInt ("Level" + i.ToString ()) == 4) {
				GameConstants.totalStars += 3;
			}
		}

		if(!lockedBuild)
		{
            // The unlockbase key is checked so Level21 is opened only the first time, while the
            // other unlock flags below are written on every start.
            if (!PlayerPrefs.HasKey("unlockbase"))
            {
                PlayerPrefs.SetInt("unlockbase", 1);
                PlayerPrefs.SetInt("Level21", 1);
            }

            PlayerPrefs.SetInt("unlockroadsigns", 1);
			PlayerPrefs.SetInt("unlockCarTest", 1);
			PlayerPrefs.SetInt("unlockCity", 1);
			PlayerPrefs.SetInt("unlockSnow", 1);
			PlayerPrefs.SetInt("unlockRain", 1);
			PlayerPrefs.SetInt("unlockCity1", 1);
			PlayerPrefs.SetInt("unlockCity2", 1);
			PlayerPrefs.SetInt("unlockCity3", 1);
			PlayerPrefs.SetInt("Level41",1);

			// Writes 4, the three-star value, for levels 1 to 299. This makes totalStars as
			// computed above stay behind until the next Start.
			for (int i=1; i<300; i++) {
				PlayerPrefs.SetInt("Level"+i,4);
			}
		}
		// Init runs a second later and shows the main menu panel only if the scene is still
		// MAIN_MENU by then.
		Invoke ("Init", 1);
		//programmer code
		if (GameConstants.constants.currentScene == GameConstants.Scenes.LEVEL_SELECT) {
			titleBar.SetActive(true);
			GetComponent<AudioSource>().enabled=true;
			print(GameConstants.fromScreen);
			// A return through the level-end home button goes back to mode selection with every
			// chapter panel hidden. A stored modePage of 1 moves the mode screen to its second
			// page, where the city, weather and new-city chapters sit.
			if(GameConstants.homeFromLevelEnd)
			{
				print("coming here" + GameConstants.homeFromLevelEnd);
				BackFromLevelselection();
				if(drivingTest.activeSelf)
				{
					drivingTest.SetActive(false);
				}
				if(basementParking.activeSelf)
				{
					basementParking.SetActive(false);
				}
				if(carTest.activeSelf)
				{
					carTest.SetActive(false);
				}
				if(snowLevel.activeSelf)
				{
					snowLevel.SetActive(false);
				}
				if(rainLevel.activeSelf)
				{
					rainLevel.SetActive(false);
				}
				if(roadSignsLevel.activeSelf)
				{
					roadSignsLevel.SetActive(false);
				}
				if(PlayerPrefs.GetInt("modePage")== 1)
				{
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
				}

				GameConstants.homeFromLevelEnd = false;
			}
			else
			{
				// The free-drive case first rebuilds the mode screen and then goes on into the
				// mode checks below.
				if(GameConstants.fromScreen=="free")
				{
					print("from free");
					BackFromLevelselection();
				}
				// Modes on the second page of the mode screen (City_test, Rain, Snow and the new
				// cities) also call NextPage, so going back from the panel lands on the page that
				// holds the chapter.
				if(GameConstants.constants.currentMode == GameConstants.Modes.Road_Signs)
				{
					roadSignsLevel.SetActive(true);
				}
				else if(GameConstants.constants.currentMode == GameConstants.Modes.City_test)
				{
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
					cityTest.SetActive(true);
				}
                else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage)
                {
                    basementParking.SetActive(true);
                }
                else if (GameConstants.constants.currentMode == GameConstants.Modes.Licence_test)
                {
                    levelSelect.SetActive(true);
                }
                else if(GameConstants.constants.currentMode == GameConstants.Modes.Car_test)
				{
					carTest.SetActive(true);
				}
				else if(GameConstants.constants.currentMode == GameConstants.Modes.Rain)
				{
					rainLevel.SetActive(true);
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
					print ("from rain scene to here");
                    modeselctionscreen.GetComponent<ModeselectionScript>().leftButton.gameObject.SetActive(true);
                }
				else if(GameConstants.constants.currentMode == GameConstants.Modes.Snow)
				{
					snowLevel.SetActive(true);
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
				}
				else if(GameConstants.constants.currentMode == GameConstants.Modes.New_City1)
				{
					newCity1.SetActive(true);
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
					modeselctionscreen.GetComponent<ModeselectionScript>().leftButton.gameObject.SetActive(true);
				}
				else if(GameConstants.constants.currentMode == GameConstants.Modes.New_City2)
				{
					newCity2.SetActive(true);
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
					modeselctionscreen.GetComponent<ModeselectionScript>().leftButton.gameObject.SetActive(true);
				}
				else if(GameConstants.constants.currentMode == GameConstants.Modes.New_City3)
				{
					newCity3.SetActive(true);
					modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
					modeselctionscreen.GetComponent<ModeselectionScript>().leftButton.gameObject.SetActive(true);
				}
				else
				{
					// Used only when currentMode matches none of the modes above. In that case
					// fromScreen picks the panel, and basement parking is the default.
					if(GameConstants.fromScreen=="city")
					{
						carTest.SetActive(true);
					}
					else if(GameConstants.fromScreen=="parking")
					{
						levelSelect.SetActive(true);
					}
					else if(GameConstants.fromScreen=="free")
					{
						basementParking.SetActive(false);
						rainLevel.SetActive(false);
						modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
						modeselctionscreen.GetComponent<ModeselectionScript>().showLevelSelectPanel();
					}
					else
					{
						basementParking.SetActive(true);
					}

					// A return aimed at mode selection cancels whatever panel the fromScreen chain
					// above just turned on.
					if(GameConstants.fromScreen=="modeSelection")
					{
						levelSelect.SetActive(false);
						basementParking.SetActive(false);
						carTest.SetActive(false);
						cityTest.SetActive(false);
						snowLevel.SetActive(false);
						rainLevel.SetActive(false);
						roadSignsLevel.SetActive(false);
						newCity1.SetActive(false);
						newCity2.SetActive(false);
						newCity3.SetActive(false);
						modeselctionscreen.SetActive(true);
					}
				}
			}
			// Reset after the rebuild so a later reload does not repeat the free-drive or
			// mode-selection handling.
			GameConstants.fromScreen = "levels";
		}
		else if(GameConstants.constants.currentScene == GameConstants.Scenes.CAR_SELECT)
		{
			titleBar.SetActive(true);
			carselectcanvas.SetActive(true);
			GetComponent<AudioSource>().enabled=true;
			carSelect.enabled=true;
			mainMenu.SetActive(false);
		}
        else if (GameConstants.constants.currentScene == GameConstants.Scenes.MODE_SELECT)
        {
            titleBar.SetActive(true);
            GetComponent<AudioSource>().enabled = true;
            print("current mode " + GameConstants.curentmode);
            BackFromLevelselection(); 
        }
        // Finishing the last level of a chapter opens the first level of a later chapter. For
        // example Level20 above 1 sets Level141 to 1, and only if it was still below 1.
        if (PlayerPrefs.GetInt ("Level20") > 1 && PlayerPrefs.GetInt ("Level141") < 1) {
			PlayerPrefs.SetInt("Level141",1);
		}
		if (PlayerPrefs.GetInt ("Level40") > 1 && PlayerPrefs.GetInt ("Level161") < 1) {
			PlayerPrefs.SetInt("Level161",1);
		}
		if (PlayerPrefs.GetInt ("Level60") > 1 && PlayerPrefs.GetInt ("Level181") < 1) {
			PlayerPrefs.SetInt("Level181",1);
		}
	}

	void Here(){
		BackFromLevelselection ();
		// Stops any pending Invoke of a method named "Home" after the return to mode selection.
		CancelInvoke ("Home");
	}
	void Init(){
		GetComponent<AudioSource>().enabled=true;

		// Clears any further queued Init calls so the panel setup happens once.
		CancelInvoke("Init");
		if (GameConstants.constants.currentScene == GameConstants.Scenes.MAIN_MENU) {
			mainMenu.SetActive(true);
		}
		
		// Applies the stored master volume, or full volume 1 if none is saved.
		AudioListener.volume = PlayerPrefs.GetFloat ("Volume", 1);
	}

	public void Update(){
		// Written every frame, so it stays 0 while this menu is running.
		GameConstants.restartCount = 0;

		if (Input.touchCount <= 0) {
			changedSettings = false;
		}

		// Polls the active pack each frame while it is downloading. ASSET_TYPE_NONE means no
		// chapter button has picked a pack yet.
		if(assetType != DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE && LevelPackManager.Instance.GetPackStatus((int)assetType) == LevelPackManager.Instance.IS_DOWNLOADING)
		{
			ShowDownloadingProgress (LevelPackManager.Instance.DloadProgress ((int)assetType));
		}

		// Escape works step by step: it closes the topmost download popup, or goes from the mode
		// screen back to the main menu when no popup is open. Nothing happens while an
		// EarnFreeStars object exists or while a free-mode download is running.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (modeselctionscreen.activeInHierarchy && !mainMenu.activeInHierarchy && !downloadConfirmationPopUp.activeInHierarchy 
				&& !downloadingPanelPopup.activeInHierarchy && !downloadCancelConfirmationPopUp.activeInHierarchy && !FreeModeDownload)
			{
                if (FindObjectOfType<EarnFreeStars>() != null) return;
				mainMenu.SetActive (true);
				modeselctionscreen.SetActive(false);
				howdyPopUp.SetActive (false);
			}
			else if(modeselctionscreen.activeInHierarchy && downloadConfirmationPopUp.activeInHierarchy && !FreeModeDownload)
			{
				CloseDownloadConfirmationPopUp ();
			}
			else if(modeselctionscreen.activeInHierarchy && downloadingPanelPopup.activeInHierarchy 
				&& !downloadCancelConfirmationPopUp.activeInHierarchy && !FreeModeDownload)
			{
				CancelDownloadPopup ();
			}
			else if(modeselctionscreen.activeInHierarchy && downloadingPanelPopup.activeInHierarchy 
				&& downloadCancelConfirmationPopUp.activeInHierarchy && !FreeModeDownload)
			{
				print ("cancelling");
				CancelDownloadConfirm ();
			}
		}

		// A separate check from the block above, so the same Escape press can also leave car
		// select through NextOnCarSelect.
		if(Input.GetKeyDown(KeyCode.Escape) && carselectcanvas.activeInHierarchy)
		{
			NextOnCarSelect();
		}
	}

	//actual game code ---------
	public void TapToContinue()
	{
		Time.timeScale = 1;
		// The "First Time 1" flag splits the first tap from later ones. The first tap shows the
		// instructor picker (instructor -1 means none chosen) or the greeting popup. Later taps go
		// straight to mode selection.
		if (PlayerPrefs.GetInt ("First Time 1") != 1) {
			if(GameConstants.instructor == -1)
			{
				selectInstructorPopUp.SetActive(true);
			}
			else
			{
				howdyPopUp.SetActive (true);
			}
			print("instructor " + GameConstants.instructor);
			PlayerPrefs.SetInt("First Time 1", 1);
			// The greeting image comes from a Resources texture named by instructor index, for
			// example "char2_happy" for instructor 2.
			if(GameConstants.instructor>-1)
			{
				instructorImage.sprite = GetSpriteFromResources("char" + GameConstants.instructor + "_happy");
				permissionPopInstructorImage.sprite =  GetSpriteFromResources("char" + GameConstants.instructor + "_happy");
			}
		} else {
			GotoLevelSelect();
		}
		if(!tapped)
		{
			// The Garage scene is added on top of the menu, not loaded in place of it, so the menu
			// objects stay live.
			Application.LoadLevelAdditive("Garage");
			tapped = true;
		}
		ExitPopUp.SetActive(false);
	}

	public void ContinueOnInstructorSelect()
	{
		howdyPopUp.SetActive (true);

		permissionPopInstructorImage.sprite = GetSpriteFromResources("char" + GameConstants.instructor + "_happy");
		// GotoLevelSelect cancels this Invoke itself if it is called sooner.
		Invoke("GotoLevelSelect",1000);
	}

	public void GotoLevelSelect(){
		// Does nothing in the first 3 seconds after the scene loads, so an early call leaves the
		// current screen as it is.
		if (Time.timeSinceLevelLoad >3f) {
			titleBar.SetActive(true);
			CancelInvoke ("GotoLevelSelect");
			carSelect.enabled = false;
			mainMenu.SetActive(false);
			modeselctionscreen.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
		}
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	public void Garage(string from){
		// A pending new-car blip makes car select open on the most recently unlocked car, and the
		// blip flag is consumed so it shows only once.
		if (GameConstants.ShowNewxCarBlip) {

			GameConstants.comingFromCarUnlockPopUp = true;
			GameConstants.ShowNewxCarBlip = false;
			GameConstants.carCounterOverride = CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2();
		}
		modeselctionscreen.GetComponent<ModeselectionScript>().HideGarageBlip();

		// The whole switch is skipped while LevelSelectionAnim.canSwitch is false, so a tap during
		// a level-panel animation does nothing.
		if (LevelSelectionAnim.canSwitch) {
			titleBar.SetActive(true);
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Property", "level select screen");
			carSelect.enabled = true;
			mainMenu.SetActive (false);
			if (GameConstants.constants.currentScene == GameConstants.Scenes.LEVEL_SELECT) {
				GameConstants.fromScreen = "levels";
			} else if (GameConstants.constants.currentScene == GameConstants.Scenes.MODE_SELECT) {
				GameConstants.fromScreen = "modes";
			}
			levelSelect.SetActive (false);
			modeselctionscreen.SetActive (false);
			basementParking.SetActive (false);
			carTest.SetActive (false);
			cityTest.SetActive (false);
			rainLevel.SetActive (false);
			snowLevel.SetActive (false);
			roadSignsLevel.SetActive (false);
			newCity1.SetActive (false);
			newCity2.SetActive (false);
			newCity3.SetActive (false);
			carselectcanvas.SetActive (true);
			// The caller's tag replaces the value set just above. NextOnCarSelect uses it to pick
			// the panel to return to.
			GameConstants.fromScreen = from;
			GameConstants.constants.currentScene = GameConstants.Scenes.CAR_SELECT;
		}
	}

	public void NextOnCarSelect(){
		Debug.Log ("modes selection");
		print ("here " + GameConstants.fromScreen);
		// Each tag sends the player back to the panel that opened car select. "free" goes back to
		// the free-drive panel on the mode screen and sets themeNumber to 100. A tag with no case
		// leaves car select showing.
		switch (GameConstants.fromScreen) {
		case "modes":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			modeselctionscreen.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
			break;
		case "basement":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			basementParking.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "city":
			carSelect.enabled = false;
			mainMenu.SetActive(false);
			carTest.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "parking":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			levelSelect.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
            break;
		case "roadsigns":
			carSelect.enabled=false;
			mainMenu.SetActive(false);
			roadSignsLevel.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "free":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			levelSelect.SetActive(false);
			menu.modeselctionscreen.GetComponent<ModeselectionScript>().NextPage();
			menu.modeselctionscreen.GetComponent<ModeselectionScript>().showLevelSelectPanel();
			menu.modeselctionscreen.gameObject.SetActive(true);
			menu.rainLevel.SetActive (false);
			GameConstants.themeNumber = 100;
			break;
		// Uses themeNumber as set by the open* methods: 0 driving test, 1 parking, 2 car test, 3
		// city, 4 rain, 5 snow, 6 road signs, 7 to 9 new cities; 10 also opens car test. Unlike
		// the other cases, this one leaves carSelect and mainMenu as they are.
		case "levels":
			if (GameConstants.themeNumber == 0) {
				menu.levelSelect.SetActive (true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 1){
				menu.basementParking.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 2){
				menu.carTest.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 3){
				menu.cityTest.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 4){
				menu.rainLevel.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 5){
				menu.snowLevel.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 6){
				menu.roadSignsLevel.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 7){
				menu.newCity1.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 8){
				menu.newCity2.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 9){
				menu.newCity3.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}else if(GameConstants.themeNumber == 10){
				menu.carTest.SetActive(true);
				GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			}
			break;
		case "cartest":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			carTest.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "citytest":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			cityTest.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "cityrain":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			rainLevel.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "citysnow":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			snowLevel.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "newcity1":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			newCity1.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "newcity2":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			newCity2.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		case "newcity3":
			carSelect.enabled = false;
			mainMenu.SetActive (false);
			newCity3.SetActive(true);
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			break;
		}
    }

    public void BackOnLevelSelect(){
		carSelect.enabled = false;
		mainMenu.SetActive(true);
		levelSelect.SetActive(false);
		GameConstants.constants.currentScene = GameConstants.Scenes.MAIN_MENU;
	}
	public void MoreGames(){
		// Shows a native alert when offline; otherwise opens the store page in the browser.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET." +
				" TRY AGAIN LATER.", "OK");
		} else {
			Application.OpenURL ("http://www.studio.example/?utm_source=game&utm_medium=high_school_driving_test_android&utm_campaign=android_more_games");
		}
	}

	public void ResetData(){
		// Reloads the current scene, which runs Start again with the current static state.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OpenDrivingTest()
	{
        // modePage 0 records that this chapter sits on the first page of the mode screen, for the
        // level-end return in Start.
        PlayerPrefs.SetInt("modePage", 0);
        drivingTest.SetActive(true);
		GameConstants.themeNumber = 0;
		modeselctionscreen.SetActive(false);
		GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
		GameConstants.constants.currentMode = GameConstants.Modes.Licence_test;
	}

	public void OpenFreeDrive()
	{
		// Free drive opens only when its unlock flag is 1; otherwise the tap is ignored.
		if(PlayerPrefs.GetInt("unlockFree") == 1)
		{
			PlayerPrefs.SetInt("modePage", 0);
			modeselctionscreen.GetComponent<ModeselectionScript>().showLevelSelectPanel();
		}
	}

	public void OpenBasementParking()
	{
		if(PlayerPrefs.GetInt("unlockbase")==1)
		{
			PlayerPrefs.SetInt("modePage", 0);
			basementParking.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 1;
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
            GameConstants.constants.currentMode = GameConstants.Modes.Parking_garage;
        }
	}

	public void OpencarTest()
	{
		if(PlayerPrefs.GetInt("unlockCarTest")==1)
		{
			PlayerPrefs.SetInt("modePage", 0);
			carTest.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 2;
            GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
            GameConstants.constants.currentMode = GameConstants.Modes.Car_test;
        }
	}

	public void BackFromLevelselection()
	{
		// Hides every chapter panel and the main menu and shows mode selection. Start and Here
		// both use it as the common way back.
		modeselctionscreen.SetActive(true);
		basementParking.SetActive(false);
		carTest.SetActive(false);
		drivingTest.SetActive (false);
		cityTest.SetActive(false);
		rainLevel.SetActive(false);
		snowLevel.SetActive(false);
		roadSignsLevel.SetActive(false);
		newCity1.SetActive(false);
		newCity2.SetActive(false);
		newCity3.SetActive(false);
		mainMenu.SetActive(false);
		GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
	}

	public void opencity1()
	{
		// The override path skips the pack and unlock checks. It also opens Level201, the first
		// level of this chapter, if it was still locked.
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			newCity1.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 7;
			if(PlayerPrefs.GetInt("Level201") < 1)
			{
				PlayerPrefs.SetInt("Level201",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.New_City1;
		}
		else
		{
			chapterName = "new semester";
			// Pack 0 holds all four city chapters. When it is on disk or in memory, the unlock
			// flag decides whether the panel opens; a locked chapter does nothing.
			if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockCity1")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					newCity1.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 7;
					if(PlayerPrefs.GetInt("Level201") < 1)
					{
						PlayerPrefs.SetInt("Level201",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.New_City1;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
				downloadText.text = "Explore and drive around 2 connecting cities!";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like opencity1 for the second new city: theme 8, first level 221, unlock flag
	/// unlockCity2, same pack 0.
	/// </summary>
	public void opencity2()
	{
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			newCity2.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 8;
			if(PlayerPrefs.GetInt("Level221") < 1)
			{
				PlayerPrefs.SetInt("Level221",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.New_City2;
		}
		else
		{
			chapterName = "weekend drive";
			if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockCity2")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					newCity2.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 8;
					if(PlayerPrefs.GetInt("Level221") < 1)
					{
						PlayerPrefs.SetInt("Level221",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.New_City2;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
				downloadText.text = "Explore and drive around 2 connecting cities!";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like opencity1 for the third new city: theme 9, first level 241, unlock flag
	/// unlockCity3, pack 0.
	/// </summary>
	public void opencity3()
	{
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			newCity3.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 9;
			if(PlayerPrefs.GetInt("Level241") < 1)
			{
				PlayerPrefs.SetInt("Level241",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.New_City3;
		}
		else
		{
			chapterName = "mean girl";
			if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockCity3")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					newCity3.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 9;
					if(PlayerPrefs.GetInt("Level241") < 1)
					{
						PlayerPrefs.SetInt("Level241",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.New_City3;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
				downloadText.text = "Explore and drive around 2 connecting cities!";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Opens the city test chapter (theme 3, first level 61) through the same pack 0 check as the
	/// new cities.
	/// </summary>
	public void opencity()
	{
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			cityTest.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 3;
			if(PlayerPrefs.GetInt("Level61") < 1)
			{
				PlayerPrefs.SetInt("Level61",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.City_test;
		}
		else
		{
			chapterName = "city driving";
			if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockCity")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					cityTest.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 3;
					if(PlayerPrefs.GetInt("Level61") < 1)
					{
						PlayerPrefs.SetInt("Level61",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.City_test;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
				downloadText.text = "Explore and drive around 2 connecting cities!";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Snow and rain share pack 1. The enum cast gives the same index, because PACK_2 is the second
	/// member and converts to 1.
	/// </summary>
	public void openSnow()
	{
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			snowLevel.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 5;
			if(PlayerPrefs.GetInt("Level101") < 1)
			{
				PlayerPrefs.SetInt("Level101",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.Snow;
		}
		else
		{
			chapterName = "snow";
			if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockSnow")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					snowLevel.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 5;
					if(PlayerPrefs.GetInt("Level101") < 1)
					{
						PlayerPrefs.SetInt("Level101",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.Snow;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
				downloadText.text = "Drive in different weather conditions!\nTryout Snow and Rain chapters.";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like openSnow for rain: theme 4, first level 81, unlock flag unlockRain.
	/// </summary>
	public void openRain()
	{
		if(overrideAssetBundles)
		{
			PlayerPrefs.SetInt("modePage", 1);
			rainLevel.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 4;
			if(PlayerPrefs.GetInt("Level81") < 1)
			{
				PlayerPrefs.SetInt("Level81",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.Rain;
		}
		else
		{
			chapterName = "rain";
			if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				if(PlayerPrefs.GetInt("unlockRain")==1)
				{
					assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
					LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
					PlayerPrefs.SetInt("modePage", 1);
					rainLevel.SetActive(true);
					modeselctionscreen.SetActive(false);
					GameConstants.themeNumber = 4;
					if(PlayerPrefs.GetInt("Level81") < 1)
					{
						PlayerPrefs.SetInt("Level81",1);
					}
					GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
					GameConstants.constants.currentMode = GameConstants.Modes.Rain;
				}
			}
			else if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.NOT_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADING)
			{
				assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
				downloadText.text = "Drive in different weather conditions!\nTryout Snow and Rain chapters.";
				downloadConfirmationPopUp.gameObject.SetActive(true);
			}
		}
	}

	public void openRoadSigns()
	{

		// Road signs ships without a pack, so only its unlock flag is checked.
		if(PlayerPrefs.GetInt("unlockroadsigns")==1)
		{
			PlayerPrefs.SetInt("modePage", 0);
			roadSignsLevel.SetActive(true);
			modeselctionscreen.SetActive(false);
			GameConstants.themeNumber = 6;
			if(PlayerPrefs.GetInt("Level121") < 1)
			{
				PlayerPrefs.SetInt("Level121",1);
			}
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
			GameConstants.constants.currentMode = GameConstants.Modes.Road_Signs;
		}
	}

	public void GameCenter()
	{
		GameConstants.constants.OnGameCenter ();
	}

	public void StartDownload()
	{
		// Reachability only shows whether a network path exists, not that the download will
		// succeed. CheckProgress covers the case of a stall.
		if(Application.internetReachability != NetworkReachability.NotReachable) 
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Property", chapterName);
			downloadingPanelPopup.gameObject.SetActive(true);
			downloadConfirmationPopUp.gameObject.SetActive(false);
			CancelInvoke ("CheckProgress");
			// Checks for a stall every 10 seconds, starting 10 seconds in. The earlier
			// CancelInvoke keeps repeated taps from stacking timers.
			InvokeRepeating("CheckProgress", 10.0f, 10.0f);
			// The same call that loads a pack already on disk starts the download when it is
			// missing.
			LevelPackManager.Instance.LoadBundleFromCacheInv ((int)assetType);
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
		}
	}

	public void AssetBundleDownloadSucceed()
	{
		// Stops the stall check before closing the panels, so a late tick cannot cancel a pack
		// that has finished.
		CancelInvoke ("CheckProgress");
		downloadCancelConfirmationPopUp.gameObject.SetActive(false);
		downloadingPanelPopup.SetActive(false);
		downloadCompletePopup.gameObject.SetActive(true);
		DownloadComplete();
	}

	void DownloadComplete()
	{
	}

	enum DOWNLOAD_ASSET_TYPE
	{
		PACK_1,
		PACK_2,
		PACK_3,
		ASSET_TYPE_NONE
	}
	/// <summary>
	/// Shared by the open* buttons, StartDownload, Update, CheckProgress and CancelDownloadConfirm,
	/// and it always names the pack most recently chosen. It is never set back to ASSET_TYPE_NONE,
	/// so polling in Update goes on for that pack.
	/// </summary>
	private DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

	public void CancelDownloadPopup()
	{
		// Only shows the cancel question; the download goes on until CancelDownloadConfirm is
		// called.
		downloadCancelConfirmationPopUp.gameObject.SetActive(true);
	}
	public void CancelDownloadConfirm()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Property", chapterName);
		downloadCancelConfirmationPopUp.gameObject.SetActive(false);
		// Resetting the animation here makes the next download's bar start from 0 again.
		percentAnim = 0;
		CancelInvoke ("CheckProgress");
		downloadingPanelPopup.gameObject.SetActive(false);
		LevelPackManager.Instance.CancelDownload ((int)assetType);
	}

	void ShowDownloadingProgress(float percent)
	{
		// -1 from the pack manager is treated as a failed download and cancels it.
		if(percent == -1)
		{
			CancelDownloadConfirm ();
			return;
		}
		// The bar climbs 0.4 each frame up to about 70, whatever the real progress is. After that
		// it shows the animation plus 30 times the reported progress. For example a reported 0.5
		// after the climb gives about 70.4 + 15 = 85.40%.
		if (percentAnim <= 70) {
			percentAnim+=0.4f;
			downloadProgressBar.value = percentAnim;
			downloadPercentText.text = percentAnim.ToString("F2") + "%";
		} else {
			downloadProgressBar.value = (percentAnim + (percent * 30));
			downloadPercentText.text = ((percentAnim + (percent * 30)).ToString("F2"))+"%";
		}
	}

	void CheckProgress()
	{
		// If progress has not changed since the last 10-second check, the download counts as
		// stalled and is cancelled with a network alert. The last value is kept in a static field
		// on LevelPackManager.
		if (LevelPackManager.previousProgress == LevelPackManager.Instance.DloadProgress((int)assetType)) {
			CancelInvoke ("CheckProgress");
			Debug.Log("download error");
			CancelDownloadConfirm();
			Prime31.EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
		} else {
			LevelPackManager.previousProgress = LevelPackManager.Instance.DloadProgress ((int)assetType);
		}
	}

	public void CloseDownloadConfirmationPopUp()
	{
		downloadConfirmationPopUp.gameObject.SetActive(false);
	}

	public void CloseDownloadCancelConfirmationPopUp()
	{
		downloadCancelConfirmationPopUp.gameObject.SetActive(false);
	}

	public void CloseDownloadCompletePopup()
	{
		downloadCompletePopup.gameObject.SetActive(false);
	}
	//programmer code goes here ----------
	public void ShowPermissionPopup()
	{
		Time.timeScale = 1;
		string deviceLocationPermission = "android.permission.ACCESS_COARSE_LOCATION";
		string network = "android.permission.WRITE_EXTERNAL_STORAGE";
		// A prompt is needed only if either of the two permissions is missing. With both granted
		// it goes straight on through TapToContinue.
		if (!Prime31.EtceteraAndroid.checkSelfPermission (deviceLocationPermission) || !Prime31.EtceteraAndroid.checkSelfPermission (network)) {
			// First run: both pref keys are written together, so a later launch takes the else
			// path even if only one key was missing.
			if (!PlayerPrefs.HasKey ("LocationPermissionAsked") || !PlayerPrefs.HasKey ("StoragePermissionAsked")) {
				PlayerPrefs.SetInt ("LocationPermissionAsked", 1);
				PlayerPrefs.SetInt ("StoragePermissionAsked", 1);
				HasAskedForPermission = true;				
				permissionPopup.SetActive (true);
				if (GameConstants.instructor == -1) {
					selectInstructorPopUp.SetActive (true);
				}
			} else
			{
				if (!Prime31.EtceteraAndroid.checkSelfPermission (deviceLocationPermission) || !Prime31.EtceteraAndroid.checkSelfPermission (network)) {
					// On later launches the custom popup shows again only if the OS would still
					// show a rationale for either permission, and only once per process through
					// HasAskedForPermission.
					if (Prime31.EtceteraAndroid.shouldShowRequestPermissionRationale (deviceLocationPermission) || Prime31.EtceteraAndroid.shouldShowRequestPermissionRationale (network)) {
						if (!HasAskedForPermission) {
							HasAskedForPermission = true;					
							permissionPopup.SetActive (true);
							if (GameConstants.instructor == -1) {
								selectInstructorPopUp.SetActive (true);
							}
						} else {
							TapToContinue ();
						}
					} else {
						TapToContinue ();
					}
				} else {
					TapToContinue ();
				}
			}
		} else {
			TapToContinue ();
		}
	}

	//this is the popup grant permission button
	public void RequestPermission()
	{
		permissionPopup.SetActive (false);
		TapToContinue ();
		// The OS dialog is asked for half a second later, after TapToContinue has started the menu
		// change.
		Invoke("ShowNativePermissionPopup",0.5f);
	}

	public void ShowNativePermissionPopup(){
		string[] permissions = {"android.permission.ACCESS_COARSE_LOCATION","android.permission.WRITE_EXTERNAL_STORAGE"};
		// The numeric request code is passed through to the native permission request as it is.
		Prime31.EtceteraAndroid.requestPermissions (permissions, 575757); 
	}


	public Sprite GetSpriteFromResources(string name)
	{
		// Returns null when no asset exists at that Resources path or it is not a Texture2D. The
		// sprite covers the whole texture with a centred pivot at 100 pixels per unit.
		Texture2D image = Resources.Load(name) as Texture2D;
		if (image != null) {
			print ("temp tex " + image.name);
			Sprite sprite = Sprite.Create (image, new Rect (0.0f, 0.0f, image.width, image.height), new Vector2 (0.5f, 0.5f), 100.0f);
			return sprite;
		}
		return null;
	}

	public void UpdateAllStars()
	{
		// Each panel must carry a LevelSelection component, and the mode screen a
		// ModeselectionScript, for this refresh to run through.
		drivingTest.GetComponent<LevelSelection>().UpdateStars();
		basementParking.GetComponent<LevelSelection>().UpdateStars();
		carTest.GetComponent<LevelSelection>().UpdateStars();
		cityTest.GetComponent<LevelSelection>().UpdateStars();
		snowLevel.GetComponent<LevelSelection>().UpdateStars();
		rainLevel.GetComponent<LevelSelection>().UpdateStars();
		roadSignsLevel.GetComponent<LevelSelection>().UpdateStars();
		newCity1.GetComponent<LevelSelection>().UpdateStars();
		newCity2.GetComponent<LevelSelection>().UpdateStars();
		newCity3.GetComponent<LevelSelection>().UpdateStars();
		modeselctionscreen.GetComponent<ModeselectionScript>().UpdateStars();
	}

	public void UpdateInstructorText()
	{
		string before = "HEY, I'M ";
		string during = string.Empty;
		string after = ", YOUR DRIVING TEST INSTRUCTOR.\nJUST RELAX! I'M HERE TO TAKE YOU THROUGH THIS. LET'S BEGIN!";
		// Instructor indices 0 to 3 each have a name. Any other value, -1 included, leaves the
		// name empty, giving "HEY, I'M , YOUR DRIVING TEST INSTRUCTOR."
		if(GameConstants.instructor == 0)
		{
			during = "AMELIA";
		}
		else if(GameConstants.instructor == 1)
		{
			during = "EMMA";
		}
		else if(GameConstants.instructor == 2)
		{
			during = "JASON";
		}
		else if(GameConstants.instructor == 3)
		{
			during = "DANIEL";
		}
		instructorText.text = before + during + after;
	}
}
