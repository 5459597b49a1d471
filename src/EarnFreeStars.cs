/*
 * Backs the offers screen. Escape or CloseOffers unloads the Offers scene, and a thank-you popup
 * reports earned stars. ShowAd either counts a watched ad in a saved counter or shows a
 * no-connection alert.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class EarnFreeStars : MonoBehaviour {

	public GameObject congratsPopUp;
	public Text starsText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Invoke("CloseOffers",0.5f);
		}
	}

	public void CloseOffers()
	{
		SceneManager.UnloadScene("Offers");
	}

	public void ShowOffers()
	{
		Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.",
		                                  "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.",
		                                  "OK");
	}

	/// <summary>
	/// Stored in PlayerPrefs with a default of 0 and saved on every set, so numOfAdsWatched++ reads
	/// the value, adds one and writes it back, and the count lasts across restarts.
	/// </summary>
	public int numOfAdsWatched
	{
		set
		{
			PlayerPrefs.SetInt("numOfAdsWatched", value);
			PlayerPrefs.Save();
		}
		get
		{
			return PlayerPrefs.GetInt("numOfAdsWatched",0);
		}
	}
	public void CloseThankYouPopUp()
	{
		congratsPopUp.SetActive(false);
	}
	
	public void ShowThankYou(int stars)
	{
		congratsPopUp.SetActive(true);
		
		starsText.text = "You have earned "+stars+" stars!";
	}
	
	public void ShowAd()
	{
		// In the macOS editor each call adds 3 stars and refreshes the UI, whatever the network
		// check below finds.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			GameConstants.collectedStars += 3;
			if(UIManager.ui != null)
			{
				UIManager.ui.UpdateStars();
			}
		}

		if(Application.internetReachability != NetworkReachability.NotReachable){ 
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				numOfAdsWatched++;
				parameters.Add("Property",numOfAdsWatched.ToString());
				
		
		}
		else{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.",
			                                  "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.",
			                                  "OK");
		}
	}
}
