using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class Loading : MonoBehaviour {
	//existence on only one game object as a singleton thru an object
	public static Loading load;
	 
	public Text loadingPercent;

	void Awake(){
		//when load  not exists
		if(load == null ){
			DontDestroyOnLoad(gameObject);
			load=this; // load points to this object
		} else if(load !=this){ // if there exists another load ( so  that it does not conflict with the next scene) destroy it
			Destroy(gameObject);
		}
	}

	void Start( ){
	}

	void Update(){
	}
	public void LoadLevelWithPercentage( string level)
	{
		StartCoroutine("LoadLevelWithPercentageInternal",level);
		foreach (Transform child in transform) {
			child.gameObject.SetActive (true);
		}
	}
	IEnumerator LoadLevelWithPercentageInternal(string levelName)
	{
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		loadingPercent.text = (async.progress * 100).ToString();
		while (!async.isDone) {
			yield return null;
			loadingPercent.text = (async.progress * 100).ToString();
		}
		Debug.Log("Loading complete");
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
		}
	}

}
