/*
 * Reset reloads the last loaded level by its build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ResetLevel : MonoBehaviour {
	public ResetLevel(){
	}
	
	// Use this for initialization
	void Start () {
		
	}

	public void Reset()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
}
