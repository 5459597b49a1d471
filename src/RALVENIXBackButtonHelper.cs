/*
 * Handles the back key (Escape) for the whole game from one object that persists across scene
 * loads. Each frame, Update checks for a press and walks a fixed priority chain: an open Deals
 * screen, then the Store overlay, then Settings, then handling for ChapterSelect, the LevelSelect
 * variants, GameOver and Garage. Only the first matching branch runs for a press, so an overlay
 * closes before any scene navigation happens. State is shared through static flags on
 * RALVENIXGameConstants, which this code clears as it closes overlays and sets, along with
 * gameState, before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RALVENIXBackButtonHelper : MonoBehaviour {

	/// <summary>
	/// Shared across scene loads: the first helper to run Awake claims it, and any later copy
	/// destroys itself.
	/// </summary>
	static RALVENIXBackButtonHelper instance=null;

	void Awake()
	{
		// Unity's bool conversion on an Object is false for null or for a destroyed object, so a
		// new helper can take over once the previous one has been destroyed.
		if(instance)
		{
			Destroy(gameObject);
			// Returning here skips DontDestroyOnLoad, so the duplicate is not kept alive.
			return;
		}

		instance=this;

		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame the key goes down, so holding Escape advances the
		// chain by one step rather than one step per frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		    {
		      // An open Deals screen takes precedence over every other overlay and handles its own
		      // return through BackFromDeals.
		      if (FindObjectOfType<Deals>() != null) {
		        if (FindObjectOfType<Deals>() != null) {
		            FindObjectOfType<Deals>().BackFromDeals();
		        }
		    } else if (RALVENIXGameConstants.isStoreLoaded && !RALVENIXGameConstants.SettingsOpen && !RALVENIXGameConstants.DailyRewardOpen) {
		        // Both store flags are cleared before the unload, so the next press falls through
		        // to the scene branches instead of reaching the Store case again.
		        RALVENIXGameConstants.isStoreLoaded = false;
		        RALVENIXGameConstants.isStoreOpen = false;
		        // The banner is shown again with the phone or tablet ID chosen by
		        // DeviceSize.isPhone(). The flag passed is false for these five scenes and true
		        // for every other scene.
		        if (SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk" || SceneManager.GetActiveScene().name == "roadsigns_night") {
		            MoPub.showBanner((DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID), false);
		        } else {
		            MoPub.showBanner((DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID), true);
		        }
		        // Unloads only the scene named Store; the active scene checked above is left in
		        // place.
		        SceneManager.UnloadScene("Store");
		    } else if (RALVENIXGameConstants.SettingsOpen) {
		        RALVENIXGameConstants.SettingsOpen = false;
		        Settings.settings.GoBack();
		    } else if (SceneManager.GetActiveScene().name == "ChapterSelect" && !RALVENIXGameConstants.isStoreLoaded) {
		        // If any one of the three popups is open, all three are hidden, so a single press
		        // clears them together.
		        if (ChapterSelect._inst.FreeDriveLockedPopUp.activeInHierarchy ||
		           ChapterSelect._inst.FreeDriveUnLockedPopUp.activeInHierarchy ||
		           ChapterSelect._inst.CongratsPopUp.activeInHierarchy) {
		            ChapterSelect._inst.FreeDriveLockedPopUp.SetActive(false);
		            ChapterSelect._inst.FreeDriveUnLockedPopUp.SetActive(false);
		            ChapterSelect._inst.CongratsPopUp.SetActive(false);
		        }
		        else if (ChapterSelect._inst.permissionPopup.activeInHierarchy) {
		            // While the permission popup is showing, back calls RequestPermission instead
		            // of hiding the popup.
		            ChapterSelect._inst.RequestPermission();
		        } else if (RALVENIXGameConstants.SettingsOpen) {
		            RALVENIXGameConstants.SettingsOpen = false;
		            Settings.settings.GoBack();
		        } else {
		            // gameState is updated together with each scene load, so the static state
		            // matches the scene being requested.
		            RALVENIXGameConstants.gameState = GameStates.INTRO;
		            SceneManager.LoadScene("Intro");
		        }

		    } else if (SceneManager.GetActiveScene().name == "LevelSelect" || SceneManager.GetActiveScene().name == "LevelSelect_missions" || SceneManager.GetActiveScene().name == "LevelSelect_FreeMode" || SceneManager.GetActiveScene().name == "LevelSelect_night" && !RALVENIXGameConstants.isStoreLoaded && (!RALVENIXGameConstants.DailyRewardOpen || !RALVENIXGameConstants.isRewardedScreenOpen || !RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift)) {
		        // In the level-select scenes, Settings closes first, then the daily-reward
		        // overlay. Only when neither is open does back return to ChapterSelect.
		        if (RALVENIXGameConstants.SettingsOpen) {
		            RALVENIXGameConstants.SettingsOpen = false;
		            Settings.settings.GoBack();
		        } else if (RALVENIXGameConstants.DailyRewardOpen) {
		            // All three reward flags are cleared together, whichever of them opened the
		            // DailyReward scene.
		            RALVENIXGameConstants.DailyRewardOpen = false;
		            RALVENIXGameConstants.isRewardedScreenOpen = false;
		            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
		            // Here the banner flag follows isStoreLoaded: false while the store is loaded,
		            // true otherwise.
		            if (RALVENIXGameConstants.isStoreLoaded) {
		                MoPub.showBanner((DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID), false);
		            } else {
		                MoPub.showBanner((DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID), true);
		            }
		            SceneManager.UnloadScene("DailyReward");
		        } else {
		            RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		            SceneManager.LoadScene("ChapterSelect");
		        }
		    } else if (SceneManager.GetActiveScene().name == "GameOver") {
		        // GameOver priority is: daily reward, then store, then feedback panel, then the
		        // car-unlocked popup. Only after those does back return to level select.
		        if (RALVENIXGameConstants.DailyRewardOpen) {
		            RALVENIXGameConstants.DailyRewardOpen = false;
		            RALVENIXGameConstants.isRewardedScreenOpen = false;
		            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
		            SceneManager.UnloadScene("DailyReward");
		        }
		        else if (RALVENIXGameConstants.isStoreLoaded) {
		            RALVENIXGameConstants.isStoreLoaded = false;
		            SceneManager.UnloadScene("Store");
		        }else if (GameOver._inst.FeedbackPanel.activeInHierarchy) {
		            GameOver._inst.FeedbackPanel.SetActive(false);
		        } else if (NewCarUnlocked.instance != null) {
		            if (NewCarUnlocked.instance.CarUnlockPopUpActive) {
		                NewCarUnlocked.instance.CarUnlockPopUpActive = false;
		                SceneManager.UnloadScene("CarUnlocked");
		            }
		        } else {
		            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		            // isMissionMode picks which level-select scene to return to. The Garage
		            // branches below make the same choice.
		            if (RALVENIXGameConstants.isMissionMode) {
		                SceneManager.LoadScene("LevelSelect_missions");
		            } else {
		                SceneManager.LoadScene("LevelSelect");
		            }
		        }
		    } else if (SceneManager.GetActiveScene().name == "Garage" && !RALVENIXGameConstants.isStoreLoaded) {
		        // Either popup being open runs both dismiss calls, LaterCar and LaterColorSlider.
		        if (BaseGarage._inst.CarLockedPopUp.activeInHierarchy || BaseGarage._inst.NotEnoughCoinsSlider.activeInHierarchy) {
		            BaseGarage._inst.LaterCar();
		            BaseGarage._inst.LaterColorSlider();
		        } else if (RALVENIXGameConstants.GarageFromLevelSelect) {
		            // The origin flag is cleared so that a later Garage visit without it falls
		            // through to the ChapterSelect return.
		            RALVENIXGameConstants.GarageFromLevelSelect = false;
		            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		            if (RALVENIXGameConstants.isMissionMode) {
		                SceneManager.LoadScene("LevelSelect_missions");
		            } else {
		                SceneManager.LoadScene("LevelSelect");
		            }
		        }else if (RALVENIXGameConstants.GarageFromLevelEnd) {
		            RALVENIXGameConstants.GarageFromLevelEnd = false;
		            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		            if (RALVENIXGameConstants.isMissionMode) {
		                SceneManager.LoadScene("LevelSelect_missions");
		            } else {
		                SceneManager.LoadScene("LevelSelect");
		            }
		        } else {
		            // While the downloading panel stays active, presses alternate between opening
		            // and closing the cancel confirmation, so back never leaves the Garage during
		            // a download.
		            if (BaseGarage._inst.DownloadingPanel.activeInHierarchy &&
		              !BaseGarage._inst.DownloadingCancelConfirmPanel.activeInHierarchy) {
		                BaseGarage._inst.DownloadingCancelConfirmPanel.SetActive(true);
		            } else if (BaseGarage._inst.DownloadingCancelConfirmPanel.activeInHierarchy) {
		                BaseGarage._inst.DownloadingCancelConfirmPanel.SetActive(false);
		            } else {
		                RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		                SceneManager.LoadScene("ChapterSelect");
		            }
		        }
		    } 
		}
	}

	void OnDestroy()
	{

	}
}
