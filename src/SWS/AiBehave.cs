/*
 * Halts an AI vehicle's minimalMove while a "Car" is inside its trigger, and restarts it at speed
 * 5 one second after that car leaves.
 */
using UnityEngine;
using System.Collections;

namespace SWS {
	public class AiBehave : MonoBehaviour {

		private minimalMove _move;
		/// <summary>
		/// Static, so every AiBehave shares it; each Start resets it to false.
		/// </summary>
		public static bool stopRotation = false;
		public bool fixedRotation = false;
		void Start () {
			_move = this.gameObject.GetComponent<minimalMove>();
			AiBehave.stopRotation = false;
		}

		void Update(){
			if (fixedRotation) {
				this.transform.localRotation = Quaternion.Euler (new Vector3 (this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, 0));
			}
		}

		void  OnTriggerEnter ( Collider obj  ){
			
			if (obj.gameObject.tag == "Car") {
				// Cancelling the pending restart means that a car re-entering within that second
				// keeps the vehicle stopped.
				StopCoroutine ("startcar");
				AiBehave.stopRotation = true;
				_move.ChangeSpeed (0f);
			}
		}
		void  OnTriggerExit ( Collider obj  ){
			if (obj.gameObject.tag == "Car") {
				StartCoroutine ("startcar");
			}
		}
		IEnumerator startcar(){
			yield return new WaitForSeconds (1.0f);
			AiBehave.stopRotation = false;
			_move.ChangeSpeed (5f);
			StopCoroutine ("startcar");
		}


	}
}
