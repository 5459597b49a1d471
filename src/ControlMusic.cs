using UnityEngine;

public class ControlMusic : MonoBehaviour {


	private AudioSource myAudio;
	// Use this for initialization
	void Start () {
		myAudio = GetComponent<AudioSource> ();
		UpdateVolume ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateVolume(){
		myAudio.volume = RALVENIXGameConstants.music/6;
	}


}
