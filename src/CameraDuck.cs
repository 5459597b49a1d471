/*
 * Pulls the main CarCameras view in close and low while this trigger touches objects tagged
 * "Obstacle", and restores the normal framing when the last one leaves. Distance jumps at once,
 * while height and pitch are eased by the Lerp coroutines. Their handles are kept so a new ease
 * can stop the one still running. On start and on each enable it eases back to the normal values
 * after a short delay.
 */
using UnityEngine;
using System.Collections;

public class CameraDuck : MonoBehaviour {

	private CarCameras cam;

	/// <summary>
	/// Count of overlapping obstacles; it keeps the view ducked until every one has exited, and it
	/// never drops below zero.
	/// </summary>
	private int obstructors = 0;

	private float duckDistance;
	private float duckHeight;
	private float duckPitch;

	private bool canChangeCam = true;
	private Coroutine heightLerp, pitchLerp;

	private float normDistance;
	private float normHeight;
	private float normPitch;

	public 	void Start(){
		cam = Camera.main.GetComponent <CarCameras>();

		//norm
		normDistance = 13.33f;
		normHeight = 6.5f;
		normPitch = -4.93f;

		//duck
		duckDistance = 6f;
		duckHeight = 2.5f;
		duckPitch = -1f;

		StartCoroutine (OnStart ());
	}

	IEnumerator OnStart(){
		
		yield return new WaitForSeconds(0.05f);

		StartCoroutine (LerpDistance (cam.distance, normDistance));
		heightLerp = StartCoroutine (LerpHeight (cam.height, normHeight ));
		pitchLerp = StartCoroutine (LerpPitch (cam.pitchAngle, normPitch ));
	}

	void OnEnable(){
		StartCoroutine (OnStart ());
	}


	/// <summary>
	/// Runs as a coroutine: after ducking it blocks a repeat duck for 1.5 s, though each obstacle
	/// that enters is still counted.
	/// </summary>
	IEnumerator OnTriggerEnter (Collider c){
	
		if (c.gameObject.tag == "Obstacle") {
			obstructors += 1;
			if (canChangeCam) {
				canChangeCam = false;
				cam.distance = duckDistance;
				if (heightLerp != null) StopCoroutine (heightLerp);
				if (pitchLerp != null) StopCoroutine (pitchLerp);
				heightLerp = StartCoroutine (LerpHeight (cam.height, duckHeight));
				pitchLerp = StartCoroutine (LerpPitch (cam.pitchAngle, duckPitch));
				yield return new WaitForSeconds (1.5f);

				canChangeCam = true;
			}
		}

	}

	void OnTriggerExit (Collider c){
		if (c.gameObject.tag == "Obstacle") {
			if (obstructors > 0) {
				obstructors -= 1;
			}

			if (obstructors < 1) {
				cam.distance = normDistance;
				if (heightLerp != null) StopCoroutine (heightLerp);
				if (pitchLerp != null) StopCoroutine (pitchLerp);
				heightLerp = StartCoroutine (LerpHeight (cam.height, normHeight));
				pitchLerp = StartCoroutine (LerpPitch (cam.pitchAngle, normPitch));
			}
		}
	}

	/// <summary>
	/// Moves cam.height toward to in steps of a tenth of the starting gap, one every 0.025 s; for
	/// 6.5 to 2.5 the step is 0.4. The loop tests the live value, so it can stop up to one step
	/// past the target, and it does nothing when from equals to.
	/// </summary>
	public IEnumerator LerpHeight(float from , float to){
		float difference = Mathf.Abs ((from) - to);
		float step = difference / 10.0f;

		if (to > from) {
			while (cam.height < to) {
				cam.height += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.height > to) {
				cam.height -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}


	}

	public IEnumerator LerpDistance(float from , float to){
		float difference = Mathf.Abs ((from) - to);
		float step = difference / 10.0f;

		if (to > from) {
			while (cam.distance < to) {
				cam.distance += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.distance > to) {
				cam.distance -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}

	public IEnumerator LerpPitch(float from , float to){
		float difference = Mathf.Abs ((from) - to);
		float step = difference / 10.0f;

		if (to > from) {
			while (cam.pitchAngle < to) {
				cam.pitchAngle += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.pitchAngle > to) {
				cam.pitchAngle -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}
}
