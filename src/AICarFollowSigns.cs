/*
 * When this object enters a trigger tagged AI_Stop, it finds the Rigidbody three parents above
 * that trigger and tells its TSSimpleCar to stop.
 */
using UnityEngine;

public class AICarFollowSigns : MonoBehaviour {

	Rigidbody body;
	TSSimpleCar myCar;
	SAICSmartAICar  myTriggerCar;

	bool StopCar=false;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	






	}



	void OnTriggerEnter(Collider col)

	{
		if(col.gameObject.tag=="AI_Stop")
		{body = col.transform.parent.parent.parent.GetComponent<Rigidbody>();
			if(body.GetComponent<TSSimpleCar>()!=null)
			{
				myCar = body.GetComponent<TSSimpleCar>();
			}
			else myCar = null;

			StopCar = true;
			if(myCar!=null)
			{
				myCar.StopCarMovement();
			}

		}
	}



}
