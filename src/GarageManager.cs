/*
 * Shows one car at a time in the garage. Start spawns the prefab at index counter, and NextCar and
 * PreviousCar destroy that copy and spawn the neighbouring prefab at this object's position and
 * rotation.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts can reach the active manager.
	/// </summary>
	public static GarageManager garage;

	public GameObject[] allCars;

	Cars[] allCarsScript;

	Cars currentCar;

	int counter;

	void Awake()
	{
		garage = this;
	}

	// Use this for initialization
	void Start () {

		allCarsScript = new Cars[allCars.Length];

		for(int a=0;a<allCars.Length;a++)
		{
			allCarsScript[a] = allCars[a].GetComponent<Cars>();
		}

		GameObject tempCar = Instantiate(allCars[counter], transform.position, transform.rotation);
		currentCar = tempCar.GetComponent<Cars>();

		tempCar.SetActive(true);
	}	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NextCar()
	{
		// Stops at the last prefab instead of wrapping; PreviousCar likewise stops at index 0.
		if(counter < allCars.Length - 1)
		{
			counter++;

			Destroy(currentCar.gameObject);

			GameObject tempCar = Instantiate(allCars[counter], transform.position, transform.rotation);
			currentCar = tempCar.GetComponent<Cars>();

			tempCar.SetActive(true);
		}
	}

	public void PreviousCar()
	{
		if(counter > 0)
		{
			counter--;

			Destroy(currentCar.gameObject);

			GameObject tempCar = Instantiate(allCars[counter], transform.position, transform.rotation);
			currentCar = tempCar.GetComponent<Cars>();

			tempCar.SetActive(true);
		}
	}
}
