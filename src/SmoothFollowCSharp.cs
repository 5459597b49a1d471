/*
 * Chase camera that runs each LateUpdate, after the target has moved for the frame. It places
 * itself distance units behind the target on the horizontal plane, eases its yaw and height toward
 * the target's, and then looks at the target. With no target assigned, it takes the first object
 * tagged Car as soon as one exists.
 */
using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	/// <summary>
	/// Used as a lerp factor per second; larger values make the height catch up faster.
	/// </summary>
	public float heightDamping = 2.0f;
	/// <summary>
	/// Same idea for yaw: higher means the camera swings behind the target sooner.
	/// </summary>
	public float rotationDamping = 3.0f;
	
	void LateUpdate () {
		// Early out if we don't have a target
		if(target == null && GameObject.FindGameObjectWithTag("Car") != null)
			target = GameObject.FindGameObjectWithTag("Car").transform;
		// Unity's null check also treats a destroyed target as missing.
		if (!target)
			return;
		
				
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// The yaw comes from the camera itself, and LerpAngle takes the short way across 0/360, so
		// going from 350 to 10 turns 20 degrees rather than 340.
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Yaw-only rotation times forward gives the flattened facing; with yaw 90 and distance 10
		// that is +x, so the camera lands 10 units along -x from the target.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
}
