using UnityEngine;

public class TurnRestriction : MonoBehaviour
{
	public bool isDetector;
	public bool isActive;
	public bool isExitArea;
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Car") {
			isActive = true;
		}
	}
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag =="Car" && isExitArea) {
			transform.parent.GetComponent<TurnRestriction>().isActive = false;
		}
	}
}
