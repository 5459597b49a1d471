/*
 * Debug key handler: keys 1 to 3 schedule CheckProgress to run every 10 seconds, starting 10
 * seconds later, and A clears the LevelPackManager cache.
 */
using UnityEngine;

public class Invoker : MonoBehaviour {

	public LevelPackManager levelPackMan;

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Alpha1))
		{
			// Cancelling first keeps repeated presses from stacking several repeating calls.
			CancelInvoke("CheckProgress");
			InvokeRepeating("CheckProgress",10,10);
		}

		else if(Input.GetKeyUp(KeyCode.Alpha2))
		{
			CancelInvoke("CheckProgress");
			InvokeRepeating("CheckProgress",10,10);
		}

		else if(Input.GetKeyUp(KeyCode.Alpha3))
		{
			CancelInvoke("CheckProgress");
			InvokeRepeating("CheckProgress",10,10);
		}
		else if(Input.GetKeyUp(KeyCode.A))
		{
			LevelPackManager.Instance.ClearCache();
		}


		else if(Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.E)) {
		}

	}


	void CheckProgress()
	{

	}

	void DownloadComplete()
	{
		print("complete");
	}
}
