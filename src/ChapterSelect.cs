using UnityEngine;
using Prime31;

// The chapter-select screen: its free-drive and congratulation popups and the permission popup.
public class ChapterSelect : MonoBehaviour {

	public static ChapterSelect _inst;

	public GameObject FreeDriveLockedPopUp;
	public GameObject FreeDriveUnLockedPopUp;
	public GameObject CongratsPopUp;
	public GameObject permissionPopup;

	void Awake ()
	{
		_inst = this;
	}

	//this is the popup grant permission button
	public void RequestPermission ()
	{
		permissionPopup.SetActive (false);
		string[] permissions = {"android.permission.ACCESS_COARSE_LOCATION","android.permission.WRITE_EXTERNAL_STORAGE"};
		EtceteraAndroid.requestPermissions (permissions, 575757);
	}
}
