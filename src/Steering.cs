using UnityEngine;

// The on-screen steering wheel: its angle, turned by the player, within the maximum.
public class Steering : MonoBehaviour {

	public float maximumSteeringAngle = 200f;
	public float angle;

	public float GetAngle ()
	{
		return Mathf.Clamp (angle, -maximumSteeringAngle, maximumSteeringAngle);
	}
}
