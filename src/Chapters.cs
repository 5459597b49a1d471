using UnityEngine;

public class Chapters : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void Parking(){
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Parking Levels");
	}

	public void Racing(){
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Racing Levels");
	}

	public void TimeTrial(){
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Time Trial");
	}

	public void Settings(){

	}
}
