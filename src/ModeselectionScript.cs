using UnityEngine;
using UnityEngine.UI;

// The older main menu's mode-selection pages: the chapter panels, the level-select panel, the garage blip and stars.
public class ModeselectionScript : MonoBehaviour {

	public GameObject[] pages;
	public GameObject levelSelectPanel;
	public GameObject garageBlip;
	public Text starsText;
	public Button leftButton;
	int currentPage;

	public void NextPage ()
	{
		if (pages == null || pages.Length == 0)
			return;
		currentPage = (currentPage + 1) % pages.Length;
		for (int i = 0; i < pages.Length; i++)
			pages[i].SetActive (i == currentPage);
		leftButton.gameObject.SetActive (currentPage > 0);
	}

	public void showLevelSelectPanel ()
	{
		levelSelectPanel.SetActive (true);
	}

	public void HideGarageBlip ()
	{
		garageBlip.SetActive (false);
	}

	public void UpdateStars ()
	{
		starsText.text = GameConstants.totalStars.ToString ();
	}
}
