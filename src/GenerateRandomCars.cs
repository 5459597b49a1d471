/*
 * Replaces the placeholder car in myCar with a random prefab from ParkedCarsContainer, parented
 * here at zero local position and rotation; if myCar is unset, nothing happens.
 */
using UnityEngine;

public class GenerateRandomCars : MonoBehaviour
{
	public GameObject myCar;
	void Start()
	{
		if(myCar != null)
		{
			Destroy(myCar);

			myCar = Instantiate(ParkedCarsContainer.instance.allCars[Random.Range(0, ParkedCarsContainer.instance.allCars.Length)], Vector3.zero, Quaternion.Euler(Vector3.zero));
			myCar.transform.parent = this.transform;
			myCar.transform.localPosition = Vector3.zero;
			myCar.transform.localEulerAngles = Vector3.zero;
		}
	}

	void Update()
	{

	}
}
