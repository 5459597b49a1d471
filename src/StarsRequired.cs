/*
 * Label for a car's star requirement. Start takes the minimum stars that CarAndLevelUnlockManager
 * holds for the car numbered myCarNumber and writes them into the Text on the first child. The
 * object hides itself when isLamboStars is set and PlayerPrefs stores 1 under car4, checked on
 * every enable and again at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsRequired : MonoBehaviour {

	public int myCarNumber;
	private int starsRequiredForThisCar;
	public bool isPorscheStars;
	public bool isMiniTruckStars;
	public bool isMercStars;
	public bool isCadillacStars;
	public bool isLamboStars;

	public void OnEnable ()
	{
		// GetInt returns 0 for a missing key, so the label hides only once 1 has been stored.
		if(isLamboStars && PlayerPrefs.GetInt("car4") == 1)
		{
			gameObject.SetActive(false);
			return;
		}
	}
	
	public void Start()
	{
		CarAndLevelUnlockManager unlocks = CarAndLevelUnlockManager.instance;
		for (int i = 0; i < unlocks.carStats.Length; i++)
			if (unlocks.carStats[i].carNumber == myCarNumber)
				starsRequiredForThisCar = (int)unlocks.minMaxStarForCars[i].x;
		// This runs before the check, so the text is set even when the object then hides.
		transform.GetChild(0).GetComponent<Text>().text = starsRequiredForThisCar.ToString();
		if(isLamboStars && PlayerPrefs.GetInt("car4") == 1)
		{
			gameObject.SetActive(false);
			return;
		}
	}
	
	void Update () 
	{
	}
	
	public void LogMyFlurry()
	{
	}
}
