/*
 * Boots the game in Awake. It resets time scale, hooks the daily-reward claim callback and writes
 * back pref values. When the inspector flags ask, it wipes prefs or unlocks every mode and level.
 * It then saves the popup array, splits new from returning users, and loads Intro.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using Prime31;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour {

	public bool lockedBuild;

	public bool deleteData;

	public static bool oldUserDefaultCar;

    void Awake()
    {
        Time.timeScale = 1;

        NiobiumStudios.DailyRewardsInterface.onClaimPrize = RALVENIXGameConstants.ClaimDailyReward;

        // Writing back the stored value, or its default of 0, ensures the key exists.
        P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0));

		P31Prefs.setBool ("IsFreeDriveUnlocked", P31Prefs.getBool ("IsFreeDriveUnlocked"));

		if (deleteData) {
			// The wipe runs before the unlock block, so an unlocked build still gets its unlocks
			// back after a wipe.
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.Save ();
		}


		if (!lockedBuild) {
			
			P31Prefs.setBool ("IsNightUnlocked", true);
			P31Prefs.setBool ("IsChallengesUnlocked", true);
			P31Prefs.setBool ("IsFreeDriveUnlocked", true);

			// Indices 0 to 49 for each of the five level-name prefixes.
			for (int i = 0; i < 50; i++) {
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + i, 1);
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Mission_1_" + i, 1);
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Night_1_" + i, 1);
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Fog_1_" + i, 1);
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Snow_1_" + i, 1);
			}

			PlayerPrefs.Save ();
		}

		UpdatePopUpArray ();

        //This if condition is to check for new users.
        if (!P31Prefs.getBool("YouAreOld"))
        {
			GAHelper.LogEvent ("New Users", "Tapped");
            P31Prefs.setBool("YouAreOld", true);
			// Setting UnlockOlderCar for new users keeps them out of the returning-user car grant
			// below.
			P31Prefs.setBool("UnlockOlderCar", true);

			print ("NEW USER");

			if (Application.internetReachability == NetworkReachability.NotReachable) {
				// The default balance is written only when offline at first launch.
				P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.DefaultCoinBalance);
			}
        }
        else
        {
			// Returning users who lack the flag get the car once; the flag then stops a repeat.
			if (!P31Prefs.getBool ("UnlockOlderCar")) {
				
				P31Prefs.setBool ("CarIsUnlock_Zotye_E200", true);
				P31Prefs.setBool ("UnlockOlderCar", true);
				print ("OLD USER ONCE");
			}

			GAHelper.LogEvent ("Updated Users", "Tapped");
        }

        RALVENIXGameConstants.gameState = GameStates.INTRO;
		SceneManager.LoadScene("Intro");
    }

    IEnumerator DelayIntro()
    {
        // Waits five seconds, then ends the same way Awake does.
        yield return new WaitForSeconds(5.0f);

        RALVENIXGameConstants.gameState = GameStates.INTRO;
		SceneManager.LoadScene("Intro");
    }

    #region Popup Array Mehods
    // To save the array as it needs to be passed as value not reference.
    void UpdatePopUpArray()
    {
        // The source array must hold at most 37 entries; any slots it does not fill stay false.
        bool[] tempIsCarUnlockPopUpShownArray = new bool[37];

        for(int i = 0;i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length;i++)
        {
            tempIsCarUnlockPopUpShownArray[i] = RALVENIXGameConstants.isCarUnlockPopUpShown[i];
        }
        
        PlayerPrefsX.SetBoolArray("isCarUnlockPopUpShown", tempIsCarUnlockPopUpShownArray);
    }
    #endregion

	//LocalNotifications
	public void OnNotificationReceived(System.Collections.IDictionary dict)
	{
		// Logs the install-day count and the last unlocked level when a notification opens the
		// app.
		GAHelper.LogEvent ("App Open PNS", "D - "+DateMaster.instance.returnDays(), RALVENIXGameConstants.LastUnlockedLevel.ToString (), 1);
	}

	public void localNotificationWasReceivedEvent(System.Collections.IDictionary dict)
	{
		GAHelper.LogEvent ("PNS sent", "D - " + DateMaster.instance.returnDays(), RALVENIXGameConstants.LastUnlockedLevel.ToString (), 1);
	}
}
