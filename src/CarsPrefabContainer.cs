/*
 * Keeps the first instance alive across scene loads as the shared holder. Later copies destroy
 * their own GameObject.
 */
using UnityEngine;

public class CarsPrefabContainer : MonoBehaviour {

	void Awake () {

		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
			
		} else if (instance != this) {
			Destroy(gameObject);
		}
		
	}

	public static CarsPrefabContainer instance;
	public GameObject[] allCars;
}
