using UnityEngine;

// The player car's controller: its speed follows the rigidbody's velocity (no physics is simulated here),
// the engine's revs follow the speed, and it keeps the blinkers and headlights.
public class VehicleControl : MonoBehaviour {

	[System.Serializable]
	public class CarSetting
	{
		public float stiffness = 1f;
		public float maxSpeed = 140f;
	}

	public CarSetting carSetting = new CarSetting ();
	public float speed;
	public float motorRPM;
	public float speedMultiplier = 1f;
	public int isUpperHeadlight;
	public bool isLeftBlinkerOn;
	public bool isRightBlinkerOn;
	public GameObject leftBlinkerLights;
	public GameObject rightBlinkerLights;

	Rigidbody body;

	void Awake ()
	{
		body = GetComponent<Rigidbody> ();
	}

	void Update ()
	{
		if (body == null)
			body = GetComponent<Rigidbody> ();
		speed = body == null ? 0f : body.velocity.magnitude * 3.6f;
		motorRPM = Mathf.Clamp (800f + speed * 40f, 800f, 7000f);
	}

	public void StartLeftBlinker (bool on)
	{
		isLeftBlinkerOn = on;
		if (leftBlinkerLights != null)
			leftBlinkerLights.SetActive (on);
	}

	public void StartRightBlinker (bool on)
	{
		isRightBlinkerOn = on;
		if (rightBlinkerLights != null)
			rightBlinkerLights.SetActive (on);
	}
}
