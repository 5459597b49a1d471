/*
 * Counts calls in PlayerPrefs: the first four only increment, and every call from the fifth on
 * shows the rate popup.
 */
using UnityEngine;

public class rateuscount : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	public static void ShowRateUsPopUps()
	{
		if(PlayerPrefs.GetInt("ratecounter")>=4)
		{
			GameConstants.ShowRateUsPopUp();
		}else{
			PlayerPrefs.SetInt("ratecounter",(PlayerPrefs.GetInt("ratecounter")+1));
		}
	}
}
