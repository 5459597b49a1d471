using UnityEngine;

public class DynamicRateUs : MonoBehaviour {

	public GameObject puchaseButton, rateUsButton;

	// Use this for initialization
	void Start () {
		if(Application.internetReachability == NetworkReachability.NotReachable){GameConstants.dynamic_rateus=false;
		}
		if(GameConstants.dynamic_rateus){
			rateUsButton.SetActive(true);}
		else puchaseButton.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
