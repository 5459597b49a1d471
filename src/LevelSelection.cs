/*
 * Runs a chapter's level-select screen: a pager that shows one entry of panels at a time. It also
 * holds a copy of the pack-download popups, with the same progress ramp and ten-second stall check
 * as DownloadManager. While enabled it listens to every Unity log message. When a scene fails to
 * load because of build settings or an unloaded AssetBundle, it shows an Android alert whose
 * buttons send the player back to mode selection. Update tells MainMenu whether a download popup
 * is open and handles Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{

    public GameObject nextButton;
    public GameObject prevButton;

    public GameObject[] panels;

    /// <summary>
    /// Index of the visible panel; it stays inside panels because next is hidden on the last panel
    /// and prev on the first.
    /// </summary>
    private int currentPanel;
    public Text starsCount;

    public enum chapter_select
    {
        Licence = 0,
        Basement,
        Cartest,
        City,
        Rain,
        Snow,
        RoadSigns,
        NewCity1,
        NewCity2,
        NewCity3,
    }

    public chapter_select Chapters;
    public string scenario = "citynight";

    private enum DOWNLOAD_ASSET_TYPE
    {
        PACK_1 = 0,
        PACK_2,
        PACK_3,

        ASSET_TYPE_NONE
    }

    /// <summary>
    /// Suffix for the ChapterViewed PlayerPrefs key written in Start.
    /// </summary>
    public string playerPrefsNameForBlip;

    DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

    public LevelPackManager levelPackManager;

    public GameObject downloadingPanelPopup;
    public Slider downloadProgressBar;
    public Text downloadPercentText;
    public Text downloadText;
    /// <summary>
    /// Last log message and stack trace passed to HandleLog.
    /// </summary>
    public string output = string.Empty;
    public string stack = string.Empty;
    float percentAnim;
    public GameObject downloadConfirmationPopUp, downloadCancelConfirmationPopUp, downloadCompletePopup;

    void Start()
    {
        if(downloadText != null)
        {
            downloadText.text = "Perfect your driving skills with more practice levels!";
        }

        currentPanel = 0;

        // The screen starts on panel 0, so there is nothing to go back to; with one panel or none,
        // there is nothing ahead either.
        prevButton.SetActive(false);
        
        if(panels.Length <= 1)
        {
            nextButton.SetActive(false);
        }

        // Marks this chapter as viewed under ChapterViewed plus the suffix, each time the screen
        // starts.
        PlayerPrefs.SetInt("ChapterViewed"+playerPrefsNameForBlip, 1);
    }

    public void UpdateStars()
    {
    }

    void OnEnable()
    {
        // Paired with OnDisable so the log hook lives only while this screen is enabled; passing
        // null there removes the handler.
        Application.RegisterLogCallback(HandleLog);
    }
    
    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace; 
        Debug.Log("HandleLog output " + output + "stack " + stack);
        // Matches Unity's message for a scene that could not be loaded. Removing the handler
        // before adding it keeps one subscription however often the message is logged.
        if(output.Contains("couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."))
        {
            Prime31.EtceteraAndroid.showAlert("Oops! We’re stuck in a traffic jam.","This can happen if there is insufficient space on your device, or there is an error with the downloads. \n Tap Reset to clear downloads and try again.", "Reset", "Not Now");
            Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheIntro;
            Prime31.EtceteraAndroidManager.alertButtonClickedEvent += TakeUserToTheIntro;
        }
        
    }

    void Update()
    {
        if(assetType != DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE) {
            if(LevelPackManager.Instance.GetPackStatus((int) assetType) == LevelPackManager.Instance.IS_DOWNLOADING) {
                ShowDownloadingProgress(LevelPackManager.Instance.DloadProgress((int) assetType));
            }    
        }

        // Leaves level select only when no EarnFreeStars object exists and none of the three
        // download popups is showing, so Escape does not close the screen under an open dialog.
        if(Input.GetKeyDown(KeyCode.Escape) && FindObjectOfType<EarnFreeStars>() == null && downloadConfirmationPopUp != null && !downloadConfirmationPopUp.activeInHierarchy && !downloadingPanelPopup.activeInHierarchy && !downloadCancelConfirmationPopUp.activeInHierarchy)
        {
            MainMenu.menu.BackFromLevelselection();
        }

        // Each frame, downloadingContentFromLevelSelect follows whether any of the three popups is
        // active itself.
        if(downloadConfirmationPopUp != null)
        {
            if(downloadConfirmationPopUp.activeSelf || downloadCancelConfirmationPopUp.activeSelf || downloadCompletePopup.activeSelf)
            {
                MainMenu.menu.downloadingContentFromLevelSelect = true;
            }
            else
            {
                MainMenu.menu.downloadingContentFromLevelSelect = false;
            }
        }
    }

    void TakeUserToTheIntro(string text)
    {
        // Unsubscribes first so the handler fires once per alert. Reset and Not Now both reload
        // scene 0, add Garage and set mode selection as the current scene; only Reset also cancels
        // the pack download. Any other button text does nothing.
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheIntro;
        if(text == "Reset")
        {
            Debug.Log("assetType " + (int) assetType);
            LevelPackManager.Instance.CancelDownload((int) assetType);
            GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
            Application.LoadLevel(0);
            Application.LoadLevelAdditive("Garage");
            
        }else if(text == "Not Now"){
            GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
            Application.LoadLevel(0);
            Application.LoadLevelAdditive("Garage");
        }
    }

    /// <summary>
    /// Assumes a next panel exists. For example, with 3 panels, moving from 1 to 2 reaches Length -
    /// 1 and hides the next button.
    /// </summary>
    public void NextPanel()
    {
        prevButton.SetActive(true);

        panels[currentPanel].SetActive(false);
        panels[++currentPanel].SetActive(true);

        if(currentPanel == panels.Length - 1)
        {
            nextButton.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of NextPanel; reaching index 0 hides the prev button, so the index never goes below
    /// 0.
    /// </summary>
    public void PrevPanel()
    {
        nextButton.SetActive(true);

        panels[currentPanel].SetActive(false);
        panels[--currentPanel].SetActive(true);

        if(currentPanel == 0)
        {
            prevButton.SetActive(false);
        }
    }

    public void Back()
    {
        Application.LoadLevelAdditive("Loading");
        Application.LoadLevel("Chapters");
    }

    public void GoToGarage()
    {
        Application.LoadLevel("Car Select Menu");
    }

    public void GoToMainMenu()
    {
        Application.LoadLevel(0);
        Application.LoadLevelAdditive("Garage");
    }

    /// <summary>
    /// Opens Settings additively only when LevelSelectionAnim.canSwitch allows it, and records that
    /// the player came from the levels screen.
    /// </summary>
    public void OpenSettings()
    {
        if(LevelSelectionAnim.canSwitch)
        {
            GameConstants.fromScreen = "levels";
            Application.LoadLevelAdditive("Settings");
        }
    }

    public  void StartDownload()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            downloadingPanelPopup.gameObject.SetActive(true);
            downloadConfirmationPopUp.gameObject.SetActive(false);
            // Cancelling first stops a second watchdog from stacking; checks run every 10 seconds
            // after a 10-second delay.
            CancelInvoke("CheckProgress");
            InvokeRepeating("CheckProgress", 10, 10);
            LevelPackManager.Instance.LoadBundleFromCacheInv((int) assetType);
        }
        else
        {

            Prime31.EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
        }
        
    }

    public  void AssetBundleDownloadSucceed()
    {
        CancelInvoke("CheckProgress");
        downloadCancelConfirmationPopUp.gameObject.SetActive(false);
        downloadingPanelPopup.gameObject.SetActive(false);
        downloadCompletePopup.gameObject.SetActive(true);
        
        DownloadComplete();
    }

    void DownloadComplete()
    {

    }
    
    public void CancelDownloadPopup()
    {
        downloadCancelConfirmationPopUp.gameObject.SetActive(true);
    }

    public  void CancelDownloadConfirm()
    {
        // Without the combo purchase, cancelling clears MainMenu's overrideAds flag before closing
        // the popups and cancelling the pack.
        if(!GameConstants.ComboPurchased)
        {
            MainMenu.menu.overrideAds = false;
        }
		downloadCancelConfirmationPopUp.gameObject.SetActive(false);
        percentAnim = 0;
        CancelInvoke("CheckProgress");
        downloadingPanelPopup.gameObject.SetActive(false);
        LevelPackManager.Instance.CancelDownload((int) assetType);
        
    }

    void ShowDownloadingProgress(float percent)
    {
        if (percent == -1)
        {
            LevelPackManager.Instance.CancelDownload((int) assetType);
        }
		// Same ramp as DownloadManager: +0.4 per frame up to 70, then percentAnim plus 30 times
		// the reported progress.
		if(percentAnim <= 70) {
			percentAnim += 0.4f;
            downloadProgressBar.value = percentAnim;
            downloadPercentText.text = percentAnim.ToString("F2") + "%";
		} else {
			downloadProgressBar.value = (percentAnim + percent * 30);
			downloadPercentText.text = ((percentAnim + percent * 30)).ToString("F2") + "%";
		}
       
    }

    void CheckProgress()
    {
        // Progress unchanged across a ten-second interval counts as a stall. The static
        // previousProgress is shared with DownloadManager's check.
        if (LevelPackManager.previousProgress == LevelPackManager.Instance.DloadProgress((int) assetType))
        {
            CancelInvoke("CheckProgress");
            Debug.Log("download error");
            CancelDownloadConfirm();
            Prime31.EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
        }
        else
        {
            LevelPackManager.previousProgress = LevelPackManager.Instance.DloadProgress((int) assetType);
        }
       
    }

    public void CloseDownloadConfirmationPopUp()
    {
        // Declining switches the main menu to the mode-selection screen; with the combo purchased,
        // the popup itself stays active.
        MainMenu.menu.carSelect.enabled = false;
		MainMenu.menu.mainMenu.SetActive(false);
		MainMenu.menu.levelSelect.SetActive(false);
		MainMenu.menu.modeselctionscreen.SetActive(true);
		GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
        if(!GameConstants.ComboPurchased)
        {
            downloadConfirmationPopUp.gameObject.SetActive(false);
		}
    }

    public void CloseDownloadCancelConfirmationPopUp()
    {
        downloadCancelConfirmationPopUp.gameObject.SetActive(false);
    }
    public void CloseDownloadCompletePopup()
    {
        downloadCompletePopup.gameObject.SetActive(false);
    }
}
