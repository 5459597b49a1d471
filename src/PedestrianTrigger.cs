using UnityEngine;

public class PedestrianTrigger : MonoBehaviour
{
	public PedestrianRoadSign myPedestrian;
	// Use this for initialization
	void Start()
	{}
	
	// Update is called once per frame
	void Update()
	{}
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Car") {
			myPedestrian.StartPedestrian ();
			myPedestrian.GetComponent<MoveForward>().enabled = true;
			myPedestrian.GetComponent<SmartPedestrian>().enabled = true;
		}
	}
}
