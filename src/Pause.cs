/*
 * Drives the pause overlay, a scene loaded additively over gameplay and unloaded by Resume. Awake
 * mutes the GameManager audio, shows the free-drive or normal panel, stops any police siren and
 * fills the sliders from RALVENIXGameConstants; Resume undoes each of these steps and restores
 * banners. Quit, restart and garage actions open a confirmation panel first. Yes leaves the level,
 * while No or Escape brings back the panel that matches the mode.
 */
using UnityEngine;
using ALLATRO;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class Pause : MonoBehaviour {

	public GameObject reallyWantToQuitPanel ;
	public GameObject reallyWantToRestartPanel ;
	public GameObject reallyWantToGoToGaragePanel;
	public static bool inPause;
	public static Pause pause = null;
	public Text areYouSureQuitText;
	public GameObject pausePanel;
	public GameObject pausePanelFreeDrive ;

	public string[] quitTextOptions = {"", ""};

	/// <summary>
	/// Set by Home and read by Yes, which then goes to chapter select instead of level select; both
	/// Yes and No clear it.
	/// </summary>
	public bool OnClickedLevelHome ;

	public Slider sensitivitySlider;

	public GameObject CarUnlockBlip;
	public Image CarOnGarageBtn;
	public Slider sfxSlider;
    public Slider musicSlider;

	void Awake(){
		pause = this ;
		GameManager.gameManager.GetComponent<AudioSource> ().enabled = false;
		inPause = true;
		if(GameManager.gameManager.isFreeMode)
		{
			pausePanelFreeDrive.SetActive(true);
		}
		else 
		{
			pausePanel.SetActive(true) ;

		}
		
		// Sensitivity is stored per car under "sensitivity" plus the CurrentCar name and defaults
		// to 1. The int cast truncates, so a stored 2.9 reads back as 2.
		RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat ("sensitivity" + PlayerPrefs.GetString ("CurrentCar"),1.0f);
		
		sensitivitySlider.GetComponent<Slider>().value = RALVENIXGameConstants.tiltSensitivity;
		
		// Silences the siren while paused; Resume plays it again under the same check.
		if ( (FindObjectOfType(typeof(Cars))!=null) && (FindObjectOfType(typeof(Cars)) as Cars).PoliceSiren !=null)
		{
			(FindObjectOfType(typeof(Cars)) as Cars).PoliceSiren.Stop();
		}

		sfxSlider.value = RALVENIXGameConstants.sfx;
        musicSlider.value = RALVENIXGameConstants.music;
        if (RALVENIXGameConstants.CarUnlockBlip)
        {
            CarUnlockBlip.SetActive(true);
        }
        else
        {
            CarUnlockBlip.SetActive(false);
        }
        // Integer Random.Range excludes its upper bound, so one of the resources "1" to "4" is
        // shown.
        CarOnGarageBtn.sprite = GetSpriteFromResources(Random.Range(1,5).ToString());
	}
	
	Sprite GetSpriteFromResources(string name){
		Texture2D texture = Resources.Load(name) as Texture2D;
		Sprite newSprite =  Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),
			new Vector2(0.5f,0.5f),100.0f);
		return newSprite;
	}

	/// <summary>
	/// Saves under the current car's key, so each car keeps its own sensitivity; a slider value of
	/// 3.6 is saved as 3.
	/// </summary>
	public void ChangeSensitivity() {
		RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySlider.GetComponent<Slider> ().value ;
		PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();
		GAHelper.LogEvent("Tilt Sensitivity", "Tapped");
	}

	void OnDestroy(){
	}

	/// <summary>
	/// Reverses Awake: audio back on, time scale set to 1, on-screen UI shown and siren resumed.
	/// </summary>
	public void Resume() {
		UIManager.IsEscapePause = false;
		GameManager.gameManager.GetComponent<AudioSource> ().enabled = true;
		Time.timeScale = 1 ;
		UIManager.ui.onScreenUIPanel.SetActive(true);
		inPause = false;
		if ((FindObjectOfType(typeof(Cars))!=null) && (FindObjectOfType(typeof(Cars)) as Cars).PoliceSiren !=null)
		{
			(FindObjectOfType(typeof(Cars)) as Cars).PoliceSiren.Play();
		}
		// && binds tighter than ||, so the banner flag is tested together with each of the two
		// scene names. Phones and tablets use separate banner IDs.
		if (RALVENIXGameConstants.IsInGameBannerOn == 1 && SceneManager.GetActiveScene().name=="roadsigns" || RALVENIXGameConstants.IsInGameBannerOn == 1 && SceneManager.GetActiveScene().name=="roadsigns_dusk")
		{
			if(DeviceSize.isPhone()){
				MoPub.showBanner(RALVENIXGameConstants.mopubBannerPhoneID, true);
			}else{
				MoPub.showBanner(RALVENIXGameConstants.mopubBannerTabID, true);
			}
		}
		if (RALVENIXGameConstants.IsInGameBannerNight == 1)
		{
			if(SceneManager.GetActiveScene().name=="roadsigns_night"){
				if(DeviceSize.isPhone()){

					MoPub.showBanner(RALVENIXGameConstants.mopubBannerPhoneID, true);
					
				}else{
					
					MoPub.showBanner(RALVENIXGameConstants.mopubBannerTabID, true);
					
				}
				
			}
			
		}
		// Unloads the additive Pause scene only after the game state has been restored.
		SceneManager.UnloadScene("Pause");
	}

	/// <summary>
	/// Shares the quit panel with LevelSelect; only the flag set here changes where Yes goes.
	/// </summary>
	public void Home() {
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true) ;
		print("here");
		OnClickedLevelHome = true;
	}

	public void LevelSelect() {
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true) ;
	}

	public void Yes(){
		
		Dictionary<string,string> eventClickPoperties = new Dictionary<string, string>();
		eventClickPoperties.Add("Property","Pause Screen");
		
		// Time scale is global and is kept across scene loads, so it is reset to 1 before leaving
		// the paused level.
		Time.timeScale = 1;
		
		//true if user click on home button
		if(OnClickedLevelHome){
			
			OnClickedLevelHome = false;
            RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
            RALVENIXAdHelper.CheckForInterstitial();

			if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
				SceneManager.LoadScene("LevelSelect_Seasons");
			else 
				SceneManager.LoadScene("ChapterSelect");
		}
		//load to level select
		else{
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXAdHelper.CheckForInterstitial();
            // Each chapter mode has its own level-select scene; any mode not listed falls back to
            // LevelSelect.
            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
                SceneManager.LoadScene("LevelSelect_night");
            else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES)
                SceneManager.LoadScene("LevelSelect_missions");
            else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.FREE)
                SceneManager.LoadScene("LevelSelect_FreeMode");
            else
                SceneManager.LoadScene("LevelSelect");
                
		}		
	}

	/// <summary>
	/// Closes the quit dialog and shows again only the pause panel that matches free or normal
	/// mode.
	/// </summary>
	public void No() {
		pausePanel.SetActive(true) ;
		reallyWantToQuitPanel.SetActive(false);

		OnClickedLevelHome = false;
		if(GameManager.gameManager.isFreeMode)
		{
			pausePanelFreeDrive.SetActive(true);
			pausePanel.SetActive(false);
		}
		else 
		{
			pausePanelFreeDrive.SetActive(false);
			pausePanel.SetActive(true) ;

		}

	}

	public void Restart(){
		pausePanel.SetActive(false);
		reallyWantToRestartPanel.SetActive(true) ;
	}
	
	public void RestartYes() {
		// Night is checked before the mission flag, so a night level always logs as Night.
		if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT){
			GAHelper.LogEvent("Replay Level Night " + GameManager.gameManager.thisLevelNumber,"Tapped");
		}else if(RALVENIXGameConstants.isMissionMode){
			GAHelper.LogEvent("Replay Level Mission " + GameManager.gameManager.thisLevelNumber,"Tapped");
		}else{
			GAHelper.LogEvent("Replay Level Academy " + GameManager.gameManager.thisLevelNumber,"Tapped");
		}
		// Free drive restarts through its own LevelDataManager call; other modes replay
		// thisLevelNumber.
		if(!GameManager.gameManager.isFreeMode)
		{
			LevelDataManager.instance.RestartLevel(GameManager.gameManager.thisLevelNumber);
			
		}
		else if(GameManager.gameManager.isFreeMode)
		{
			LevelDataManager.instance.RestartFreeDrive();
		}
	}
	
	public void RestartNo() {
		pausePanel.SetActive(true) ;
		reallyWantToRestartPanel.SetActive(false);
		
		if(GameManager.gameManager.isFreeMode)
		{
			pausePanelFreeDrive.SetActive(true);
			pausePanel.SetActive(false);
		}
		else 
		{
			pausePanelFreeDrive.SetActive(false);
			pausePanel.SetActive(true) ;
			
		}
		
	}

	/// <summary>
	/// Settings is loaded additively before the Pause scene is unloaded. Time resumes only if Pause
	/// was actually loaded.
	/// </summary>
	public void OpenSettings(){
		
		Dictionary<string,string> eventClickPoperties = new Dictionary<string, string>();
		eventClickPoperties.Add("Property","Pause Screen");

		Application.LoadLevelAdditive("Settings");
		UIManager.ui.onScreenUIPanel.SetActive(false);
		if(GetLoadedSceneByName("Pause"))
		{
			SceneManager.UnloadScene("Pause");
			Time.timeScale = 1 ;
		}
	}
	
	public bool GetLoadedSceneByName(string name){
		for(int i = 0;i<SceneManager.sceneCount;i++){
			if(SceneManager.GetSceneAt(i).name == name)
				return true;
		}
		return false;
	}

	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape first closes an open quit or restart confirmation. Only when neither is open
			// does it resume, and only if the pause came from Escape.
			if (reallyWantToQuitPanel.activeSelf||reallyWantToRestartPanel.activeSelf)
			{
				reallyWantToQuitPanel.SetActive(false);
				reallyWantToRestartPanel.SetActive(false);
				
				if(GameManager.gameManager.isFreeMode)
				{
					pausePanelFreeDrive.SetActive(true);
					pausePanel.SetActive(false);
				}
				else 
				{
					pausePanelFreeDrive.SetActive(false);
					pausePanel.SetActive(true) ;

				}
			}
			else if (UIManager.IsEscapePause)
			{
				Resume();
				UIManager.IsEscapePause = false;
			}
		}
	}

	public void UpdateSFX(){
		RALVENIXGameConstants.sfx = sfxSlider.value;
        // The new level is stored first, then UpdateVolume is called on every active ControlSFX
        // found; if none are found, the stored value is simply kept.
        ControlSFX[] control = (ControlSFX[])FindObjectsOfType(typeof(ControlSFX));
        if(control.Length > 0)
		{
            for (int i = 0; i < control.Length; i++)
			{
				control[i].UpdateVolume();
			}
		}
	}
	public void UpdateMusic(){

		// Same flow as UpdateSFX, for ControlMusic and the music level.
		RALVENIXGameConstants.music = musicSlider.value;
        ControlMusic[] control = (ControlMusic[])FindObjectsOfType(typeof(ControlMusic));
        if (control.Length > 0)
        {
            for (int i = 0; i < control.Length; i++)
            {
                control[i].UpdateVolume();
            }
        }
    }

	public void AskGoToGarage(){
		// Opens over the pause panel without hiding it; GoToGarageNo closes only this panel.
		reallyWantToGoToGaragePanel.SetActive(true);
	}

	public void GoToGarageYes(){
		// As in Yes, time runs again and the pause ends before the level is left.
		Time.timeScale = 1;
		inPause = false;
		// Loads Garage in single mode, which replaces the level and this overlay.
		SceneManager.LoadScene("Garage");
	}

	public void GoToGarageNo(){
		reallyWantToGoToGaragePanel.SetActive(false);
	}	
}
