/*
 * Starts a free-drive session for the chosen mode, or sends the player to the download flow when
 * that mode's content pack is missing. SelectMode maps day and night to pack 0 and snow and rain
 * to pack 1. When the pack is downloaded or in memory, it loads the pack, overlays the Loading
 * scene, records the mode in GameConstants and runs StartLevelDelayed. Otherwise it hands the pack
 * index and a pitch text to the DownloadManager singleton and shows its confirmation popup.
 * Finally the chosen freeModeName is copied onto the scene's DownloadManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FreeMode : MonoBehaviour
{

    public RectTransform myPanel;
    float percentAnim;
    /// <summary>
    /// Which free-drive variant this component starts; SelectMode copies the value into
    /// GameConstants.constants.freeMode before loading.
    /// </summary>
    public enum modes
    {
        day = 0,
        night,
        snow,
        rain,
        roadsignsdaymode,
        none,
    }
    public modes Modes;
    /// <summary>
    /// Numbered like DownloadManager's private enum, because only the int value crosses over
    /// through SetDownloadPack.
    /// </summary>
    enum DOWNLOAD_ASSET_TYPE
    {
        PACK_1 = 0,
        PACK_2,
        PACK_3,

        ASSET_TYPE_NONE
    }

    DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

    public LevelPackManager levelPackManager;

    public DownloadManager downloadManager;
    public string freeModeName;
    void Start()
    {
        Debug.Log("FreeMode Start");
        // Enlarges the panel by 1.2 on Android phones; skipped when no panel is assigned.
        if(myPanel != null && GameConstants.isAndroidPhone)
            myPanel.localScale = Vector2.one * 1.2f;
    }

    void Update()
    {

    }

    public void SelectMode()
    {
        // Default name. Night, snow and rain overwrite it only after their override check, and
        // roadsignsdaymode keeps "day".
        freeModeName = "day";

        if(Modes == modes.day)
        {
            // With overrideAssetBundles set, the scene starts without touching any pack. The early
            // return also skips copying freeModeName to DownloadManager at the end.
            if(MainMenu.menu.overrideAssetBundles)
            {
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.day;
                StartCoroutine(StartLevelDelayed("free", "cityday"));

                return;
            }
            // Pack 0 is ready, so load it and start the level. A status other than these four
            // falls through with no action.
            if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED ||
                LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
                LevelPackManager.Instance.LoadBundleFromCacheInv((int) assetType);
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.day;
                StartCoroutine(StartLevelDelayed("free", "cityday"));
            }
            else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED||
                LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
            {
                // Not downloaded yet, or still downloading: hand pack 0 to DownloadManager and let
                // the player confirm in its popup.
                assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
                DownloadManager.Instance.SetDownloadPack((int) assetType);
                DownloadManager.Instance.downloadText.text = "Explore and drive around 2 connecting cities!";
                DownloadManager.Instance.downloadConfirmationPopUp.gameObject.SetActive(true);
            }
        }
        else if(Modes == modes.night)
        {
            if(MainMenu.menu.overrideAssetBundles)
            {
                Application.LoadLevelAdditive("Loading");
				GameConstants.constants.freeMode = modes.night;
				StartCoroutine(StartLevelDelayed("free night", "citynight"));

                return;
            }
            freeModeName = "night";
            // Night uses the same pack 0 as day, with the same download pitch; only the scene
            // names differ.
            if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADED ||
                LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
                LevelPackManager.Instance.LoadBundleFromCacheInv((int) assetType);
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.night;
				 StartCoroutine(StartLevelDelayed("free night", "citynight"));
            }
            else if(LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.NOT_DOWNLOADED||
                LevelPackManager.Instance.GetPackStatus(0) == LevelPackManager.Instance.IS_DOWNLOADING)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_1;
                DownloadManager.Instance.SetDownloadPack((int) assetType);
                DownloadManager.Instance.downloadText.text = "Explore and drive around 2 connecting cities!";
                DownloadManager.Instance.downloadConfirmationPopUp.gameObject.SetActive(true);
            }
        }
        else if(Modes == modes.snow)
        {
            if(MainMenu.menu.overrideAssetBundles)
            {
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.snow;
				StartCoroutine(StartLevelDelayed("free snow", "citysnowday"));
                return;
            }
            freeModeName = "snow";
            // Snow and rain both depend on pack 1.
            if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADED ||
                LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
                LevelPackManager.Instance.LoadBundleFromCacheInv((int) assetType);
                // Snow sets theme 5 and makes sure the PlayerPrefs key Level101 is at least 1. The
                // value is only ever raised here, never lowered.
                GameConstants.themeNumber = 5;
                if(PlayerPrefs.GetInt("Level101") < 1)
                {
                    PlayerPrefs.SetInt("Level101", 1);
                }
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.snow;
				StartCoroutine(StartLevelDelayed("free snow", "citysnowday"));
            }
            else if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.NOT_DOWNLOADED||
                LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADING)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
                DownloadManager.Instance.SetDownloadPack((int) assetType);
                DownloadManager.Instance.downloadText.text = "Drive in different weather conditions!\nTryout Snow and Rain chapters.";
                DownloadManager.Instance.downloadConfirmationPopUp.gameObject.SetActive(true);
            }
        }
        else if(Modes == modes.rain)
        {
            if(MainMenu.menu.overrideAssetBundles)
            {
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.rain;
				StartCoroutine(StartLevelDelayed("free rain", "citydayrain"));
                return;
            }
            freeModeName = "rain";
            if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADED ||
                LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
                LevelPackManager.Instance.LoadBundleFromCacheInv((int) assetType);
                // Rain mirrors snow with theme 4 and the key Level81.
                GameConstants.themeNumber = 4;
                if(PlayerPrefs.GetInt("Level81") < 1)
                {
                    PlayerPrefs.SetInt("Level81", 1);
                }
                Application.LoadLevelAdditive("Loading");
                GameConstants.constants.freeMode = modes.rain;
				StartCoroutine(StartLevelDelayed("free rain", "citydayrain"));
            }
            else if(LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.NOT_DOWNLOADED||
                LevelPackManager.Instance.GetPackStatus(1) == LevelPackManager.Instance.IS_DOWNLOADING)
            {
                assetType = DOWNLOAD_ASSET_TYPE.PACK_2;
                DownloadManager.Instance.SetDownloadPack((int) assetType);
                DownloadManager.Instance.downloadText.text = "Drive in different weather conditions!\nTryout Snow and Rain chapters.";
                DownloadManager.Instance.downloadConfirmationPopUp.gameObject.SetActive(true);
            }
        }
        else if(Modes == modes.roadsignsdaymode)
        {
            // Road signs needs no pack, so it loads directly whether or not overrideAssetBundles
            // is set.
            Application.LoadLevelAdditive("Loading");
            GameConstants.constants.freeMode = modes.roadsignsdaymode;
            StartCoroutine(StartLevelDelayed("freeRoadSigns", "roadsigns"));
        }

        // Reached by every branch except the override returns, so DownloadManager holds the name
        // set by the last such selection.
        FindObjectOfType<DownloadManager>().freeModeName = freeModeName;
    }

    /// <summary>
    /// Waits 0.1 seconds, then loads the scenario scene non-additively, replacing the loaded
    /// scenes. Only after that finishes does it add the level scene on top. For example, day loads
    /// cityday and then adds free.
    /// </summary>
    IEnumerator StartLevelDelayed(string level, string _scenarios)
    {
        yield return new WaitForSeconds(0.1f);
        yield return Application.LoadLevelAsync(_scenarios);
        Application.LoadLevelAdditive(level);
    }
}
