/*
 * Raises the object once at start by posy world units, 0.15 by default.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour {

	public float posy = 0.15f;
	// Use this for initialization
	void Start () {
		transform.position = new Vector3 (transform.position.x,transform.position.y + posy,transform.position.z);
	}
}
