/*
 * Drives the wheel visuals and path speed of an AI car moving along a bezierMove path. Start sets
 * a high first value for the path speed, and a coroutine brings that ceiling down toward
 * time*differenceFactor. AIControl runs timesPerSecond times a second. It turns the change in yaw
 * into front-wheel steering and raises or lowers the speed, always clamped between time and
 * highTime.
 */
using UnityEngine;
using System.Collections;

public class AIController : MonoBehaviour {

	//The time between waypoints in a low traffic area for the AI car to travel
	public float time;

	//An integer that controls the rate of AI turning and breaking, a higher value will increase the chance that the AI has successful course corrections but may affect movement and appearance negatively
	public float differenceFactor = 3;

	//How many times per second the AI will polls for new information, higher values are safer but cause excessive waste of power
	public float timesPerSecond = 30;

	//The local path of the front wheels, made into a transform so the AI can apply forces
	public Transform[] wheels;

	private float highTime;

	public float initialAccelerationMultiplier = 1;

	//These mainly apply to the wheel turning, but all serve to facilitate Course Correction AI
	public float acceleration = 0.4f;
	public float brakePower = 0.4f;

	private Animation[] wheelAnims;
	private float lastHeading;
	private float headingDif;
	private float correctionFactor;
	private float correctedBearing;
	private Vector3 lastPosition;
	private float positionDif;
	private float wheelDir;
	private float setWheelDir;
	private float lastWheelDir;
	private Transform AICar;
	private SWS.bezierMove carPath;

	private void Start () {
		carPath = GetComponent<SWS.bezierMove>();
		//Set default values of time
		highTime = time*differenceFactor*10;
		carPath.ChangeSpeed(highTime);
		//Refers to the car AI script
		AICar = transform;
		lastHeading = AICar.localEulerAngles.y;
		lastPosition = AICar.position;
		wheelAnims = AICar.GetComponentsInChildren<Animation>();
		// The coroutine runs up to its first yield right now, so its aFactor uses acceleration
		// before the division below.
		StartCoroutine(changeHighTime());

		//Set the callback rate in seconds and make sure units work out, how often the AI controls itself
		float callBackRate = (1/timesPerSecond);
		//Divide by 30 for consistency across different callback times
		correctionFactor = timesPerSecond/30;
		//Help steering move smoothly when callback rate is changed
		correctedBearing = 1.5f/correctionFactor;
		// Scales per-tick steps so their effect per second matches 30 ticks; at 60 ticks
		// correctionFactor is 2, and acceleration 0.4 becomes 0.2.
		acceleration = acceleration/correctionFactor;
		brakePower = brakePower/correctionFactor;
		InvokeRepeating("AIControl", 2, callBackRate);
	}

	IEnumerator changeHighTime()
	{
		float aFactor = 1+acceleration*initialAccelerationMultiplier;
		// With acceleration 0.4 and multiplier 1, aFactor is 1.4 and highTime goes 60, 42.9, 30.6,
		// 21.9, 15.6, 11.2, 8.0, 5.7 in 0.05 second steps, after which it is pinned to 6.
		while(highTime>time*differenceFactor)
		{
			yield return new WaitForSeconds(0.05f);
			highTime = highTime/aFactor;
			carPath.ChangeSpeed(Mathf.Clamp(carPath.speed - acceleration*initialAccelerationMultiplier, time, highTime));
		}
		highTime = time*differenceFactor;
	}
	private void AIControl()
	{
		headingDif = Mathf.DeltaAngle(lastHeading, AICar.localEulerAngles.y);
		positionDif = (AICar.position - lastPosition).magnitude;		
		if (Mathf.Abs(headingDif) >= 0.8f)
		{
			// The Clamp argument also writes wheelDir, so a yaw change of at least 0.8 degrees
			// adds to the steering angle, which is kept within ±30.
			wheelDir = Mathf.Clamp(wheelDir += headingDif/correctionFactor, -30, 30);
		} else if (Mathf.Abs(headingDif) <= 0.8f && Mathf.Abs(wheelDir) > 0.3f)
		{
			wheelDir = wheelDir/1.5f;
		} else if (Mathf.Abs(headingDif) <= 0.2f)
		{
			wheelDir = 0;
		}
		
		lastWheelDir = setWheelDir;
		
		// setWheelDir trails wheelDir by correctedBearing per tick (1.5 degrees at 30 ticks) and
		// stops moving once it is within 2 degrees.
		if (Mathf.Abs(wheelDir - setWheelDir) >= 2)
		{
			if (wheelDir > setWheelDir)
			{
				setWheelDir += correctedBearing;
			} else {
				setWheelDir -= correctedBearing;
			}
		}
		
		for(int i = 0; i < wheels.Length; i++)
		{
			// Only the first two entries, the front wheels, are steered; the rest are held
			// straight.
			if (i < 2)
				wheels[i].localEulerAngles = new Vector3(0, setWheelDir, 0);
			else
				wheels[i].localEulerAngles = new Vector3(0, 0, 0);
			wheelAnims[i].GetComponent<Animation>()["WheelRotate"].speed = 40*correctionFactor*positionDif;
			Debug.Log("Position dif: " + positionDif + " Speed: " + wheelAnims[0].GetComponent<Animation>()["WheelRotate"].speed + " Correction factor: " + correctionFactor);
		}

		// A turn of more than 10 degrees that is held or unwinding adds brakePower; any other case
		// subtracts acceleration, and both results are clamped to time..highTime.
		if (Mathf.Abs(setWheelDir) > 10 && (Mathf.Abs(lastWheelDir) - Mathf.Abs(setWheelDir)) >= 0)
		{
			carPath.ChangeSpeed(Mathf.Clamp(carPath.speed + brakePower, time, highTime));
		} else {
			carPath.ChangeSpeed(Mathf.Clamp(carPath.speed - acceleration, time, highTime));
		}
		// Stored so the next tick can measure its differences.
		lastHeading = AICar.localEulerAngles.y;
		lastPosition = AICar.position;
	}
}
