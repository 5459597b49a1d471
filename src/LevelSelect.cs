/*
 * Runs the level-select screens. Start and Update keep the coin label, the car-unlock marker and a
 * random garage car picture current. Start also opens the daily-reward scene on top while
 * currentDay is under 30 and closes a leftover Pause scene. StartLevel turns a level button's name
 * into a number, gates levels past the grace count on connectivity, then shows the Loading scene
 * and hands off to StartSceneCo. StartSceneCo replaces everything with a road scene and adds the
 * level on top. The rest handles free drive and the coin-priced fog and snow unlocks, all through
 * the shared static game state and P31Prefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Prime31;
using System;
using UnityEngine.UI;
using GooglePlayGames;

public class LevelSelect : MonoBehaviour {

	public Text coinBalance;

	public GameObject CarUnlockBlip;

	public Image CarOnGarageBtn;

	/// <summary>
	/// Static, so it outlives scene loads; it holds the DriveMode last passed to OpenFreeDrive.
	/// </summary>
	public static int FreeDriveRestartNumber;

	public Text gracePlayMsg;

	public GameObject noInternetPopup;

	public GameObject fogUnlockedPopUp;
	public GameObject fogLockedPopUp;
	public Text fogRequiredCoinsText;
	public Text fogTotalCoinsText;
	public Text fogRequiredCoinsLocked;
	public GameObject fogCongratsPopUp;

	public GameObject snowUnlockedPopUp;
	public GameObject snowLockedPopUp;
	public Text snowRequiredCoinsText;
	public Text snowTotalCoinsText;
	public Text snowRequiredCoinsLocked;
	public GameObject snowCongratsPopUp;

	void Awake ()
	{
	}

	void Start ()
	{
		print ("current Date " + DateMaster.instance.returnDays());

		gracePlayMsg.text = RALVENIXGameConstants.Grace_plays_message;


		// GetInt gives 0 for a missing key, so early visits open the reward scene. It loads
		// additively so level select stays underneath.
		if (PlayerPrefs.GetInt ("currentDay") < 30) {
			RALVENIXGameConstants.DailyRewardOpen = true;
			SceneManager.LoadScene ("DailyReward", LoadSceneMode.Additive);
		}

		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();

		// The integer Random.Range excludes its upper bound, so this picks a Resources texture
		// named "1" to "4".
		CarOnGarageBtn.sprite = GetSpriteFromResources (UnityEngine.Random.Range (1, 5).ToString ());

		// A Pause scene left loaded additively from gameplay is removed here and time is resumed.
		if (GetLoadedSceneByName ("Pause")) {
			SceneManager.UnloadScene ("Pause");
			Time.timeScale = 1;
		}

		Time.timeScale = 1;
	}




	/// <summary>
	/// Scans every loaded scene by name and returns false when none matches, including when only
	/// one scene is loaded.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for(int i =0; i < SceneManager.sceneCount; i++)	{
			if(SceneManager.GetSceneAt(i).name == name) {
				return true;
			}
		}

		return false;
	}

	Sprite GetSpriteFromResources(string name)
	{
		// The named asset must exist in Resources as a Texture2D, or spriteTexture is null. The
		// sprite covers the whole texture with a centred pivot at 100 pixels per unit.
		Texture2D spriteTexture = Resources.Load(name) as Texture2D;
		Sprite s = Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2 (0.5f, 0.5f), 100.0f);
		return s;
	}

	void Update()
	{
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();

		if (RALVENIXGameConstants.CarUnlockBlip) {
			CarUnlockBlip.SetActive (true);
		} else {
			CarUnlockBlip.SetActive (false);	
		}
	}

	public void StartLevel(string levelName)
	{
		// Stays empty if curMode is none of the four modes handled below.
		string levelno = string.Empty;

		// For example, in CAREER "Level_1_12" becomes "12". The SEASONS branch strips both the fog
		// and snow prefixes, so one branch serves both seasons.
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CAREER) {
			levelno =  levelName.Replace ("Level_1_",  string.Empty).Trim();
		} 
		else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES) {
			levelno =  levelName.Replace ("Mission_1_",  string.Empty).Trim();
		} 
		else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT) {
			levelno =  levelName.Replace ("Night_1_",  string.Empty).Trim();
		}
		else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS) {
			levelno =  levelName.Replace ("Fog_1_",  string.Empty).Replace ("Snow_1_",  string.Empty).Trim();
		}

		print ("String replace " + levelno);


		// There are three outcomes. Above Grace_plays and offline shows the popup. Above
		// Grace_plays and online starts the level. At or below Grace_plays starts regardless of
		// connectivity. With Grace_plays = 5, level 7 offline shows the popup and level 3 offline
		// starts.
		if (int.Parse (levelno) > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable) 
		{
			noInternetPopup.SetActive (true);
			GAHelper.LogEvent ("Grace Play - Popup Shown", "Tapped");
			RALVENIXGameConstants.noInternetPopupShown = true;
		} 
		else if(int.Parse (levelno) > RALVENIXGameConstants.Grace_plays && Application.internetReachability != NetworkReachability.NotReachable)
		{
			// The flag makes the recovery event log once, after a popup was shown and the player
			// is back online.
			if (RALVENIXGameConstants.noInternetPopupShown == true) {
				GAHelper.LogEvent ("Grace Play - Internet on", "Tapped");
				RALVENIXGameConstants.noInternetPopupShown = false;
			}

			// Loading appears at once on top; the coroutine's single-mode load then replaces it
			// and this scene.
			Application.LoadLevelAdditive ("Loading");

			// The requested level name is kept in the shared static state before the scenes
			// change.
			RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
			RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
			StartCoroutine ("StartSceneCo", levelName);
		} 
		else if(int.Parse (levelno) <= RALVENIXGameConstants.Grace_plays)
		{
			if (RALVENIXGameConstants.noInternetPopupShown == true && Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent ("Grace Play - Internet on", "Tapped");
				RALVENIXGameConstants.noInternetPopupShown = false;
			}

			Application.LoadLevelAdditive ("Loading");

			RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
			RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
			StartCoroutine ("StartSceneCo", levelName);
		}
	} 

	/// <summary>
	/// Waits 0.1 s, then loads a base road scene in single mode, which unloads level select and
	/// Loading, and adds the level on top. tempRandomLevel is 0 or 1, choosing day or dusk only
	/// outside SEASONS and NIGHT.
	/// </summary>
	IEnumerator StartSceneCo(string levelName)
	{
		int tempRandomLevel = UnityEngine.Random.Range(0,2); 

		yield return new WaitForSeconds (0.1f);

		// Fog and snow both use the same base scene.
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS) {
			if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.FOG) {
				SceneManager.LoadScene ("roadsigns");
			} 
			if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SNOW) {
				SceneManager.LoadScene ("roadsigns");
			}
		} else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT) {
			SceneManager.LoadScene ("roadsigns_night");
		} else {
			if (tempRandomLevel == 0) {
				SceneManager.LoadScene ("roadsigns");
			} else {
				SceneManager.LoadScene ("roadsigns_dusk");
			}
		}

		SceneManager.LoadScene (levelName ,LoadSceneMode.Additive);
	}

	public void OpenStore()
	{
		GAHelper.LogEvent ("Open Store", "Source", "Level Select", 1);
		RALVENIXGameConstants.gameState = GameStates.STORE;
		// Loaded additively, so level select stays underneath the store.
		SceneManager.LoadScene ("Store" , LoadSceneMode.Additive);
	}

	public void BackButton()
	{
		RALVENIXGameConstants.isMissionMode = false;
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;

		SceneManager.LoadScene ("ChapterSelect");
	}

	public void BackFromSeasons()
	{
		RALVENIXGameConstants.isMissionMode = false;
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;

		SceneManager.LoadScene ("LevelSelect_Seasons");
	}

	public void GarageBtn()
	{
		RALVENIXGameConstants.GarageFromLevelSelect = true;
		// Tells the garage where it was opened from; the same string is the analytics source.
		RALVENIXGameConstants.garageComingFrom = "Level Select";
		GAHelper.LogEvent ("Open Garage", "Source", RALVENIXGameConstants.garageComingFrom, 1);
		SceneManager.LoadScene ("Garage");
	}

	public void SettingsBtn()
	{
		SceneManager.LoadScene ("Settings",LoadSceneMode.Additive);
	}

	/// <summary>
	/// Values 1 to 3 start free drive in day, dusk or night via Loading and a coroutine. Values 4
	/// and 5 switch to SEASONS and open the fog or snow selection directly. Any other value only
	/// sets gameState and FreeDriveRestartNumber.
	/// </summary>
	public void OpenFreeDrive(int DriveMode)
	{
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		FreeDriveRestartNumber = DriveMode;
		switch (DriveMode) {
		case 1:
			GAHelper.LogEvent ("Select Free Drive - Day", "Tapped");
			RALVENIXGameConstants.freeDriveModeString = "Day";
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Day());
			break;
		case 2:
			GAHelper.LogEvent ("Select Free Drive - Dusk", "Tapped");
			RALVENIXGameConstants.freeDriveModeString = "Dusk";
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Dusk());
			break;
		case 3:
			GAHelper.LogEvent ("Select Free Drive - Night", "Tapped");
			RALVENIXGameConstants.freeDriveModeString = "Night";
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Night());
			break;
		case 4:
			GAHelper.LogEvent ("Select Fog", "Tapped");
			RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.SEASONS;
			RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.FOG;
			SceneManager.LoadScene ("LevelSelect_fog");
			break;
		case 5:
			GAHelper.LogEvent ("Select Snow", "Tapped");
			RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.SEASONS;
			RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.SNOW;
			SceneManager.LoadScene ("LevelSelect_snow");
			break;
		}
	}

	#region Free Drive
	public IEnumerator StartFreeDrive_Day()
	{
		// The mode is set before the delay, so it is already in place when the scenes load.
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.DAY;

		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene("roadsigns");
		SceneManager.LoadScene ("Level_free" , LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Dusk()
	{
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.DUSK;

		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene("roadsigns_dusk");
		SceneManager.LoadScene ("Level_free" , LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Night()
	{
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.NIGHT;

		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene("roadsigns_night");
		SceneManager.LoadScene ("Level_free" , LoadSceneMode.Additive);
	}
	#endregion

	#region Fog

	/// <summary>
	/// While locked, the balance must be strictly greater than the cost. With a cost of 500, a
	/// balance of 501 offers the purchase, while 500 shows the locked popup with both numbers. Once
	/// unlocked, it goes straight to the fog selection.
	/// </summary>
	public void OpenFog()
	{
		RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.SEASONS;

		if(!P31Prefs.getBool("IsFogUnlocked"))
		{
			if(ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockFog_Coins)
			{
				fogUnlockedPopUp.SetActive (true);
				fogLockedPopUp.SetActive (false);
				fogRequiredCoinsText.text = "Unlock Fog mode with " + RALVENIXGameConstants.UnlockFog_Coins.ToString () +" coins";
			}
			else
			{
				fogLockedPopUp.SetActive (true);
				fogUnlockedPopUp.SetActive (false);
				fogTotalCoinsText.text = "You have " + ScoreManager.GetCoinBalance().ToString() + " coins";
				fogRequiredCoinsLocked.text = "Unlock Fog mode with " + RALVENIXGameConstants.UnlockFog_Coins.ToString () +" coins";

				GAHelper.LogEvent ("Download Popup - Shown", "Tapped");
			}
		}
		else
		{
			P31Prefs.setBool("IsFogUnlocked", true);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.FOG;

			GAHelper.LogEvent ("Select Chapter Challenges", "Tapped");
			SceneManager.LoadScene("LevelSelect_fog");
		}
	}

	public void FogLater()
	{
		fogUnlockedPopUp.SetActive (false);
	}

	/// <summary>
	/// Reached from the purchase popup, which OpenFog shows only when the balance exceeded the
	/// cost. For example, 800 − 500 saves 300, then the congratulations popup shows and the label
	/// refreshes.
	/// </summary>
	public void FogUnlocked()
	{
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFog_Coins));
		P31Prefs.setBool("IsFogUnlocked", true);
		PlayerPrefs.Save();

		fogLockedPopUp.SetActive (false);
		fogUnlockedPopUp.SetActive (false);
		fogCongratsPopUp.SetActive (true);

		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
	}

	public void FogCongratsLater()
	{
		fogCongratsPopUp.SetActive (false);
	}

	/// <summary>
	/// curMode is not set here; OpenFog already set it to SEASONS before the popups appeared.
	/// </summary>
	public void FogCongratsTryNow()
	{
		RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.FOG;
		SceneManager.LoadScene ("LevelSelect_fog");
	}

	#region locked fog

	public void FogLaterLocked()
	{
		fogLockedPopUp.SetActive (false);
	}

	public void FogOpenStore()	{
		
		// The analytics source here reads "Chapter Select", unlike OpenStore's "Level Select".
		GAHelper.LogEvent("Open Store", "Source", "Chapter Select", 1);
		RALVENIXGameConstants.gameState = GameStates.STORE;
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
	}
	#endregion
	#endregion

	#region Snow Mode

	/// <summary>
	/// Mirrors OpenFog with the snow key, cost and popups, including the strictly-greater balance
	/// check.
	/// </summary>
	public void OpenSnow()
	{
		RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.SEASONS;

		if(!P31Prefs.getBool("IsSnowUnlocked"))
		{
			if(ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockSnow_Coins)
			{
				snowUnlockedPopUp.SetActive (true);
				snowLockedPopUp.SetActive (false);
				snowRequiredCoinsText.text = "Unlock Snow mode with " + RALVENIXGameConstants.UnlockSnow_Coins.ToString () +" coins";
			}
			else
			{
				snowLockedPopUp.SetActive (true);
				snowUnlockedPopUp.SetActive (false);
				snowTotalCoinsText.text = "You have " + ScoreManager.GetCoinBalance().ToString() + " coins";
				snowRequiredCoinsLocked.text = "Unlock Snow mode with " + RALVENIXGameConstants.UnlockSnow_Coins.ToString () +" coins";

				GAHelper.LogEvent ("Download Popup - Shown", "Tapped");
			}
		}
		else
		{
			P31Prefs.setBool("IsSnowUnlocked", true);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.SNOW;

			GAHelper.LogEvent ("Select Chapter Challenges", "Tapped");
			SceneManager.LoadScene ("LevelSelect_snow");
		}
	}

	public void SnowLater()
	{
		snowUnlockedPopUp.SetActive (false);
	}

	/// <summary>
	/// For example, with a cost of 500, a balance of 600 is saved as 100 before the congratulations
	/// popup shows.
	/// </summary>
	public void SnowUnlocked()
	{
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockSnow_Coins));
		P31Prefs.setBool("IsSnowUnlocked", true);
		PlayerPrefs.Save();

		snowLockedPopUp.SetActive (false);
		snowUnlockedPopUp.SetActive (false);
		snowCongratsPopUp.SetActive (true);

		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
	}

	public void SnowCongratsLater()
	{
		snowCongratsPopUp.SetActive (false);
	}

	public void SnowCongratsTryNow()
	{
		// As with fog, curMode was already set to SEASONS by OpenSnow.
		RALVENIXGameConstants.curSeason = RALVENIXGameConstants.SeasonType.SNOW;
		SceneManager.LoadScene ("LevelSelect_snow");
	}

	#region locked snow

	public void SnowLaterLocked()
	{
		snowLockedPopUp.SetActive (false);
	}

	public void SnowOpenStore()	{

		// Same analytics source as FogOpenStore.
		GAHelper.LogEvent("Open Store", "Source", "Chapter Select", 1);
		RALVENIXGameConstants.gameState = GameStates.STORE;
		SceneManager.LoadScene ("Store",LoadSceneMode.Additive);
	}
	#endregion
	#endregion
}
