/*
 * Sends the chapter buttons to their level-select scenes and keeps Challenges, Night and Free
 * Drive closed until their saved unlock flags are set. Free Drive can also be bought with coins
 * through two popups. Each button goes through OpenChapter, which sets the session's mode, mission
 * flag and game state before it loads the scene. Buying Free Drive runs OpenFreeDrive, then
 * FreeDriveUnlock, then CongratsTryNow, which calls OpenFreeDrive again and now finds the flag
 * set. When the screen starts, the permission popup appears if either Android permission is
 * missing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;

// The chapter-select screen: its chapter buttons, the free-drive and congratulation popups and the permission popup.
public class ChapterSelect : MonoBehaviour {

	/// <summary>
	/// Each instance's Awake overwrites this, so it holds the newest chapter-select screen, and
	/// nothing clears it.
	/// </summary>
	public static ChapterSelect _inst;

	public GameObject FreeDriveLockedPopUp;
	public GameObject FreeDriveUnLockedPopUp;
	public GameObject CongratsPopUp;
	public GameObject permissionPopup;

	public Text freeDriveRequiredCoinsText;
	public Text freeDriveTotalCoinsText;

	/// <summary>
	/// Start checks index 0 and index 1 one at a time, and RequestPermission asks for both in a
	/// single request.
	/// </summary>
	static readonly string[] permissions = {"android.permission.ACCESS_COARSE_LOCATION","android.permission.WRITE_EXTERNAL_STORAGE"};

	void Awake ()
	{
		_inst = this;
	}

	void Start ()
	{
		if (!EtceteraAndroid.checkSelfPermission (permissions [0]) || !EtceteraAndroid.checkSelfPermission (permissions [1])) {
			// Both keys are written together, so after the first time both exist and the popup
			// never shows again, even if the player declined.
			if (!PlayerPrefs.HasKey ("LocationPermissionAsked") || !PlayerPrefs.HasKey ("StoragePermissionAsked")) {
				PlayerPrefs.SetInt ("LocationPermissionAsked", 1);
				PlayerPrefs.SetInt ("StoragePermissionAsked", 1);
				permissionPopup.SetActive (true);
			}
		}
	}

	void OpenChapter (RALVENIXGameConstants.ChapterMode mode, string scene)
	{
		RALVENIXGameConstants.curMode = mode;
		// Only CHALLENGES sets the mission flag and every other mode clears it, so a flag left
		// from an earlier visit does not carry over.
		RALVENIXGameConstants.isMissionMode = mode == RALVENIXGameConstants.ChapterMode.CHALLENGES;
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		SceneManager.LoadScene (scene);
	}

	public void OpenCareer ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.CAREER, "LevelSelect");
	}

	public void OpenChallenges ()
	{
		// A locked chapter does nothing when tapped, because Challenges and Night have no popup on
		// this screen.
		if (RALVENIXGameConstants.ChallengesUnlocked)
			OpenChapter (RALVENIXGameConstants.ChapterMode.CHALLENGES, "LevelSelect_missions");
	}

	public void OpenNight ()
	{
		if (RALVENIXGameConstants.NightUnlocked)
			OpenChapter (RALVENIXGameConstants.ChapterMode.NIGHT, "LevelSelect_night");
	}

	public void OpenSeasons ()
	{
		OpenChapter (RALVENIXGameConstants.ChapterMode.SEASONS, "LevelSelect_Seasons");
	}

	public void OpenFreeDrive ()
	{
		if (RALVENIXGameConstants.FreeDriveUnlocked) {
			OpenChapter (RALVENIXGameConstants.ChapterMode.FREE, "LevelSelect_FreeMode");
		} else if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockFreeDrive_Coins) {
			FreeDriveUnLockedPopUp.SetActive (true);
			freeDriveRequiredCoinsText.text = "Unlock Free Drive with " + RALVENIXGameConstants.UnlockFreeDrive_Coins + " coins";
		} else {
			FreeDriveLockedPopUp.SetActive (true);
			freeDriveTotalCoinsText.text = "You have " + ScoreManager.GetCoinBalance () + " coins";
		}
	}

	public void FreeDriveUnlock ()
	{
		// The price is taken from the current balance with no check here, and OpenFreeDrive opens
		// this popup only when the balance is larger than the price.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () - RALVENIXGameConstants.UnlockFreeDrive_Coins);
		RALVENIXGameConstants.FreeDriveUnlocked = true;
		PlayerPrefs.Save ();
		FreeDriveUnLockedPopUp.SetActive (false);
		CongratsPopUp.SetActive (true);
	}

	public void FreeDriveLater ()
	{
		FreeDriveUnLockedPopUp.SetActive (false);
		FreeDriveLockedPopUp.SetActive (false);
	}

	public void CongratsTryNow ()
	{
		CongratsPopUp.SetActive (false);
		// The flag is now set, so this call takes the first branch and loads the Free Drive level
		// select.
		OpenFreeDrive ();
	}

	//this is the popup grant permission button
	public void RequestPermission ()
	{
		permissionPopup.SetActive (false);
		EtceteraAndroid.requestPermissions (permissions, 575757);
	}
}
