using UnityEngine;

public class SceneMode : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
	}
}
