/*
 * Holds a reference to a camera GameObject; its per-frame Update does no work.
 */
using UnityEngine;

public class CamEffect : MonoBehaviour {

	public GameObject cam;

	void Update () {
	
}
}
