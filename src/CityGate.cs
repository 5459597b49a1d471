/*
 * A trigger gate that streams city scenes. When the car enters, levelToUnload is dropped and
 * levelToLoad is added after one second. If the target is not loaded yet, a Loader scene is shown
 * from 0.3 to 1.8 seconds. Start also picks the warning texts by companion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CityGate : MonoBehaviour {
	public bool isTriggered ;
	public bool isTrigger ;
	public bool instantGameOver;
	public string levelToLoad ;
	public string levelToUnload ;
	private bool tunnelLoaded;
	public string msg1;
	public string msg2;
	private Image loader;
	public bool used;
	public string commonSceneName;

	/// <summary>
	/// Pool for msg1 when the justin companion is not selected; one entry is chosen at random.
	/// </summary>
	private string[] texts = { "Careful! You’ll ruin the car." , "Ouch! We could’ve gotten hurt."};
	#region Start stubs

	void Start () {
		if(GameManager.gameManager != null)
		{
			if(GameManager.gameManager.CompanionSelect.justin)
			{
				msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
				msg2 = "Careful! You’re down to last life.";
			}
			else
			{
				msg1 = texts[UnityEngine.Random.Range(0,texts.Length)] ;
				msg2 = "Careful! You’re down to last life." ;
			}
			
		}
	}

	#endregion
	
	void Update () {
		// H unloads "roadsignsnight" and makes levelToLoad the active scene, so levelToLoad must
		// already be loaded.
		if(Input.GetKeyDown(KeyCode.H))
		{
			SceneManager.UnloadScene("roadsignsnight");
			SceneManager.SetActiveScene(SceneManager.GetSceneByName(levelToLoad)) ;
		}
		
		// A four-finger touch loads the city once; tunnelLoaded stops it from repeating on later
		// frames.
		if (!tunnelLoaded && Input.touchCount == 4) {
			LoadCity();
			tunnelLoaded = true ;
		} 
		
	}

	#region Utils

	public bool GetLoadedSceneByName(string name){
		for(int i = 0;i<SceneManager.sceneCount;i++){
			if(SceneManager.GetSceneAt(i).name == name)
				return true;
		}
		return false;
	}

	#endregion

	#region Collisions
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Car") {
			Invoke ("LoadCity",1f);
			// An empty levelToLoad skips the loader, and LoadCity checks both names again when it
			// runs.
			if(!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
			{
				Invoke("StartAnime",0.3f);
			}
		}
	}
	
	void StartAnime(){
		if(!GetLoadedSceneByName("Loader")){
			Application.LoadLevelAdditive("Loader");
		}
		
		Invoke ("StopAnime",1.5f) ;
		
	}
	
	void StopAnime(){
		if(GetLoadedSceneByName("Loader"))
		{
			SceneManager.UnloadScene("Loader");
		}
	}
	
	void LoadCity(){
		if(GetLoadedSceneByName(levelToUnload) && levelToUnload != string.Empty){
			SceneManager.UnloadScene(levelToUnload);
		}
		
		if(!GetLoadedSceneByName(levelToLoad))
		{
			if(levelToLoad != string.Empty)
				
			{
				Application.LoadLevelAdditive(levelToLoad);
			}
		}
	}
	/// <summary>
	/// Gates with isTrigger clear the parent's flag, which needs a CityGate on the parent; other
	/// gates clear their own flag.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car"&&isTrigger) {
			transform.parent.GetComponent<CityGate>().isTriggered = false;
		}		
		if (col.gameObject.tag == "Car"&&!isTrigger)
		{
			isTriggered = false;
		}
	}

	#endregion
}
