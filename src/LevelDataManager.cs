/*
 * Keeps one persistent object that loads gameplay scenes. Each path first adds the "Loading"
 * scene, then loads an environment scene alone and the level scene additively on top. Which scenes
 * are used depends on the RALVENIXGameConstants mode, season, mission flag and free-drive choice.
 * Ordinary levels get day or dusk at random.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;


public class LevelDataManager : MonoBehaviour
{
	public static LevelDataManager instance;

	[HideInInspector]
	public int[] levelBGScene;

	[HideInInspector]
	public int[] levelsToRedirectToChapterSelect;

	/// <summary>
	/// The first instance survives scene loads and later copies destroy themselves, so instance
	/// keeps pointing at the original.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

	}
	void OnLevelWasLoaded(int level)
	{


	}
	// Use this for initialization
	void Start()
	{
		RALVENIXGameConstants.SessionCounter++;
		print(" sessions  " + RALVENIXGameConstants.SessionCounter);
		levelBGScene = new int[] { 0, 3,3,3,3,3,3,3,3,3,3, 3,3,3,3,3,3,3,3,3,3, 3,3,3,3,3,3,3,3,3,3, 3,3,3,3,3,3,3,3,3,3, 3,3,3,3,3,3,3,3,3,3, 3,3,3,3,3,3,3,3,3,3 };

		// Filled in Start, so StartNextLevel only works once Start has run.
		levelsToRedirectToChapterSelect = new int[2] { 5, 10 };
	}

	public void RestartLevel(int levelNum)
	{
		Application.LoadLevelAdditive("Loading");
		print("added loading scene");
		RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelNum.ToString();
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		// Started by name so the level number passes as a string argument into StartSceneCo.
		StartCoroutine("StartSceneCo", levelNum.ToString());
	}
	public void RestartFreeDrive()
	{
		// Values other than 1, 2 or 3 load nothing.
		switch(LevelSelect.FreeDriveRestartNumber){
		case 1:
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Day ()); 
			break;
		case 2:
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Dusk ()); 
			break;
		case 3:
			Application.LoadLevelAdditive ("Loading");
			StartCoroutine (StartFreeDrive_Night ()); 
			break;
		}
	}
	public IEnumerator StartFreeDrive_Day()
	{
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.DAY;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns");
		SceneManager.LoadScene("Level_free" , LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Dusk()
	{
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.DUSK;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns_dusk");
		SceneManager.LoadScene("Level_free" , LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Night()
	{
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.NIGHT;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns_night");
		SceneManager.LoadScene("Level_free" , LoadSceneMode.Additive);
	}
	/// <summary>
	/// The short wait lets the additive Loading scene appear before the single-mode environment
	/// load replaces it. For levelno "4" in a non-night, non-mission mode with a random 1, this
	/// loads "roadsigns_dusk" and then adds "Level_1_4".
	/// </summary>
	IEnumerator StartSceneCo(string levelno)
	{
		// Drawn before the wait but read only outside the seasons and night modes: 0 picks
		// "roadsigns" and 1 picks "roadsigns_dusk".
		int tempRandomLevel = Random.Range(0, 2);
		yield return new WaitForSeconds(0.1f);
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
		{

			SceneManager.LoadScene("roadsigns");

			// A season other than FOG or SNOW loads only the environment scene.
			if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.FOG)
			{
				SceneManager.LoadScene("Fog_1_" + levelno , LoadSceneMode.Additive);
			}

			if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SNOW)
			{
				SceneManager.LoadScene("Snow_1_" + levelno ,LoadSceneMode.Additive);
			}
		}
		else if (RALVENIXGameConstants.curMode != RALVENIXGameConstants.ChapterMode.NIGHT)
		{
			if (tempRandomLevel == 0)
			{
				SceneManager.LoadScene("roadsigns");

			}
			else
			{
				SceneManager.LoadScene("roadsigns_dusk");
			}


			if (RALVENIXGameConstants.isMissionMode)
			{
				SceneManager.LoadScene("Mission_1_" + levelno , LoadSceneMode.Additive);
			}
			else
			{
				SceneManager.LoadScene("Level_1_" + levelno , LoadSceneMode.Additive);
			}
		}
		else
		{
			SceneManager.LoadScene("roadsigns_night");

			SceneManager.LoadScene("Night_1_" + levelno , LoadSceneMode.Additive);
		}
	}

	public void LoadNextLevel(int levelNum)
	{
		Application.LoadLevelAdditive("Loading");
		StartCoroutine("StartSceneCo", levelNum.ToString());
	}
	public void StartNextLevel(int level)
	{
		bool redirectToChapterSelect = false;

		// With the list { 5, 10 }, a level of 5 or 10 returns to scene 0 set to MODE_SELECT
		// instead of loading that level.
		for (int i = 0; i < levelsToRedirectToChapterSelect.Length; i++)
		{
			if (level == levelsToRedirectToChapterSelect[i])
			{
				redirectToChapterSelect = true;
			}
		}
		if (redirectToChapterSelect)
		{
			GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
			SceneManager.LoadScene(0);
		}
		else
		{
			int tempRandomLevel = Random.Range(0, 2);
			if (RALVENIXGameConstants.curMode != RALVENIXGameConstants.ChapterMode.NIGHT)
			{
				if (tempRandomLevel == 0)
				{
					StartCoroutine(StartLevelDelayed(level, "roadsigns"));
				}
				else
				{
					StartCoroutine(StartLevelDelayed(level, "roadsigns_dusk"));
				}
			}
			else
			{
				StartCoroutine(StartLevelDelayed(level, "roadsigns_night"));
			}
		}
	}

	IEnumerator StartLevelDelayed(int level, string _scenarios)
	{
		yield return new WaitForSeconds(0.01f);

		yield return Application.LoadLevelAsync(_scenarios);
		// Here level is a build index, unlike StartSceneCo, which builds scene names from the
		// number.
		Application.LoadLevelAdditive(level);
	}
}
