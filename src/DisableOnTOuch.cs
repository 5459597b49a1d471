/*
 * Hides this object's mesh once a "Car"-tagged collider enters its trigger.
 */
using UnityEngine;

public class DisableOnTOuch : MonoBehaviour {

	void OnTriggerEnter(Collider obj){
		if(obj.gameObject.tag == "Car"){
			GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
