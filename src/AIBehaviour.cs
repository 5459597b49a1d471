/*
 * Sits on a trigger collider that is a child of an AI car, and starts and stops that car by
 * toggling its SAICSmartAICar driver and freezing the parent Rigidbody's position. The car starts
 * frozen and idle. A front detector halts it while another car's body or an AI_Stop marker is
 * ahead and releases it on exit, and a rear detector releases it when a car reaches it from
 * behind. Once every waypoint has been passed, the car is frozen again.
 */
using UnityEngine;

public class AIBehaviour : MonoBehaviour {

	public bool isFrontDetector;

	SAICSmartAICar myCar;
	Rigidbody rigid;


	// Use this for initialization
	void Start () {
		myCar = transform.parent.GetComponent<SAICSmartAICar>();
		rigid = transform.parent.GetComponent<Rigidbody> ();
		rigid.constraints = RigidbodyConstraints.FreezePosition;
		myCar.motorInput = 0;
		myCar.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Parks the car once totalWaypointPassed reaches the container's waypoint count, for
		// example 12 of 12.
		if(myCar!= null && myCar.waypointsContainer!=null && rigid!=null && myCar.totalWaypointPassed>=myCar.waypointsContainer.waypoints.Count)
		{
			rigid.constraints = RigidbodyConstraints.FreezePosition;
			myCar.enabled = false;
		}
	
	}


	void OnTriggerEnter(Collider col)
	{
		
		if(col.transform.parent!=null && col.transform.parent.parent!=null)
		if ((col.gameObject.tag=="Car" || col.gameObject.name=="body") && col.transform.parent.parent.GetComponent<Rigidbody>()!=null) {

			if(isFrontDetector)
			{
				rigid.constraints = RigidbodyConstraints.None;
				myCar.enabled = false;
			}
			else
			{
				rigid.constraints = RigidbodyConstraints.None;
				myCar.enabled = true;
			}

		}
		// Runs after the block above, so for a front detector a collider named body leaves the car
		// frozen even though the check above had just unfrozen it.
		if ((col.gameObject.name=="body" || col.gameObject.tag=="AI_Stop")) {
			if (isFrontDetector) {
				rigid.constraints = RigidbodyConstraints.FreezePosition;
				myCar.enabled = false;
			}
		}
	}
	void OnTriggerStay(Collider col)
	{
		if(col.transform.parent!=null && col.transform.parent.parent!=null && col.transform.parent.parent.GetComponent<Rigidbody>()!=null)
		{
			if(isFrontDetector)
			{
				rigid.constraints = RigidbodyConstraints.FreezePosition;
				myCar.enabled = false;
			}
		}

	}
		void OnTriggerExit(Collider col)
		{
		if(col.transform.parent!=null && col.transform.parent.parent!=null && col.transform.parent.parent.GetComponent<Rigidbody>()!=null)
		{
			if(isFrontDetector)
			{
				myCar.enabled = true;
				rigid.constraints = RigidbodyConstraints.None;
			}
		
		}
		if ((col.gameObject.name=="body" || col.gameObject.tag=="AI_Stop")) {
			if (isFrontDetector) {
				rigid.constraints = RigidbodyConstraints.None;
				myCar.enabled = true;
			}
		}
	}
}
