/*
 * Pages through tutorialPages with prev and next buttons. Each call moves counter one step within
 * 0 to Length-1, shows only that page, and disables next on the last page and prev on the first.
 * Nothing runs at start, so the first page and button states come from the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorials : MonoBehaviour 
{

	public GameObject[] tutorialPages;
	public Button prevButton, nextButton;
	private int counter;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void ShowNextTutorial()
	{
		// Clamped at the last page: with 3 pages, next goes 0 to 1 to 2, disables itself at 2, and
		// further calls only reapply page 2.
		if(counter < tutorialPages.Length-1)
			counter += 1;
		if(counter==tutorialPages.Length-1)
			nextButton.interactable = false;
		prevButton.interactable = true;
		for(int i=0; i< tutorialPages.Length; i++)
		{
			if(i==counter)
				tutorialPages[i].SetActive(true);
			else
				tutorialPages[i].SetActive(false);
		}
	}
	
	public void ShowPrevTutorial()
	{
		// Clamped at zero the same way; on the first page, prev disables itself.
		if(counter > 0)
			counter -= 1;
		if(counter == 0)
			prevButton.interactable = false;
		nextButton.interactable = true;
		for(int i=0; i< tutorialPages.Length; i++)
		{
			if(i==counter)
				tutorialPages[i].SetActive(true);
			else
				tutorialPages[i].SetActive(false);
		}
	}
}
