/*
 * Character selection screen that keeps four tick markers in step with the character name stored
 * in RALVENIXGameConstants. Start shows the saved choice. If no choice has been saved, it dims and
 * disables the continue button instead. SelectCharacter maps a tick index to a name, refreshes the
 * ticks, notifies UIManager when one exists, enables continue and logs an event through GAHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectInstructor : MonoBehaviour {
	public GameObject[] Chosen_CharacterTick;
	public Button ContinueCharacterSelection;
	public Text ContinueBtnText;
	void Start ()
	{
		if(PlayerPrefs.HasKey("CurrentlyChosenCharacter"))
		{
			UpdateCharacterInfo();
		}else{
			ContinueCharacterSelection.interactable = false;
			ContinueBtnText.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f,0.25f);
		}
	}
	
	void UpdateCharacterInfo()
	{
		// Stays -1 for a name outside the four cases, so the loop below hides every tick.
		int chooseTick = -1;
		switch (RALVENIXGameConstants.CurrentlyChosenCharacter) {
		case "Katie":
			chooseTick = 0;
			break;
		case "Owen":
			chooseTick = 1;
			break;
		case "Beckie":
			chooseTick = 2;
			break;
		case "Lucas":
			chooseTick = 3;
			break;
		}
		for(int i=0; i<Chosen_CharacterTick.Length; i++)
		{
			if(i == chooseTick)
			{
				Chosen_CharacterTick[i].SetActive(true);
			}else{
				Chosen_CharacterTick[i].SetActive(false);
			}
		}
	}
	
	public void SelectCharacter(int TickNo)
	{
		// An index outside 0 to 3 leaves the stored name unchanged, but the ticks, continue button
		// and event log still update.
		switch (TickNo) {
		case 0:
			RALVENIXGameConstants.CurrentlyChosenCharacter="Katie";
			break;
		case 1:
			RALVENIXGameConstants.CurrentlyChosenCharacter="Owen";
			break;
		case 2:
			RALVENIXGameConstants.CurrentlyChosenCharacter="Beckie";
			break;
		case 3:
			RALVENIXGameConstants.CurrentlyChosenCharacter="Lucas";
			break;
		}
		
		for(int i=0; i<Chosen_CharacterTick.Length; i++)
		{
			if(i == TickNo)
			{
				Chosen_CharacterTick[i].SetActive(true);
			}else{
				Chosen_CharacterTick[i].SetActive(false);
			}
		}
		
		if(UIManager.ui != null)
		{
			UIManager.ui.UpdateCharacter();
		}
		
		ContinueCharacterSelection.interactable = true;
		ContinueBtnText.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f,1.0f);
		GAHelper.LogEvent("Select Instructor","Instrcutor Name",RALVENIXGameConstants.CurrentlyChosenCharacter,1);
		
	}
	
}
