/*
 * Runs the in-level page overlay: Start shows the first page, and NextPage steps through the rest.
 * After the last page it starts the car camera, hides the overlay and records the level start
 * time. In mission or night mode all pages are hidden and StartGameMission runs after 1.5 seconds
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class InGameHUD : MonoBehaviour
{

	public GameObject[] allPages;
	int pageCounter = 0;

	public bool isTutorial;
	public GameObject tutorialObj;

	// New free drive texts
	public GameObject freeDriveTextiphone;
	public GameObject freeDriveTextipad;

	/// <summary>
	/// Stored as a PlayerPrefs bool and saved at once on every write, so it survives restarts.
	/// </summary>
	public static bool tutorialCompleted
	{
		get
		{
			return PlayerPrefsX.GetBool("tutorialCompleted", false);
		}
		set
		{
			PlayerPrefsX.SetBool("tutorialCompleted", value);
			PlayerPrefs.Save();
		}
	}
	IEnumerator Start()
	{
		if (freeDriveTextiphone != null) {
			bool phone = DeviceSize.isPhone ();
			if (phone) {
				freeDriveTextipad.SetActive (!phone);
				freeDriveTextiphone.SetActive (phone);
			} else {
				freeDriveTextipad.SetActive (!phone);
				freeDriveTextiphone.SetActive (phone);
			}
		}

		// After this loop only page 0 is active; allPages must not be empty.
		for (int a = 0; a < allPages.Length; a++)
		{
			allPages[a].SetActive(false);
			allPages[0].SetActive(true);
		}
		if (isTutorial)
		{
			if (!tutorialCompleted)
			{
				// The first page is already showing, so ShowTutorial only re-activates it after
				// the six-second delay.
				Invoke("ShowTutorial", 6);
			}
			else
			{
				allPages[allPages.Length - 1].SetActive(true);
			}
		}
		if (RALVENIXGameConstants.isMissionMode || RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
		{
			for (int j = 0; j < allPages.Length; j++)
			{
				allPages[j].SetActive(false);
			}

			yield return new WaitForSeconds(1.5f);

			StartGameMission();
		}

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void NextPage()
	{
		pageCounter++;

		for (int a = 0; a < allPages.Length; a++)
		{
			allPages[a].SetActive(false);

			if (a == pageCounter)
			{
				allPages[a].SetActive(true);
			}
		}

		// With three pages, the third tap makes pageCounter 3, which matches no index, so every
		// page stays hidden and play begins.
		if (pageCounter == allPages.Length)
		{
			Camera.main.GetComponent<CarCameras>().StartCam();

			gameObject.SetActive(false);
			RALVENIXGameConstants.levelStartTime = System.DateTime.Now;
			GameManager.gameManager.timer = 0;
			Debug.Log("Timing - Timer start");

		}
		// This event fires on every page tap in city level 1, not just once.
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CITY)
		{
			if (GameManager.gameManager.thisLevelNumber == 1)
			{
				GAHelper.LogEvent("Static Tutorial 1 (1st time game play)", "Tapped");
			}
		}
	}

	public void ShowTutorial()
	{
		allPages[0].SetActive(true);
	}
	public void StartGame()
	{
		tutorialCompleted = true;
		Camera.main.GetComponent<CarCameras>().StartCam();



		RALVENIXGameConstants.levelStartTime = System.DateTime.Now;
		GameManager.gameManager.timer = 0;
		Debug.Log("Timing - Timer start");
		Destroy(gameObject);
		gameObject.SetActive(false);
	}
	public void StartGameMission()
	{
		tutorialCompleted = true;
		Camera.main.GetComponent<CarCameras>().StartCam();
		Destroy(gameObject);
		gameObject.SetActive(false);
	}
}
