using UnityEngine;
using UnityEngine.SceneManagement;

// The deals screen: the car packs on offer, one of them shown in 3D.
public class Deals : MonoBehaviour {

	public static string CarViewin3D = string.Empty;
	public static int LastOpenPack;

	// Back to the screen the deals were opened over (the store), or to the garage they replaced.
	public void BackFromDeals ()
	{
		if (SceneManager.sceneCount > 1)
			SceneManager.UnloadScene ("Deals");
		else
			SceneManager.LoadScene ("Garage");
	}
}
