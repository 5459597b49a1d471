/*
 * Steers a walker along the waypoints of a waypoint container that sits beside it under the same
 * parent. It turns to face each next waypoint and loops back to the first after the last. The
 * forward motion itself comes from a MoveForward component, and this script only aims it. When the
 * player's car is more than 100 units away, non-train walkers switch off that movement, the
 * Animator and all children, then use timer to poll once a second and wake only when the car is
 * back within 100 units.
 */
using UnityEngine;

public class SmartPedestrian : MonoBehaviour {

	public SAICWaypointsContainer waypointsContainer;
	private Animator anim;
	private int currentWaypoint;
	private bool triggered;
	public float timer;

	public bool isTrain;
	// Use this for initialization
	void Start () 
	{
		// Scans every child of the parent; if several carry a container, the last one found wins.
		foreach(Transform trans in transform.parent)
		{
			if(trans.GetComponent<SAICWaypointsContainer>() != null)
			{
				waypointsContainer = new SAICWaypointsContainer();
				waypointsContainer = trans.GetComponent<SAICWaypointsContainer>();
			}
		}
		// currentWaypoint starts at zero, so the walker first faces waypoint 0.
		MoveTowards(waypointsContainer.waypoints[currentWaypoint].position);
		if(!isTrain)
		{
			anim = GetComponent<Animator>();
			anim.Play("Walk");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While timer is running, waypoint advancing is skipped, which freezes the route until the
		// walker wakes.
		if(timer >0)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				// When the countdown ends, the distance is checked again; if the car is still far,
				// timer = 1 starts another one-second wait.
				if(Vector3.Distance(GameManager.gameManager.myCar.transform.position, transform.position) < 100)
				{
					GetComponent<MoveForward>().enabled = true;
					GetComponent<Animator>().enabled = true;
					foreach(Transform t in transform)
					{
						t.gameObject.SetActive(true);
					}
				}
				else
					timer = 1;
			}
		}
		else if(Vector3.Distance(transform.position, waypointsContainer.waypoints[currentWaypoint].position) < 1)
		{
			// Within 1 unit of the current waypoint the index advances and wraps; with 4
			// waypoints, index 3 goes back to 0.
			currentWaypoint++;
			if(currentWaypoint > waypointsContainer.waypoints.Count-1)
				currentWaypoint = 0;
			MoveTowards(waypointsContainer.waypoints[currentWaypoint].position);
		}
		// This runs every frame even while asleep, so a far walker keeps resetting timer to 1, and
		// the wake countdown only finishes once the car is within 100 units; trains never sleep.
		if(Vector3.Distance(GameManager.gameManager.myCar.transform.position, transform.position) > 100 && !isTrain)
		{
			GetComponent<MoveForward>().enabled = false;
			GetComponent<Animator>().enabled = false;
			foreach(Transform t in transform)
			{
				t.gameObject.SetActive(false);
			}
			timer = 1;
		}
	}

	/// <summary>
	/// Only rotates; the movement is left to MoveForward.
	/// </summary>
	void MoveTowards(Vector3 Destination)
	{
		transform.LookAt(Destination);
	}
}
