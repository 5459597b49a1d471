/*
 * Drives the pack-download popups for free mode. SetDownloadPack stores a pack index, and
 * StartDownload opens the progress panel and asks LevelPackManager to load that pack. Update then
 * polls the pack's status every frame to animate the bar. A repeating CheckProgress call every ten
 * seconds compares the reported progress with the static LevelPackManager.previousProgress and
 * cancels the download when it has not moved. AssetBundleDownloadSucceed and CancelDownloadConfirm
 * end the flow, and Escape steps back through the popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadManager : MonoBehaviour
{

    private static DownloadManager instance;

    public static DownloadManager Instance
    {
        get
        {
            // Searches the scene on first use and caches the result; while no DownloadManager
            // exists it returns null and searches again on the next read.
            if (instance == null)
            {
                instance = (DownloadManager)FindObjectOfType(typeof(DownloadManager));
            }

            return instance;
        }
    }

    /// <summary>
    /// Cast to int, these are LevelPackManager pack indices 0 to 2; ASSET_TYPE_NONE (3) means no
    /// pack is chosen, and Update skips polling then.
    /// </summary>
    private enum DOWNLOAD_ASSET_TYPE
    {
        PACK_1 = 0,
        PACK_2,
        PACK_3,

        ASSET_TYPE_NONE
    }

    private DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;
    /// <summary>
    /// Fake progress ramp in percent, grown by ShowDownloadingProgress and set back to 0 only in
    /// CancelDownloadConfirm.
    /// </summary>
    float percentAnim;
    public LevelPackManager levelPackManager;
    public GameObject downloadingPanelPopup;
    public GameObject downloadConfirmationPopUp, downloadCancelConfirmationPopUp, downloadCompletePopup;
    public Slider downloadProgressBar;
    public Text downloadPercentText;
    public Text downloadText;
    public string freeModeName;

    void Start()
    {

    }

    void Update()
    {
        if(assetType != DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE) {
            if(LevelPackManager.Instance.GetPackStatus((int) assetType) == LevelPackManager.Instance.IS_DOWNLOADING) {
                ShowDownloadingProgress(LevelPackManager.Instance.DloadProgress((int) assetType));
            }    
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // All three cases need a free-mode download. Escape closes the confirmation popup,
            // opens the cancel prompt over the progress panel, or confirms the cancel if that
            // prompt is already up.
            if(MainMenu.FreeModeDownload && downloadConfirmationPopUp.activeInHierarchy)
            {
                CloseDownloadConfirmationPopUp();
            }
            else if(MainMenu.FreeModeDownload && downloadingPanelPopup.activeInHierarchy && !downloadCancelConfirmationPopUp.activeInHierarchy)
            {
                CancelDownloadPopup();
            }
            else if(MainMenu.FreeModeDownload && downloadingPanelPopup.activeInHierarchy && downloadCancelConfirmationPopUp.activeInHierarchy)
            {
                CancelDownloadConfirm();
            }
        }
    }


    public void SetDownloadPack(int packIndex)
    {
        
        // The int is cast as is, so callers must use the same pack numbering; for example, 1
        // selects PACK_2.
        assetType = (DOWNLOAD_ASSET_TYPE)packIndex;
        Debug.Log("packIndex " + packIndex);
        Debug.Log("assetType " + assetType);
    }
    public  void StartDownload()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("StartDownload " + assetType);
            downloadingPanelPopup.gameObject.SetActive(true);
            downloadConfirmationPopUp.gameObject.SetActive(false);
            // Cancelling first stops a second tap from stacking another watchdog; the first check
            // runs after 10 seconds, then every 10.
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
		Debug.Log("AssetBundleDownloadSucceed 0 " + assetType);
        // Stops the stall check so it cannot cancel a download that has already finished.
        CancelInvoke("CheckProgress");
		Debug.Log("cancel CheckProgress " + assetType);
		downloadCancelConfirmationPopUp.gameObject.SetActive(false);
		Debug.Log("AssetBundleDownloadSucceed 1 " + assetType);
		downloadingPanelPopup.gameObject.SetActive(false);
		Debug.Log("AssetBundleDownloadSucceed 2 " + assetType);
		downloadCompletePopup.gameObject.SetActive(true);
		Debug.Log("AssetBundleDownloadSucceed 3 " + assetType);
        DownloadComplete();
    }

    void DownloadComplete()
    {

    }

    void ShowDownloadingProgress(float percent)
    {
        // A progress of -1 tells the pack manager to cancel, but the display below still runs for
        // this frame.
        if (percent == -1)
        {
            LevelPackManager.Instance.CancelDownload((int) assetType);
        }

		// Up to 70 the bar climbs 0.4 per frame regardless of real progress, about 176 frames from
		// 0. Past that it shows percentAnim plus 30 times the reported progress, e.g. 70.4 + 0.5 *
		// 30 = 85.4.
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
        // A value unchanged since ten seconds ago counts as a stall: stop polling, cancel and
        // warn. Otherwise store it for the next check. previousProgress is static, so
        // LevelSelection's check shares this slot.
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

    public  void CancelDownloadConfirm()
    {
        percentAnim = 0;
        downloadCancelConfirmationPopUp.gameObject.SetActive(false);
        CancelInvoke("CheckProgress");
        downloadingPanelPopup.gameObject.SetActive(false);
        LevelPackManager.Instance.CancelDownload((int) assetType);

    }

    public void CancelDownloadPopup()
    {
        downloadCancelConfirmationPopUp.gameObject.SetActive(true);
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

}
