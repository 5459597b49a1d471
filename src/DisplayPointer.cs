/*
 * Shows the pointing arrows and turns this object toward a given target for five seconds after
 * each EnablePointer call.
 */
using UnityEngine;
using System.Collections;

public class DisplayPointer : MonoBehaviour {

	public GameObject pointingArrows;
	private Transform _object;
	private bool lookat = false;

	// Use this for initialization
	void Start () {
		pointingArrows.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if(_object != null && lookat == true){
			transform.LookAt (_object.transform.position);
		}
	}

	public void EnablePointer(Transform obj){
		pointingArrows.SetActive (true);
		_object = obj;
		// Stopping first restarts the five-second window instead of running two timers side by
		// side.
		StopCoroutine ("directToward");
		StartCoroutine ("directToward");
	}

	IEnumerator directToward(){
		lookat = true;
		yield return new WaitForSeconds (5.0f);
		lookat = false;
		pointingArrows.SetActive (false);
	}
}
