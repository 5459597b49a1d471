/*
 * Hides itself at Start, together with any StarsRequired object, when dynamic rate-us is off or
 * the saved "rated" value is 1.
 */
using UnityEngine;

public class RateUsButton : MonoBehaviour {
  
	
	public RateUsButton(){
	}
	
	// Use this for initialization
	public void Start () {
		if(!GameConstants.dynamic_rateus) {
			if(FindObjectOfType(typeof(StarsRequired))!=null)
				(FindObjectOfType(typeof(StarsRequired)) as StarsRequired).gameObject.SetActive(false);

			print("here");
			gameObject.SetActive(false);
		}
		// Tested separately from the first check, so either condition alone hides the button.
		if(PlayerPrefs.GetInt("rated")==1)
		{
			if(FindObjectOfType(typeof(StarsRequired))!=null)
				(FindObjectOfType(typeof(StarsRequired)) as StarsRequired).gameObject.SetActive(false);

			gameObject.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update() {
		
	}
}
