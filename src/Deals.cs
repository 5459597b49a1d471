using UnityEngine;
using UnityEngine.SceneManagement;

// The deals screen: the car packs on offer, one of them shown in 3D.
public class Deals : MonoBehaviour {

	public static string CarViewin3D = string.Empty;
	public static int LastOpenPack;

	public void BackFromDeals ()
	{
		SceneManager.LoadScene ("Garage");
	}
}
