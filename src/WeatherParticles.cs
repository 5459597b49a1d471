/*
 * Keeps a rain or snow particle rig centred on the vehicle every frame and stops its emitters
 * while it is inside trigger colliders tagged "Stop", turning them back on when it leaves. Rain
 * sits 0.4 below the car and snow 5 above it. The car is looked up in Start, so a VehicleControl
 * must exist by then.
 */
using UnityEngine;

public class WeatherParticles : MonoBehaviour {

	public enum particlesTypes{
		rain,
		snow
	}
	public particlesTypes myParticleType;
	Vector3 initialPos;
	float heightDiff;
	public Transform target;
	public ParticleEmitter[] myParticles;
	float rainHeight=-3.36f;


	// Use this for initialization
	void Start () {
		initialPos = transform.position;
		// This replaces any target assigned in the Inspector.
		target = FindObjectOfType<VehicleControl> ().transform;
		initialPos.y = transform.position.y - 0.4f;
	}
	
	// Update is called once per frame
	void Update () {
		heightDiff = initialPos.y - target.position.y;
		if (myParticleType == particlesTypes.rain) {
			transform.position = new Vector3 (target.position.x, target.position.y-0.4f, target.position.z);
		} else if (myParticleType == particlesTypes.snow) {
			transform.position = new Vector3 (target.position.x, target.position.y+5, target.position.z);
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Stop"){
			for (int a = 0; a < myParticles.Length; a++) {
				myParticles [a].emit = false;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if(col.gameObject.tag=="Stop"){
			for (int a = 0; a < myParticles.Length; a++) {
				myParticles [a].emit = true;
			}
		}
	}
}
