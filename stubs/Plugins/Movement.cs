// Stand-ins for the movement kits the world uses (Simple Waypoint System, Standard Assets' third-person character,
// the traffic kit, the smart AI car, the Mecanim locomotion sample): called members only; they store what they are told.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
	public class minimalMove : MonoBehaviour
	{
		public float speed = 5;
		public bool moving;
		public void ChangeSpeed (float value) { speed = value; }
		public void StartMove () { moving = true; }
	}

	public class bezierMove : MonoBehaviour
	{
		public float speed = 5;
		public void ChangeSpeed (float value) { speed = value; }
	}
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public Vector3 lastMove;
		/// <summary>
		/// Only records the vector; Standard Assets' ThirdPersonCharacter turns, crouches and jumps
		/// the character through its animator and rigidbody.
		/// </summary>
		public void Move (Vector3 move, bool crouch, bool jump) { lastMove = move; }
	}
}

public class TSSimpleCar : MonoBehaviour
{
	public bool stopped;
	public void StopCarMovement () { stopped = true; }
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float compression = 1;
	public float AntiRollBarForce;
}

public class TSTrafficSpawner : MonoBehaviour
{
	public float MaxDistance = 200;
}

public class TSTrafficAI : MonoBehaviour
{
	public delegate void OnUpdateAIDelegate (float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void UpdateCarSpeedDelegate (out float carSpeed);
	public OnUpdateAIDelegate OnUpdateAI;
	public UpdateCarSpeedDelegate UpdateCarSpeed;
}

public class SAICWaypointsContainer : MonoBehaviour
{
	public List<Transform> waypoints = new List<Transform> ();
}

public class SAICSmartAICar : MonoBehaviour
{
	public float motorInput;
	public int totalWaypointPassed;
	public SAICWaypointsContainer waypointsContainer;
}

public class Locomotion
{
	readonly Animator animator;
	public float speed, direction;
	public Locomotion (Animator animator) { this.animator = animator; }
	/// <summary>
	/// Stores the values; the Mecanim sample sets animator parameters from them.
	/// </summary>
	public void Do (float speed, float direction) { this.speed = speed; this.direction = direction; }
}
