/*
 * Persistent singleton that holds car unlock thresholds. At start it reads minimum and maximum
 * star counts for each car from PlayerPrefs into minMaxStarForCars, and each minimum into carStars.
 * It also finds which threshold in carStars lies just below or just above a given star count. The
 * P and M keys run the latest-unlocked-car lookups.
 */
using UnityEngine;

public class CarAndLevelUnlockManager : MonoBehaviour {

	public static CarAndLevelUnlockManager instance;
	public Sprite notificationSprite;
	public string subHeader;

	public Sprite[] allLevelSprites;
	public Sprite[] allCarSprites;

	/// <summary>
	/// Thirty-two threshold slots that the two star searches below scan: each car's minimum stars,
	/// filled at Start.
	/// </summary>
	int [] carStars = new int[32];
	public Vector3[] minMaxStarForCars;

	public carUnlockStats[] carStats;


	void Awake()
	{
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this){
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {

		// minMaxStarForCars needs at least as many entries as carStats. Each entry's own keys are
		// only checked for presence; the values come from unlock_car_ keys numbered i+1 and i+2,
		// which are unlock_car_1 and unlock_car_2 for the first car.
		for (int i = 0; i <carStats.Length; i++) {
				if(PlayerPrefs.HasKey(carStats[i].minPlayerPrefs)) {
					minMaxStarForCars[i].x = PlayerPrefs.GetInt("unlock_car_"+(i+1).ToString());
				}
				
				if(PlayerPrefs.HasKey (carStats[i].maxPlayerPrefs)) {
					minMaxStarForCars[i].y = PlayerPrefs.GetInt("unlock_car_"+(i+2).ToString());
				}
				carStars[i] = (int)minMaxStarForCars[i].x;
			}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.P))
		{
			GetLatestUnlockedCar();
		}
		if(Input.GetKeyDown(KeyCode.M))
		{
			print(GetLatestUnlockedCar2());
		}

	}




	public void CheckIfLevelIsAlreadyUnlocked()
	{


		PlayerPrefs.Save();
	
	}


	public void CheckIfCarIsAlreadyUnlocked()
	{

		subHeader = string.Empty;
	}


	public int GetNextLowerStars(int curStars)
	{
		int star = 0;

		for (int i = 0; i < carStars.Length; i++) {
		
			// Keeps the largest threshold not above curStars: with thresholds 0, 5, 12 and 10
			// stars it returns 5, and it returns 0 when none qualify.
			if(carStars[i]<=curStars && star <= carStars[i])
			{
				star = carStars[i];
					}
		}

		return star;
	}

	public int GetNextHigherStars(int curStars)
	{
		int star = 10000;
		for (int i = carStars.Length -1; i >=0; i--) {
			// Keeps the smallest threshold strictly above curStars: with thresholds 0, 5, 12 and
			// 10 stars it returns 12, and it returns 10000 when none is higher.
			if(carStars[i]!=curStars && carStars[i]>curStars && carStars[i]<star)
			{
				star = carStars[i];
			}
		}
		
		return star;

	}

	public int GetLatestUnlockedCar2()
	{
		int number = 0;

		



		return number;
	}


	public int GetLatestUnlockedCar()
	{
		int number = 0;

		


		return carStats[number].carNumber;
	}


}


[System.Serializable]
public class carUnlockStats
{
	public string minPlayerPrefs;
	public string maxPlayerPrefs;
	public int carNumber;
}
