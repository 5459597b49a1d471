/*
 * When a Car-tagged collider enters, reports this checkpoint's index, parsed from its GameObject
 * name, to the parent Checkpointer.
 */
using UnityEngine;

public class CheckpointCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
		cpr = transform.GetComponentInParent<Checkpointer>();
	}
	
	void OnTriggerEnter (Collider c) {
		if (c.gameObject.tag == "Car") {
			cpr.SetLast(int.Parse(gameObject.name));
			Debug.Log("boom");
		}
	}

	private Checkpointer cpr;
}
