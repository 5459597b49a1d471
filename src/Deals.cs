using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;

// The deals screen: the four-car pack on offer, and a car of the deal shown in 3D.
public class Deals : MonoBehaviour {

	public static string CarViewin3D = string.Empty;
	public static int LastOpenPack;

	public Text packOf4CarsPrice;

	void Start ()
	{
		packOf4CarsPrice.text = RALVENIXGameConstants.Pack_of_4_cars_IAP;
	}

	// A car of the deal, shown in 3D; its back button returns here.
	public void ViewCarIn3D (string carName)
	{
		CarViewin3D = carName;
		SceneManager.LoadScene ("DealsCarsView");
	}

	// The four-car pack: once bought, what the store's restore gives for it (CarProperties).
	public void BuyPackOf4Cars ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
		IAP.purchaseNonconsumableProduct ("com.ralnovan.packof4cars", (didSucceed, error) => {
			if (!didSucceed) {
				Debug.Log ("Purchase Error: " + error);
				return;
			}
			MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
			MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
			RALVENIXGameConstants.Deal1Purchased = true;
			foreach (string car in new[] { "Beetle", "Topsy_Turvy_Bus", "Gaz_Tiger", "Nissan_Murano" })
				P31Prefs.setBool ("CarIsUnlock_" + car, true);
			PlayerPrefs.Save ();
		});
	}

	// Back to the screen the deals were opened over (the store), or to the garage they replaced.
	public void BackFromDeals ()
	{
		if (SceneManager.sceneCount > 1)
			SceneManager.UnloadScene ("Deals");
		else
			SceneManager.LoadScene ("Garage");
	}
}
