/*
 * Freezes CarCameras updates while this trigger overlaps an object tagged "wall", and resumes them
 * when that object exits.
 */
using UnityEngine;

public class Chaser : MonoBehaviour {
	private CarCameras cam ;
	// Use this for initialization
	void Start () {
		cam = FindObjectOfType<CarCameras> ();
	}
	void OnTriggerEnter (Collider obj) {
		if (obj.gameObject.tag == "wall") {
			cam.stopCameraUpdate = true;
		}
	}
	void OnTriggerExit (Collider obj) {
		if (obj.gameObject.tag == "wall") {
			cam.stopCameraUpdate = false;
		}
	}

}
