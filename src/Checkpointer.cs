/*
 * Collects the checkpoint transforms under this object and turns a scene object named
 * CheckpointArrow toward the next one. Every 0.05 s, PointAt slerps the arrow toward the stored
 * position. SetLast, called from checkpoint triggers, moves the target index to last + 1 and hides
 * the arrow once that index passes the final entry.
 */
using UnityEngine;

public class Checkpointer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GameObject.Find("CheckpointArrow")){
			arrow = GameObject.Find("CheckpointArrow").transform;
		}
		else{
			Debug.LogWarning("No Checkpoint Arrow found.");
		}
		int i = 0;
		// The result includes this object's own transform at index 0, followed by descendants at
		// every depth.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach (Transform t in children) {
			i++;
		}
		cp = new Transform[i];
		i = 0;
		foreach (Transform t in children) {
			cp[i] = t;
			i++;
		}
		Debug.Log(cp.Length);
		InvokeRepeating("PointAt", 0.05f, 0.05f);
	}


	void PointAt() {
		if (lookAtIndex < cp.Length && arrow != null) {
			Quaternion rotation = Quaternion.LookRotation(cpPosition - arrow.position);
			arrow.rotation = Quaternion.Slerp(arrow.rotation, rotation, 5f * Time.deltaTime);
		}
	}

	public void SetLast(int last) {
		lookAtIndex = last + 1;
		if (arrow == null) return;
		if (lookAtIndex < cp.Length) {
			cpPosition = cp[lookAtIndex].position;
			arrow.gameObject.SetActive(true);
		}
		else {
			arrow.gameObject.SetActive(false);
		}
	}

	private Transform[] cp;
	private Vector3 cpPosition;
	private int lookAtIndex;
	private Transform arrow;
}
