/*
 * Stops an Animator by switching it to its "Empty" state five seconds after start, and again five
 * seconds after each StartIenumeratoe call.
 */
using UnityEngine;
using System.Collections;

public class CamAutoStop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke ("Stop", 5f);
	}

	void Stop(){
		CancelInvoke ("Stop");
		if (GetComponent<Animator> () != null) {
			GetComponent<Animator> ().Play ("Empty");
		}
	}

	public void StartIenumeratoe(){
		StartCoroutine ("stopenim");
	}
	IEnumerator stopenim(){
		yield return new WaitForSeconds(5f);
		 
		GetComponent<Animator> ().Play ("Empty");
	}

}
