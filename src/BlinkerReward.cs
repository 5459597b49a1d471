/*
 * A trigger zone that records which turn signal the car shows while it is inside. The first car
 * entry ever also shows a one-time blinker notification, which is remembered in player prefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlinkerReward : MonoBehaviour {

	[HideInInspector]
	public VehicleControl myCar ;
	public bool rightBlinkerStarted ;
	public bool leftBlinkerStarted; 
	public bool isActive ;
	public static bool blinkerTutorialComplete{
		get { return PlayerPrefsX.GetBool ("blinkerTutorialComplete", false);}
		set { PlayerPrefsX.SetBool ("blinkerTutorialComplete", value);PlayerPrefs.Save();}
	}
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		
		if(myCar == null)
		{
			if(col.gameObject.tag == "Car") 
			{
				if(!blinkerTutorialComplete)
				{
					if(UIManager.ui != null)
					{
						UIManager.ui.ShowBlinkersNotification();
					}
					blinkerTutorialComplete = true;
				}
				// Expects the car's collider two levels below its VehicleControl; myCar stays set
				// until the car leaves.
				myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
				isActive = true;
			}
		}
	}

	void OnTriggerStay(Collider col){
		if(col.gameObject.tag == "Car" && myCar != null)
		{
			// Left wins if both are on. With neither on, the last recorded direction is kept, and
			// leaving the zone does not clear it.
			if(myCar.isLeftBlinkerOn){
				leftBlinkerStarted = true ;
				rightBlinkerStarted = false ;
			}else if(myCar.isRightBlinkerOn){
				leftBlinkerStarted = false ;
				rightBlinkerStarted = true ;
			}
		}

	
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.tag == "Car")
		{
			myCar = null;
			isActive = false;
		}
	}
}
