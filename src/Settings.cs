/*
 * Runs the settings screen, a scene that opens over gameplay or a menu and closes through GoBack,
 * which unloads the Settings scene and, during a game not in the OTHER state, loads the Pause
 * scene additively. Start reads stored choices from PlayerPrefs and the shared static classes
 * (drive side, control scheme, tilt sensitivity, manual transmission, volumes) and sets buttons,
 * toggles and sliders to match, then shows the controls panel after a short delay. The public
 * handlers are UI callbacks: each writes its choice back to PlayerPrefs or the static constants
 * and, when a game is running, pushes it into play through UIManager.UpdateDrive. The "drive"
 * preference and RALVENIXGameConstants.CurrentControl together decide which control button is
 * disabled to show it as selected. The link and share handlers check network reachability first
 * and show an alert when offline.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;
using System.Linq;
using System.Text;

public class Settings : MonoBehaviour
{

    /// <summary>
    /// Static handle to the latest instance, set in Awake, so other scripts can reach this screen
    /// without a lookup.
    /// </summary>
    public static Settings settings;

    public GameObject controlsPanel;
    public GameObject tutorialsPanel;
    public GameObject audioPanel;
    public Slider volumeController;

    public Button LHC;
    public Button RHC;

    public Button LeftHandButtonSelect;
    public Button RightHandButtonSelect;

    public Button RHCTilt;
    public Button LHCTilt;

    public Button audioButton;
    public Sprite audioMuteButton;
    public Sprite audioOnButton;

    public Slider tiltSensitivitySlider;
    public Button switchButton;

	public Text reviveCountText;

    public GameObject restoreButton;
	public GameObject selectInstructorPanel;

	public GameObject Manual_on;
	public GameObject Manual_off;

	public Button ControlPanelButton;
	public Button TutorialPanelButton; 

	public Sprite Control_yellow;
	public Sprite Control_white;

	public Sprite Tutorial_yellow;
	public Sprite Tutorial_white;

	public Text SelectInstructor_p1;
	public Text SelectInstructor_p2;

    public GameObject icloudText;

    /// <summary>
    /// Set to true when a link or share handler opens an outside page and when the app loses focus;
    /// cleared when this component is enabled and when focus returns.
    /// </summary>
    private bool externalLinkclicked;

    private bool isShowingSharePanel;

	public GameObject leftHandPanel; 
	public GameObject rightHandPanel;
	public GameObject tiltPanel;
	public Toggle flipControlsToggle;
	public Image buttonControlsImage;
	public Image steeringCongrolImage;
	public Image tiltCongrolImage;

	public Sprite leftButton;
	public Sprite rightButton;
	public Sprite leftSteering;
	public Sprite rightSteering;
	public Sprite leftTilt;
	public Sprite rightTilt;

    public Slider sfxSlider;
    public Slider musicSlider;

    /// <summary>
    /// Moves between "control" and "help": Start sets "control", ShowControlsPanel moves it to
    /// "help" and ShowTutorials moves it back.
    /// </summary>
    private string currentPanel = string.Empty;

    void Awake()
    {
        // Assigned in Awake so the handle exists before Start runs on scripts loaded with this
        // scene.
        settings = this;
    }

    // Use this for initialization
    void Start()
    {
        currentPanel = "control";

        // Sliders start from the shared values, so the screen shows what UpdateSFX and UpdateMusic
        // last stored.
        sfxSlider.value = RALVENIXGameConstants.sfx;
        musicSlider.value = RALVENIXGameConstants.music;

        restoreButton.SetActive(false);

		// The switch colour follows the shared revive flag, green when on and red when off;
		// SwitchRevive keeps the same mapping.
		if (GameConstants.isReviveOn)
        {
            switchButton.image.color = Color.green;
        }
        else
        {
            switchButton.image.color = Color.red;
        }

        // When a Pause instance exists, the game is resumed, the game manager's audio source is
        // turned off and inPause is set; ShowControlsPanel reads inPause later to freeze time
        // again.
        if (Pause.pause != null)
        {
            Pause.pause.Resume();
            GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
            Pause.inPause = true;
        }

        // Invoke counts scaled time, so this delayed call fires after 0.7 seconds only while
        // Time.timeScale is above zero; ShowControlsPanel cancels it if a button opens the panel
        // first.
        Invoke("ShowControlsPanel", 0.7f);

        if (GameManager.gameManager != null)
        {
            // In the OTHER state the level end panel is hidden while settings are open; GoBack
            // shows it again.
            if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER)
            {
                print("from here");
                UIManager.ui.levelEndPanel.SetActive(false);
            }

            UIManager.ui.HideOnScreenUI();
        }
        else
        {
            switch (GameConstants.fromScreen)
            {
                case "levels":
                    break;

                case "modes":
                    break;

                default:
                    break;
            }
        }

        // "drive" defaults to 2 here when unset, so a first run takes the second branch and the
        // flip toggle starts off.
        int controlID = PlayerPrefs.GetInt("drive", 2);

        // Within each side, the button that matches CurrentControl is disabled to mark it as
        // selected. For example, drive 1 with CurrentControl 1 leaves LeftHandButtonSelect as the
        // only one of these four that is not interactable.
        if (controlID == 1)
        {
            if (RALVENIXGameConstants.CurrentControl == 0)
            {
                LHC.interactable = false;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControl == 1)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = false;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControl == 2)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }
			// A controlID of 1 turns the flip toggle on and 2 turns it off, and FlipControls below
			// turns the toggle back into drive 1 or 2.
			flipControlsToggle.isOn = true;
        }
        else if (controlID == 2)
        {
            if (RALVENIXGameConstants.CurrentControl == 0)
            {
                RHC.interactable = false;
                LHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControl == 1)
            {
                RHC.interactable = true;
                LHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = false;
            }
            else if (RALVENIXGameConstants.CurrentControl == 2)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }

			flipControlsToggle.isOn = false;
        }
        else if (PlayerPrefs.GetInt("drive", 1) == 3)
        {
            RHC.interactable = true;
            LHC.interactable = true;
        }
        else if (PlayerPrefs.GetInt("drive", 1) == 4)
        {
            RHC.interactable = true;
            LHC.interactable = true;
        }

		// Runs once here to apply the sprites, the drive preference and the RHC,
		// RightHandButtonSelect and RHCTilt states that match the toggle.
		FlipControls ();

        // The audio button has only two states: a volume of exactly zero shows the mute sprite,
        // and any other volume shows the on sprite.
        if (AudioListener.volume == 0)
        {
            audioButton.image.sprite = audioMuteButton;
        }
        else
        {
            audioButton.image.sprite = audioOnButton;
        }

        // Sensitivity is stored per car under "sensitivity" plus the CurrentCar string, defaults
        // to 1 and is truncated to an int; a stored 2.7 reads back as 2.
        RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), 1);
        tiltSensitivitySlider.GetComponent<Slider>().value = RALVENIXGameConstants.tiltSensitivity;

        isShowingSharePanel = false;

        // Exactly one of Manual_on and Manual_off is active, matching IsManualTransmission;
        // MaultransmissionBtn keeps that pairing.
        if (!RALVENIXGameConstants.IsManualTransmission)
        {
            Manual_on.SetActive(false);
            Manual_off.SetActive(true);
        }
        else
        {
            Manual_on.SetActive(true);
            Manual_off.SetActive(false);
        }

        GAHelper.LogEvent("Open Settings", "Tapped");
        // The phone or tablet banner ID is picked with DeviceSize.isPhone; Update and OnDisable
        // use the same expression.
        MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
        RALVENIXGameConstants.SettingsOpen = true;

        icloudText.SetActive(false);
    }

    void OnDisable()
    {
        // If the screen is disabled while one of these three scenes is active, the banner call is
        // repeated with its second argument set to true.
        if (SceneManager.GetActiveScene().name == "LevelSelect" || SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "Store")
        {
            MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
        }
    }

    /// <summary>
    /// Flips IsManualTransmission, swaps which of Manual_on and Manual_off is active, logs the new
    /// state and refreshes the in-game drive UI when a game is running.
    /// </summary>
    public void MaultransmissionBtn()
    {
		GAHelper.LogEvent("Controls Selected - Touch - MD (Settings menu)", "Tapped");
        if (!RALVENIXGameConstants.IsManualTransmission)
        {
            RALVENIXGameConstants.IsManualTransmission = true;
            Manual_on.SetActive(true);
            Manual_off.SetActive(false);
			GAHelper.LogEvent("MD - ON (Settings Menu)", "Tapped");
        }
        else
        {
            RALVENIXGameConstants.IsManualTransmission = false;
            Manual_on.SetActive(false);
            Manual_off.SetActive(true);
			GAHelper.LogEvent("MD - OFF (Settings Menu)", "Tapped");
        }

        if (GameManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the hardware back button arrives as KeyCode.Escape, so it closes settings the
        // same way the on-screen back button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }

        // Tab highlighting is recomputed every frame from whichever panel is active, checked in
        // this order; if none of the three is active, the sprites and colours keep their last
        // values.
        if (controlsPanel.activeInHierarchy)
        {
            ControlPanelButton.image.sprite = Control_white;
            TutorialPanelButton.image.sprite = Tutorial_yellow;

            SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1);
        }
        else if (tutorialsPanel.activeInHierarchy)
        {
            ControlPanelButton.image.sprite = Control_yellow;
            TutorialPanelButton.image.sprite = Tutorial_white;

            SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1);
        }
        else if (selectInstructorPanel.activeInHierarchy)
        {
            SelectInstructor_p1.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(1, 1, 1, 1);

            ControlPanelButton.image.sprite = Control_yellow;
            TutorialPanelButton.image.sprite = Tutorial_yellow;
        }
        // The banner call repeats every frame with its second argument false.
        MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
    }

    /// <summary>
    /// Undoes what Start changed. In the OTHER state the level end panel comes back; in any other
    /// game state the Pause scene is loaded additively before this scene is unloaded. Outside a
    /// game only the unload happens.
    /// </summary>
    public void GoBack()
    {
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER)
            {
                print("from here");
                UIManager.ui.levelEndPanel.SetActive(true);
            }
        }
        else
        {
            switch (GameConstants.fromScreen)
            {
                case "levels":
                    break;

                case "modes":
                    break;

                default:
                    break;
            }
        }

        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.currentGameState != GameManager.AllGameStates.OTHER)
            {
                SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
            }
        }

        if (gameObject != null)
        {
            SceneManager.UnloadScene("Settings");
        }
    }

    /// <summary>
    /// Shows the controls panel and hides the tutorial, audio and instructor panels; on the pause
    /// path it also sets Time.timeScale to 0.
    /// </summary>
    public void ShowControlsPanel()
    {
        ShowInstructorSelect(false);
        // param gets a context label chosen from the game state: pause screen, level win, level
        // Lose or level select.
        Dictionary<string, string> param = new Dictionary<string, string>();
        if (GameManager.gameManager != null)
        {
            if (Pause.inPause)
            {
                param.Add("Property", "pause screen");
                Debug.Log("pause mein aaya");
                // Time freezes only on the pause path; Start set inPause when a Pause instance
                // existed.
                Time.timeScale = 0;
            }
            else
            {
                if (UIManager.ui.bGameWon)
                {
                    param.Add("Property", "level win");
                }
                else
                {
                    param.Add("Property", "level Lose");
                }
            }
        }
        else
        {
            param.Add("Property", "level select");
        }

        if (currentPanel == "control")
        {
            currentPanel = "help";
            Debug.Log("open control");
        }

        controlsPanel.SetActive(true);
        tutorialsPanel.SetActive(false);
        audioPanel.SetActive(false);
        showads();

        // Cancels the pending call from Start, so opening the panel with a button before 0.7
        // seconds does not run this method a second time.
        CancelInvoke("ShowControlsPanel");
    }

    void showads()
    {
    }

    void Hideads()
    {
    }


    /// <summary>
    /// Opens the tutorials panel. Each branch only builds a context label and moves currentPanel
    /// from "help" to "control" before the panels are switched.
    /// </summary>
    public void ShowTutorials()
    {
        isShowingSharePanel = false;
        ShowInstructorSelect(false);
        if (GameManager.gameManager != null)
        {
            // A timeScale at or below 0.1 is treated as the pause screen, for example the 0 set by
            // ShowControlsPanel.
            if (Time.timeScale <= 0.1f)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add("Property", "Pause screen");

                if (currentPanel == "help")
                {
                    currentPanel = "control";
                    Debug.Log("static tutorial");
                }

                print("from pause screen static tutorial");
            }
            else
            {
                if (UIManager.ui.bGameWon)
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("Property", "Win Screen");
                    if (currentPanel == "help")
                    {
                        currentPanel = "control";
                        Debug.Log("static tutorial");
                    }
                }
                else
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("Property", "Lose Screen");
                    if (currentPanel == "help")
                    {
                        currentPanel = "control";
                        Debug.Log("static tutorial");
                    }
                }
            }
        }
        else
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            param.Add("Property", "Settings");
            if (currentPanel == "help")
            {
                currentPanel = "control";
                Debug.Log("static tutorial");
            }
        }



        Hideads();
        controlsPanel.SetActive(false);
        tutorialsPanel.SetActive(true);
        audioPanel.SetActive(false);
        GAHelper.LogEvent("Select Tutorial", "Tapped");
    }
    /// <summary>
    /// Toggles between silent and full volume instead of opening a panel: a volume of 0 becomes 1,
    /// any other volume becomes 0, and the result is saved under "Volume".
    /// </summary>
    public void ShowAudioPanel()
    {
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            audioButton.image.sprite = audioOnButton;
            GAHelper.LogEvent("Sound ON", "Tapped");
            PlayerPrefs.SetFloat("Volume", 1);
            PlayerPrefs.Save();
        }
        else
        {
            AudioListener.volume = 0;
            audioButton.image.sprite = audioMuteButton;
            GAHelper.LogEvent("Sound OFF", "Tapped");
            PlayerPrefs.SetFloat("Volume", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Hides the three main panels without showing another one.
    /// </summary>
    public void ShowSharePanel()
    {
        controlsPanel.SetActive(false);
        tutorialsPanel.SetActive(false);
        audioPanel.SetActive(false);
    }
    /// <summary>
    /// Applies the slider value to AudioListener.volume and saves it under "Volume", the same key
    /// ShowAudioPanel writes.
    /// </summary>
    public void ChangeAudioVolume()
    {
        AudioListener.volume = volumeController.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("Volume", volumeController.GetComponent<Slider>().value);
        print("volume");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Showing the panel hides the tutorials and controls panels; hiding it touches only the
    /// instructor panel, so callers show the next panel themselves.
    /// </summary>
    public void ShowInstructorSelect(bool show)
    {
        if (show)
        {
            tutorialsPanel.SetActive(false);
            controlsPanel.SetActive(false);
            selectInstructorPanel.SetActive(true);
        }
        else
        {
            selectInstructorPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Each Select handler marks its own button as chosen by disabling it and enabling the others.
    /// This one pairs drive 1 with LEFT_HAND and CurrentControl 0.
    /// </summary>
    public void SelectLHC()
    {
        LHC.interactable = false;
        RHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        PlayerPrefs.SetInt("drive", 1);
        PlayerPrefs.Save();

        RALVENIXGameConstants.CurrentControl = 0;

        GAHelper.LogEvent("Controls Selected - Touch - LHD (Settings menu)", "Tapped");

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// Sets CurrentControl to 2 and disables RHCTilt but does not write "drive", so the side chosen
    /// earlier stays stored.
    /// </summary>
    public void SelectAccelerometer()
    {
        LHC.interactable = true;
        RHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = false;
        PlayerPrefs.Save();

        RALVENIXGameConstants.CurrentControl = 2;

        if (GameManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
            GameManager.gameManager.currentDrive = GameManager.allDrives.ACCELEROMETER;
        }
    }

    /// <summary>
    /// Pairs drive 2 with RIGHT_HAND and CurrentControl 0, the same control value SelectLHC uses.
    /// </summary>
    public void SelectRHC()
    {
        RHC.interactable = false;
        LHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = true;
        PlayerPrefs.SetInt("drive", 2);
        PlayerPrefs.Save();

        RALVENIXGameConstants.CurrentControl = 0;

        GAHelper.LogEvent("Controls Selected - Touch - RHD (Settings menu)", "Tapped");

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// When offline, it shows an alert and returns before the page is opened.
    /// </summary>
    public void MoreGames()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert(
                "NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}

		if (externalLinkclicked == false)
		{
			externalLinkclicked = true;
		}

		Application.OpenURL("http://www.studio.example/en/?utm_source=game&utm_campaign=android_more_games&utm_medium=driving_academy_android");

    }

	/// <summary>
	/// A player who is not signed in has shouldShowAchievement set before authenticate is called; a
	/// signed-in player goes straight to the achievements view.
	/// </summary>
	public void OnGameCenter() {

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
				GameServicesHelper.shouldShowAchievement = true;
				GameServicesHelper.authenticate ();
			} else {
				GameServicesHelper.showAchievements ();
			}
		} else {
			EtceteraAndroid.showAlert(
				"NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
	}

    /// <summary>
    /// Every enable clears the link flag.
    /// </summary>
    void OnEnable()
    {
        externalLinkclicked = false;
    }

    /// <summary>
    /// Losing focus sets the link flag and regaining focus clears it.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            externalLinkclicked = true;
        }
        else
        {
            externalLinkclicked = false;
        }
    }

    /// <summary>
    /// Example: a slider value of 3.6 stores tiltSensitivity 3 and saves 3.0 under the current
    /// car's key, the same key Start reads.
    /// </summary>
    public void ChangeSensitivity()
    {
        RALVENIXGameConstants.tiltSensitivity = (int)tiltSensitivitySlider.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity); // sensitivity
        PlayerPrefs.Save();

        GAHelper.LogEvent("Tilt Sensitivity", "Tapped");
    }


    /// <summary>
    /// Button controls on the left side: drive 1, LEFT_HAND, CurrentControl 1.
    /// </summary>
    public void SelectButtons()
    {
        LHC.interactable = true;
        RHC.interactable = true;
        LeftHandButtonSelect.interactable = false;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = true;
        GAHelper.LogEvent("Controls Selected - Buttons - RHD (Settings menu)", "Tapped");
        PlayerPrefs.SetInt("drive", 1);
        PlayerPrefs.Save();

        RALVENIXGameConstants.CurrentControl = 1;

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// Button controls on the right side: drive 2, RIGHT_HAND, CurrentControl 1.
    /// </summary>
    public void SelectButtonsRight()
    {
		RHC.interactable = true;
        LHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = false;
        RHCTilt.interactable = true;
        PlayerPrefs.SetInt("drive", 2);
        PlayerPrefs.Save();

        RALVENIXGameConstants.CurrentControl = 1;

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// Flips the shared revive flag and recolours the switch, green when on and red when off.
    /// </summary>
    public void SwitchRevive()
    {
        GameConstants.isReviveOn = !GameConstants.isReviveOn;
        if (GameConstants.isReviveOn)
        {
            switchButton.image.color = Color.green;
        }
        else
        {
            switchButton.image.color = Color.red;
        }
        print(" is revive on " + GameConstants.isReviveOn);
    }

	private void OnRestorePurchasesFailed(string errMessage)
	{
	}

	private void OnRestorePurchasesComplete()
	{
		Debug.Log("Store Kit : Restoring complete1");

	}


    /// <summary>
    /// Uses the same offline check and link flag as the other share handlers.
    /// </summary>
    public void OnFacebook()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert(
				"NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}

		if (externalLinkclicked == false)
		{
			externalLinkclicked = true;
		}

		Application.OpenURL("http://share.example/appsharer/index.php?appID=com.studio.highschooldt&feed=FB&source=android");
    }

    public void OnTwitter()
    {

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert(
				"NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}

		if (externalLinkclicked == false)
		{
			externalLinkclicked = true;
		}

		Application.OpenURL("http://share.example/appsharer/index.php?appID=com.studio.highschooldt&feed=Tweet&source=android");

    }

    public void ShowEmailComposer()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert(
				"NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
        if (externalLinkclicked == false)
        {
            externalLinkclicked = true;
        }

		// The body is built paragraph by paragraph, each paragraph ending in a blank line, then
		// passed to the email composer with a fixed subject.
		StringBuilder str = new StringBuilder();
		// ENGLISH : 
		str.Append("Hey!\n\n");
		str.Append("You are now talking to an official license holder! " +
			"No, really. I’ve learnt all the techniques and I’m a pro with the city roads.\n\n");
		str.Append("So whether it’s driving around with my BFF or dashing for concerts last minute, I can do it all!\n\n");
		str.Append("I’m so loving this freedom!\n\n");
		str.Append("Why don’t you hit the city roads and experience the fun yourself! " +
			"Get Car Driving and Parking School @PlayStudio from the " +
			"play store NOW!\n\n");
		str.Append("http://link.example/highsdt_andr\n\n");
		EtceteraAndroid.showEmailComposer("", "Prove that you’re ready for the road!", str.ToString(), false);
    }

	public void WhatsappShare() {

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert(
				"NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}

		GAHelper.LogEvent("Share", "Tapped");
		if (externalLinkclicked == false)
		{
			externalLinkclicked = true;
		}

		// Opens the messaging app through its URL scheme, with the message carried in the text
		// parameter.
		Application.OpenURL("whatsapp://send?text=Have you taken driving lessons? " +
			"Well, experience real-life driving lessons in Driving Academy now! " +
			"Download from the play store here http://link.example/da_andr\n");
	}

	/// <summary>
	/// Each of these three methods shows one controls panel and hides the other two.
	/// </summary>
	public void SelectRightHandControls(){
		rightHandPanel.SetActive (true);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (false);
	}

	public void SelectLeftHandControls(){
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (true);
		tiltPanel.SetActive (false);
	}

	public void SelectTiltControls(){
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (true);
	}

	/// <summary>
	/// With the toggle on, it sets left sprites, drive 1 and ControlsFlipped true; with it off,
	/// right sprites, drive 2 and ControlsFlipped false. It then disables whichever of RHC,
	/// RightHandButtonSelect and RHCTilt matches CurrentControl.
	/// </summary>
	public void FlipControls(){
		if (flipControlsToggle.isOn) {
			buttonControlsImage.sprite = leftButton;
			steeringCongrolImage.sprite = leftSteering;
			tiltCongrolImage.sprite = leftTilt;
			PlayerPrefs.SetInt ("drive", 1);
			RALVENIXGameConstants.ControlsFlipped = true;

			// This reads back the value written just above, so the inner branch runs on every call
			// with the toggle on.
			if (PlayerPrefs.GetInt ("drive", 1) == 1) {
				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = false;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = true;
					// Analytics events are logged only on the toggle-on side.
					GAHelper.LogEvent("Controls Selected - Touch - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = false;
					RHCTilt.interactable = true;
					GAHelper.LogEvent("Controls Selected - Buttons - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = false;
					GAHelper.LogEvent("Controls Selected - Tilt LHD(Settings menu)", "Tapped");
				}
			}
		} else {
			buttonControlsImage.sprite = rightButton;
			steeringCongrolImage.sprite = rightSteering;
			tiltCongrolImage.sprite = rightTilt;
			PlayerPrefs.SetInt ("drive", 2);
			RALVENIXGameConstants.ControlsFlipped = false;

			if (PlayerPrefs.GetInt ("drive", 1) == 2) {
				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = false;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = false;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = false;
				}
			}
		}

		// The drive UI is refreshed only when a UIManager exists.
		if (UIManager.ui != null) {
			UIManager.ui.UpdateDrive ();
		}


	}

    public void UpdateSFX()
    {
        RALVENIXGameConstants.sfx = sfxSlider.value;

        // Every active ControlSFX is found at call time and told to update after the shared value
        // has been written.
        ControlSFX[] allSFXs = FindObjectsOfType<ControlSFX>();

        if(allSFXs.Length > 0)
        {
            for(int i = 0; i < allSFXs.Length; i++)
            {
                allSFXs[i].UpdateVolume();
            }
        }
    }

    public void UpdateMusic()
    {
        RALVENIXGameConstants.music = musicSlider.value;

        // Uses the same pattern for ControlMusic, after the shared music value has been written.
        ControlMusic[] allSFXs = FindObjectsOfType<ControlMusic>();

        if (allSFXs.Length > 0)
        {
            for (int i = 0; i < allSFXs.Length; i++)
            {
                allSFXs[i].UpdateVolume();
            }
        }
    }

    /// <summary>
    /// Opens the privacy policy only when online; otherwise it shows an alert.
    /// </summary>
    public void PrivacyPolicyPressed()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEvent("Open Privay Policy", "Tapped");
            Application.OpenURL("http://www.studio.example/corporate/privacy-policy-mobile.asp");
        }
        else
        {
            EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
        }
    }
}
