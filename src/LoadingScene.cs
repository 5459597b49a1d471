/*
 * Persists across scene loads, resets the time scale, and destroys itself three seconds after the
 * next level loads. While enabled it sees every log message. A message about a scene that could
 * not be loaded brings up an Android alert, and either button then sends the player to
 * ChapterSelect.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using  Prime31;
public class LoadingScene : MonoBehaviour {
	public string output="";
	public string stack="";


	void Start () {
		DontDestroyOnLoad (this.gameObject);
		print ("Loading added ");
		Time.timeScale = 1;
	}
	void Update () {
		
	}
	void OnEnable () {
		Application.RegisterLogCallback (HandleLog);
	}
	void OnDisable () {
		// Passing null removes the callback, so no log handling outlives this object.
		Application.RegisterLogCallback (null);
	}
	void OnLevelWasLoaded(int level){
		Invoke ("Destruct", 3f);
	}
	public void Destruct(){
		Destroy (this.gameObject);
	}


	void HandleLog(string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
		Debug.Log ("HandleLog output " + output + "stack " + stack);
		if (output.Contains ("couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.")){
			// Subscribes before showing the alert; the handler unsubscribes on its first call, so
			// it runs once per subscription.
			EtceteraAndroidManager.alertButtonClickedEvent += TakeUserToTheChapterSelect;
			EtceteraAndroid.showAlert("Oops! We’re stuck in a traffic jam.", "This can happen if there is insufficient space on your device, or there is an error with the downloads. \n Tap Reset to clear downloads and try again.", "Not Now" , "Reset");
		}
	}

	void TakeUserToTheChapterSelect(string text){
		EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheChapterSelect;
		if (text == "Not Now") {
			SceneManager.LoadSceneAsync ("ChapterSelect");
		} else if (text == "Reset") {

			SceneManager.LoadSceneAsync ("ChapterSelect");
		}
	}











}
