/*
 * One button of a paired left and right indicator. A tap toggles its highlight child and the
 * matching VehicleControl and Cars blinker, and turns the other button off. StopBlinker switches
 * the signal off and is also scheduled 8 seconds after each switch-on, replacing the stop that
 * either button had scheduled before.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blinkers : MonoBehaviour {
	public enum BlinkerType { Left, Right};
	public BlinkerType myType ;
	[HideInInspector]
	public bool blinkerOn ;

	public Blinkers otherBlinker ;
	public GameObject myChild ;
	// Use this for initialization
	void Start () {
	

	}


	public void StartBlinker()
	{
		GAHelper.LogEvent("Indicators", "Tapped");

		VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl> ();

		print (myCar.name);

		Cars c = GameManager.gameManager.myCar.GetComponent<Cars>();

		// Whether myChild is visible is the toggle state. blinkerOn is cleared on both buttons at
		// switch-on and set at switch-off.
		if(!myChild.activeSelf){
			myChild.SetActive(true);
			// Stopping the partner first means only one side signals at a time.
			otherBlinker.StopBlinker();
			otherBlinker.blinkerOn = false;
			blinkerOn = false ;

			CancelInvoke("StopBlinker");
			otherBlinker.CancelInvoke("StopBlinker");
			Invoke("StopBlinker",8);

			if(myType == BlinkerType.Right) 
			{
				myCar.StartRightBlinker(true);
				c.StartBlinker();
			}
			else if(myType == BlinkerType.Left) 
			{
				myCar.StartLeftBlinker(true);
				c.StartBlinker();
			}
			print("Blinker On if");
		}
		else{
			print("Blinker On else");
			myChild.SetActive(false);
			blinkerOn = true ;
			c.StopBlinker();

			if(myType == BlinkerType.Right) 
			{
				myCar.StartRightBlinker(false);
			}
			else if(myType == BlinkerType.Left) 
			{
				myCar.StartLeftBlinker(false);
			}
		}
	}
	public void StopBlinker(){

		VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl> ();

		// Hides the first child, then stops the Cars blinker and the VehicleControl side that
		// matches myType.
		transform.GetChild(0).gameObject.SetActive(false);

		Cars c = GameManager.gameManager.myCar.GetComponent<Cars>();

		if(myType == BlinkerType.Right)
		{
			c.StopBlinker();
			myCar.StartRightBlinker(false);
		}
		if(myType == BlinkerType.Left)
		{
			c.StopBlinker();
			myCar.StartLeftBlinker(false);
		}
	}
	void UpdateBlinker(){
	}


}
