using UnityEngine;

public class RALVENIXAppsFlyer : MonoBehaviour {

	private string iosDevKey = "YOUR_APPSFLYER_DEV_KEY";

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
