/*
 * Shows the level's HUD from the static GameManager.gameManager and the RALVENIXGameConstants
 * settings, falling back to defaults when no GameManager exists, except in the headlight button.
 * Awake publishes the instance in ui for other scripts, and Start refreshes lives, controls and
 * character name once. Notices hide through Invoke calls that name the hide methods as strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// The level's HUD: notices, lives, drive controls, the instructor, the on-screen panel and the level-end panel.
public class UIManager : MonoBehaviour {

	public static UIManager ui;
	public static bool IsEscapePause;

	public Image instructorFace;
	public Sprite happyFace;
	public Sprite angryFace;
	public Text characterName;

	public GameObject notificationPanel;
	public Text notificationText;
	public GameObject rewardPenaltyPanel;
	public Text rewardPenaltyText;
	public Text rewardPenaltyReason;
	public GameObject blinkersNotification;
	public GameObject feedbackPanel;

	public GameObject[] lives;
	public GameObject steeringControls;
	public GameObject buttonControls;
	public Animator headlightsButton;
	public Text starsText;
	public Text distanceText;
	public Button brakeButton;
	public Button camButton2;

	public GameObject controlSelectPopup;
	public GameObject onScreenUIPanel;
	public GameObject levelEndPanel;
	public bool bGameWon;
	public bool engineStarted;

	void Awake ()
	{
		ui = this;
		IsEscapePause = false;
	}

	void OnDestroy ()
	{
		// Clears the reference only if no newer HUD has replaced it in its own Awake.
		if (ui == this)
			ui = null;
	}

	void Start ()
	{
		UpdateDamage ();
		UpdateDrive ();
		UpdateCharacter ();
		// GetInt gives 0 for a missing key, so the popup shows until 1 is stored under "First
		// Time".
		controlSelectPopup.SetActive (PlayerPrefs.GetInt ("First Time") != 1);
	}

	void Update ()
	{
		// Blocks a second pause: none after the level ends, while Pause is already loaded, or
		// while the HUD panel is hidden.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameManager.levelEnd && !SceneManager.GetSceneByName ("Pause").isLoaded && onScreenUIPanel.activeSelf) {
			IsEscapePause = true;
			PauseGame ();
		}
	}

	// The pause button.
	public void PauseGame ()
	{
		// Freezes scaled time; the additive load keeps the level scene loaded under the Pause
		// scene.
		Time.timeScale = 0;
		onScreenUIPanel.SetActive (false);
		SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
	}

	public void ShowNotificationPanel (string text, bool isWarning)
	{
		notificationText.text = text;
		notificationPanel.SetActive (true);
		instructorFace.sprite = isWarning ? angryFace : happyFace;
		// Cancelling restarts the timer, so an earlier notice's pending hide can't close this one
		// early; with no GameManager it lasts 3 seconds.
		CancelInvoke ("HideNotificationPanel");
		Invoke ("HideNotificationPanel", GameManager.gameManager != null ? GameManager.gameManager.notificationTime : 3);
	}

	void HideNotificationPanel ()
	{
		notificationPanel.SetActive (false);
	}

	public void ShowRewardPenaltyNotification (int coins, string reason)
	{
		// Only positive amounts get "+"; negatives print their own minus: 50 gives "+50", -20
		// gives "-20", 0 gives "0".
		rewardPenaltyText.text = (coins > 0 ? "+" : "") + coins;
		rewardPenaltyReason.text = reason;
		rewardPenaltyPanel.SetActive (true);
		instructorFace.sprite = coins < 0 ? angryFace : happyFace;
		CancelInvoke ("HideRewardPenaltyNotification");
		Invoke ("HideRewardPenaltyNotification", 3f);
	}

	void HideRewardPenaltyNotification ()
	{
		rewardPenaltyPanel.SetActive (false);
	}

	public void UpdateDamage ()
	{
		// Icons below the count stay on: 3 icons and currentDamage 2 show icons 0 and 1.
		int left = GameManager.gameManager != null ? GameManager.gameManager.currentDamage : lives.Length;
		for (int i = 0; i < lives.Length; i++)
			lives[i].SetActive (i < left);
	}

	public void UpdateDrive ()
	{
		bool buttons = RALVENIXGameConstants.CurrentControl == 1;
		steeringControls.SetActive (!buttons);
		buttonControls.SetActive (buttons);
		if (GameManager.gameManager != null)
			GameManager.gameManager.currentDriveLocal = GameManager.gameManager.currentDrive;
	}

	public void UpdateCharacter ()
	{
		characterName.text = RALVENIXGameConstants.CurrentlyChosenCharacter;
	}

	public void UpdateStars ()
	{
		starsText.text = GameConstants.collectedStars.ToString ();
	}

	// The headlight button: off, on, high beam, and off again; the night tutorial follows each tap.
	public void SwitchHeadlights ()
	{
		VehicleControl car = GameManager.gameManager.myCar;
		// Wraps 0, 1, 2: at 2, (2 + 1) % 3 gives 0. Needs GameManager.gameManager set.
		car.isUpperHeadlight = (car.isUpperHeadlight + 1) % 3;
		NightTutorial tutorial = FindObjectOfType<NightTutorial> ();
		if (tutorial != null)
			tutorial.UpdateText ();
	}

	public void BlinkHeadlightsButton ()
	{
		headlightsButton.Play ("pingpong");
	}

	public void ShowBlinkersNotification ()
	{
		blinkersNotification.SetActive (true);
		Invoke ("HideBlinkersNotification", 4f);
	}

	void HideBlinkersNotification ()
	{
		blinkersNotification.SetActive (false);
	}

	public void HideFeedbackPanel ()
	{
		feedbackPanel.SetActive (false);
	}

	public void HideOnScreenUI ()
	{
		onScreenUIPanel.SetActive (false);
	}
}
