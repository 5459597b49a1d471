/*
 * Keeps a single persistent instance in the same way as the car prefab holder. When lockedBuild is
 * false, Start also marks level keys 0 to 49 of Level_1 unlocked in PlayerPrefs and saves them.
 */
using UnityEngine;

public class CarsPrefabContainerBundle : MonoBehaviour {
	
	void Awake () {

		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
			
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public bool lockedBuild = false;

	public bool deleteData = false;

	void Start(){
		if (!lockedBuild) {
			for (int i = 0; i < 50; i++) {
				PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + i, 1);
			}
			PlayerPrefs.Save();
		}
	}

	public static CarsPrefabContainerBundle instance;
	public GameObject[] allCars;



}
