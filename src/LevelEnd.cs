/*
 * Drives the end-of-level screen: Start shows the win or lose panel from GameData.levelWon and
 * adjusts the buttons. Home, Escape and GotoChapterSelect store the area the player came from in
 * GameConstants.fromScreen, then reload scene 0 with the "Garage" scene added.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelEnd : MonoBehaviour
{

	public GameObject winScreen;
	public GameObject loseScreen;

	public GameObject garage;
	public GameObject rateus;
	public GameObject share;
	public GameObject[] hideText;
	public Text starCount;

	void Start()
	{
		if (GameData.levelWon)
		{
			winScreen.SetActive(true);
			rateus.SetActive(true);
		}
		else
		{
			loseScreen.SetActive(true);
			rateus.SetActive(false);
		}

		// Cleared only after levelWon has been read above, so the panel choice is not affected.
		GameData.ClearLevelData();

		// Build indices 41 to 60 hide the garage button when one is assigned.
		if (Application.loadedLevel >= 41 && Application.loadedLevel <= 60)
		{
			if (garage != null)
			{
				garage.SetActive(false);
			}
		}

		if (GameConstants.constants.currentMode == GameConstants.Modes.City_test
			|| GameConstants.constants.currentMode == GameConstants.Modes.Snow
			|| GameConstants.constants.currentMode == GameConstants.Modes.Rain)
		{
			for (int h = 0; h < hideText.Length; h++)
			{
				hideText[h].SetActive(false);
			}
		}

		share.SetActive(false);
		// The rate button gets this fixed position and size on both win and lose.
		rateus.GetComponent<RectTransform>().anchoredPosition = new Vector2(-330, 143.3f);
		rateus.GetComponent<RectTransform>().sizeDelta = new Vector2(278.41f, 110f);
	}

	void OnEnable()
	{
		UIManager.IsEscapePause = true;
	}
	void Update()
	{
		// Checked every frame, so the share button is kept hidden even if something else turns it
		// on.
		if (share.gameObject.activeSelf)
		{
			share.gameObject.SetActive(false);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (gameObject.activeInHierarchy)
			{
				
				GotoChapterSelect();

			}

		}
	}
	public void Home()
	{

		GameConstants.ShowNewChapterBlip = false;
		GameConstants.fromScreen = "Home";
		if(FindObjectOfType<NewCarUnlocked>() == null){
			// The 100 is written only when no NewCarUnlocked object is present in the scene.
			PlayerPrefs.SetInt("DirectToChapter" , 100);
		}
		GameConstants.homeFromLevelEnd = true;

		GameConstants.fromScreen = string.Empty;
		// Later checks take precedence: build index 45 gives "city", but free mode then overrides
		// it with "free" and switches currentMode to Free. Other modes leave the empty string.
		if (Application.loadedLevel > 40)
		{
			GameConstants.fromScreen = "city";
		}
		else if(GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage)
		{
			GameConstants.fromScreen = "basement";
		}
		else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking)
		{
			GameConstants.fromScreen = "parking";	
		}

		if (GameManager.gameManager.isFreeMode)
		{
			GameConstants.fromScreen = "free";
			GameConstants.constants.currentMode = GameConstants.Modes.Free;
		}
		Application.LoadLevel(0);
		Application.LoadLevelAdditive("Garage");
	}

	public void Next()
	{
		
	}

	public void GotoChapterSelect()
	{
		GameConstants.fromScreen = string.Empty;
		// Same precedence as in Home, without touching blips, DirectToChapter or homeFromLevelEnd.
		if (Application.loadedLevel > 40)
		{
			GameConstants.fromScreen = "city";
		}
		else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage)
		{
			GameConstants.fromScreen = "basement";
		}
		else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking)
		{
			GameConstants.fromScreen = "parking";
		}

		if (GameManager.gameManager.isFreeMode)
		{
			GameConstants.fromScreen = "free";
			GameConstants.constants.currentMode = GameConstants.Modes.Free;
		}
		Application.LoadLevel(0);
		Application.LoadLevelAdditive("Garage");
	}

	public void UpdateStars()
	{

	}
}
