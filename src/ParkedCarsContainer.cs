/*
 * Keeps the first instance alive across scene loads as a static singleton and destroys any later
 * copy.
 */
using UnityEngine;

public class ParkedCarsContainer : MonoBehaviour {
	public static ParkedCarsContainer instance;
	public GameObject[] allCars ;
	void Awake(){
		if (instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			   instance = this;
		   }
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}
}
