/*
 * Spins this wheel about its local x axis by speed degrees every frame. It spins only while rotate
 * is set, ParkCheck.count is below 2, the game is not paused and AiBehave.stopRotation is false.
 * Start raises speed to 10 unless isInparking is set.
 */
using UnityEngine;

namespace SWS
{
/// <summary>
/// This script rotates the wheels of a vehicle.
/// If this script is attached to wheel objects, set rotate to true.
/// </summary>
 public class Tirerotate:MonoBehaviour
{
  public bool rotate;

	public bool isInparking;
	public float speed = 2;
	void Start () 
	{
		if(!isInparking)
			speed = 10;
	}
	
	
	void Update()
	{
  
		// The rotation is per frame, not per second; at 60 fps, a speed of 10 gives 600 degrees
		// per second.
		if(ParkCheck.count<2 && !Pause.inPause && !AiBehave.stopRotation  &&rotate)
	    base.transform.Rotate (speed, 0, 0);
	}
}
}
