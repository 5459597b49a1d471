/*
 * Selects left or right hand drive: the button for the saved choice is disabled and the other
 * stays clickable. The "drive" key holds 1 for left and 2 for right, and reads as 2 when absent.
 * Each selection updates GameManager and the UI, and OnContinue sets the time scale back to 1 and
 * hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlSelect : MonoBehaviour {

	public Button LHC;
	public Button RHC;

	// Use this for initialization
	void Start () {

		if (PlayerPrefs.GetInt ("drive", 2) == 1) {
			LHC.interactable = false;			
		} else {
			RHC.interactable = false;
		}
		// Start needs GameManager.gameManager to already exist.
		GameManager.gameManager.gameObject.GetComponent<AudioSource>().enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SelectLHC(){
		LHC.interactable = false;
		RHC.interactable = true;

		PlayerPrefs.SetInt ("drive", 1);
		PlayerPrefs.Save ();
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			UIManager.ui.UpdateDrive();	
			print ( PlayerPrefs.GetInt ("drive"));
		}
	}
	public void SelectRHC(){
		
		RHC.interactable = false;
		LHC.interactable = true;

	
		
		// Unlike SelectLHC, this saves the choice only when a GameManager exists.
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			UIManager.ui.UpdateDrive();	
			PlayerPrefs.SetInt ("drive", 2);
			PlayerPrefs.Save ();
			print ( PlayerPrefs.GetInt ("drive"));
		}
	}

	public void OnContinue(){
		Time.timeScale = 1;
		gameObject.SetActive(false);
	}
}
