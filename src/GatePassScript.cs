/*
 * Drives a barrier Animator. Auto-open gates play an open animation when a "Car" enters and go
 * back to idle when it leaves, while other gates open a single time.
 */
using UnityEngine;

public class GatePassScript : MonoBehaviour {

	public GameObject exitpass;
	public bool autoOpen;
	public bool isEntryStopper;

	// Use this for initialization
	void Start () {
		if (!isEntryStopper) {
			// isEntryStopper picks the entry barrier's states, "idel2" and
			// "Entry_Stoper_Animation".
			exitpass.GetComponent<Animator> ().Play ("idel");
		} else {
			exitpass.GetComponent<Animator> ().Play ("idel2");
		}
	}
	
	void OnTriggerEnter(Collider obj){
		if (autoOpen) {
			if (obj.gameObject.tag == "Car") {
				if (!isEntryStopper) {
					exitpass.GetComponent<Animator> ().Play ("Exit_Stoper_Animation");
				} else {
					exitpass.GetComponent<Animator> ().Play ("Entry_Stoper_Animation");
				}
			}
		} else {
			if (obj.gameObject.tag == "Car") {
				exitpass.GetComponent<Animator> ().Play ("Exit_Stoper_Animation");
				// Destroying this trigger object means a gate that is not auto-open opens only
				// once.
				Destroy (gameObject);
			}
		}
	}

	void OnTriggerExit(Collider obj){
		if (autoOpen) {
			if (obj.gameObject.tag == "Car") {
				if (!isEntryStopper) {
					exitpass.GetComponent<Animator> ().Play ("idel");
				} else {
					exitpass.GetComponent<Animator> ().Play ("idel2");
				}
			}
		}
	}
}
