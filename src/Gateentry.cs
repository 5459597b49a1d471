/*
 * Sets a gate open or closed at start and flips it on each toggleGate call, with isRight choosing
 * the right-side or left-side clips.
 */
using UnityEngine;

public class Gateentry : MonoBehaviour {
	private Animator gateanim;
	public  bool atStartOpen;
	public bool isRight;

	// Use this for initialization
	void Start () {
		gateanim = gameObject.GetComponent<Animator>();
		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		}else{
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		}
	}

	public void toggleGate(){

		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		}else{
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		}	
		// After a toggle, atStartOpen holds the current state, so the next call plays the opposite
		// clip.
		atStartOpen = !atStartOpen;
	}

}
