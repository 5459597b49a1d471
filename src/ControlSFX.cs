/*
 * Sets every AudioSource on this GameObject to the shared sfx setting divided by 6. The component
 * list is read again on each call.
 */
using UnityEngine;

public class ControlSFX : MonoBehaviour {

	private AudioSource[] myAudio;
	
	void Awake () {
		UpdateVolume ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void UpdateVolume(){
		myAudio = GetComponents<AudioSource> ();
		if (myAudio.Length > 0) {
			for (int i=0; i<myAudio.Length; i++) {
				myAudio [i].volume = RALVENIXGameConstants.sfx / 6;
			}
		}
	}
}
