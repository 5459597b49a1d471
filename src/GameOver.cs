using UnityEngine;

// The game-over screen after a level: its feedback panel and the no-ads and mega-pack offers.
public class GameOver : MonoBehaviour {

	public static GameOver _inst;

	public GameObject FeedbackPanel;
	public GameObject noAdsButton;
	public GameObject ComboButton;

	void Awake ()
	{
		_inst = this;
	}

	void Start ()
	{
		noAdsButton.SetActive (!RALVENIXGameConstants.NoAdsPurchased);
		ComboButton.SetActive (!RALVENIXGameConstants.ComboPurchased);
	}
}
