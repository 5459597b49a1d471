/*
 * Runs the title screen. Awake copies the inspector's UnlockEveryCar flag into prefs, and the
 * Start coroutine logs launch analytics, activates Play Games and tries sign-in once. After a
 * one-second wait, Start tops up the coin balance if it is zero or below. Update treats Escape as
 * a back button across the exit popup and the character-select panel, and the button handlers
 * either move on to ChapterSelect or quit.
 */
using UnityEngine;
using System.Collections;

using System.Xml.Serialization;
using Prime31;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {

	public GameObject exitGamePanel;
	public GameObject CharacterSelectPanel;
	public bool UnlockEveryCar;

	void Awake()
	{
		PlayerPrefsX.SetBool ("UnlockEveryCar", UnlockEveryCar);
	}

	IEnumerator Start()
	{
		GAHelper.LogEvent ("Start Game", "Tapped");
		GAHelper.LogRichEvent ("Start Game", new string[0]);

		GAHelper.LogEvent ("Session Count", "Count", RALVENIXGameConstants.SessionCounter.ToString (), 1);

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			GAHelper.LogEvent ("Internet OFF", "Tapped");
		} else {
			GAHelper.LogEvent ("Internet ON", "Tapped");
		}

		PlayGamesPlatform.Activate ();

		// HasBeenAskedToLogin is set before the connectivity check, so while it stays true no
		// later run of Start asks again, even when this attempt was skipped for being offline.
		if(!GameServicesHelper.isAuthenticated() && !RALVENIXGameConstants.HasBeenAskedToLogin)
		{
			RALVENIXGameConstants.HasBeenAskedToLogin = true;
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				GameServicesHelper.authenticate();
			}
		}

		FlurryAnalytics.startSession("YOUR_FLURRY_API_KEY", false);
		yield return new WaitForSeconds (1f);

		#region adding boosters

		// Only a balance of zero or less is topped up, and the giveaway is added to it rather than
		// replacing it: 0 becomes AdditionalGiveAwayCoins, and a positive balance is left as it
		// is.
		if (P31Prefs.getInt (RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0) {
			P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, (P31Prefs.getInt (RALVENIXGameConstants.KEY_COINBALANCE, 0) + RALVENIXGameConstants.AdditionalGiveAwayCoins));
			PlayerPrefs.Save ();
		}

		#endregion
	}

	void Update()
	{
		// Escape is checked in priority order. An open exit popup closes first and its banner is
		// destroyed; otherwise an open character panel closes; otherwise the exit popup opens with
		// a banner. The phone or tablet ad ID must be chosen the same way for create and destroy
		// so the right banner is removed.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (exitGamePanel.activeInHierarchy) {
				RALVENIXGameConstants.isExitGamePopupActive = false;
				exitGamePanel.SetActive (false);
				MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
			} else {
				if (CharacterSelectPanel.activeInHierarchy) {
					CharacterSelectPanel.gameObject.SetActive (false);
				} else {
					MoPub.createBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID, MoPubAdPosition.TopCenter);
					RALVENIXGameConstants.isExitGamePopupActive = true;
					exitGamePanel.SetActive (true);
				}
			}
		}
	}

	public void TapToContinue()
	{
		// With no character saved yet, only the panel opens, and CharacterSelectContinue later
		// does the scene change.
		if (!PlayerPrefs.HasKey ("CurrentlyChosenCharacter")) {
			CharacterSelectPanel.SetActive(true);
		} else {
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene ("ChapterSelect");
		}
		// Logged in both branches, so it fires on every tap.
		GAHelper.LogEvent ("Install Day", "Day", DateMaster.instance.returnDays ().ToString (), 1); 
	}

	public void ExitGameNo()
	{
		RALVENIXGameConstants.isExitGamePopupActive = false;
		exitGamePanel.SetActive (false);
		MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
	}

	public void ExitGameYes()
	{
		Application.Quit ();
	}


	public void CharacterSelectContinue()
	{
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene ("ChapterSelect");
	}

	public void StaticExitAd()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ralnovan.highschooldt&hl=en");
		} else {
			EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}
}
