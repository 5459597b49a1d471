using UnityEngine;

using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour {
	public GameObject pauseScreenPanel; //will be referenced in the inspector

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//when the ESC key is hit toggle between PLAY and PAUSE states
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(RALVENIXGameConstants.gameState == GameStates.GAME_PLAY){
				PauseGame();
			}
            else if (RALVENIXGameConstants.gameState == GameStates.GAME_PAUSE)
            {
                ResumeGame();
            }
		}


	}

	/// <summary>
	/// METHODS
	/// </summary>
	
	public void PauseGame(){

		//activate our pause screen
		pauseScreenPanel.SetActive(true);
		
		//... and set the GameState to PAUSE
		RALVENIXGameConstants.gameState = GameStates.GAME_PAUSE;
	}
	
	//our resume button will execute this when clicked (all other UI buttons can be hooked up this way).
	public void ResumeGame(){
		
		//deactivate our pause screen
		pauseScreenPanel.SetActive(false);
		
		//... and set the GameState back to PLAY
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
	}

	public void GameOverWin()
		{
			//set the gameState to WIN
	        RALVENIXGameConstants.gameState = GameStates.GAME_WIN;

	        SceneManager.LoadScene("GameOver");
	}

	public void GameOverLose()
		{
			//set the gameState to LOSE
	        RALVENIXGameConstants.gameState = GameStates.GAME_LOSE;
	        SceneManager.LoadScene("GameOver");
	}

	public void OpenLevelSelect(){
		//set the gameState to LEVEL_SELECT
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

        RALVENIXAdHelper.CheckForInterstitial();

        if (RALVENIXGameConstants.isMissionMode) //this is a mission
            SceneManager.LoadScene("LevelSelect_missions");
        else
	        SceneManager.LoadScene("LevelSelect");
	}

	public void Retry()
	{
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;

        RALVENIXAdHelper.CheckForInterstitial();

        SceneManager.LoadScene ("GamePlay");
	}
}
