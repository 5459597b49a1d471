/*
 * At start, places one randomly chosen pedestrian prefab under each child of pedestrianParent, on
 * the first waypoint of that child's waypoint container. It then activates the route groups that
 * lie within 1000 units of the player's car. Groups farther away keep their scene state, and
 * UpdatePedestrians runs only from Start.
 */
using UnityEngine;
using System.Collections.Generic;
using SWS;

public class SmartPedestrianController : MonoBehaviour {

	List<GameObject> pedestrians;
	public List<GameObject> pedestrianPrefabs;
	public GameObject pedestrianParent;
	private float timer;
	private Vector3 lastUpdatePos;
	// Use this for initialization
	void Start () 
	{
		// In the macOS editor the parent object is switched off, which disables this controller's
		// hierarchy.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			transform.parent.gameObject.SetActive(false);
		}
		pedestrians = new List<GameObject> ();
		foreach(Transform t in pedestrianParent.transform)
		{
			// The int overload of Random.Range excludes the upper bound, so any index from 0 to
			// Count-1 can be picked.
			GameObject ped = Instantiate(pedestrianPrefabs[Random.Range(0, pedestrianPrefabs.Count)]);
			ped.transform.parent = t;
			foreach(Transform inTrans in t)
			{
				if(inTrans.GetComponent<SAICWaypointsContainer>() != null)
				{
					// If a group holds several containers, the last one decides the spawn point.
					ped.transform.position = inTrans.GetComponent<SAICWaypointsContainer>().waypoints[0].position;
				}
			}
			pedestrians.Add(t.gameObject);
		}
		UpdatePedestrians();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void UpdatePedestrians()
	{
		foreach(GameObject ped in pedestrians)
		{
			if(GameManager.gameManager.myCar != null && Vector3.Distance(GameManager.gameManager.myCar.transform.position,ped.transform.position) < 1000)
			{
				ped.SetActive(true);
			}
		}
		// Records the car's position, or the origin when no car exists yet.
		if(GameManager.gameManager.myCar != null)
			lastUpdatePos = GameManager.gameManager.myCar.transform.position;
		else
			lastUpdatePos = Vector3.zero;
	}
}
