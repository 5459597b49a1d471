using UnityEngine;
using System;
using System.Globalization;

// Counts the days since the game was first started on this device (kept across scenes from build index 0).
public class DateMaster : MonoBehaviour {

	public static DateMaster instance;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else if (instance != this) {
			Destroy (gameObject);
		}
		if (!PlayerPrefs.HasKey ("InstallDate")) {
			PlayerPrefs.SetString ("InstallDate", DateTime.Today.ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture));
			PlayerPrefs.Save ();
		}
	}

	public int returnDays ()
	{
		DateTime installed;
		if (!DateTime.TryParseExact (PlayerPrefs.GetString ("InstallDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out installed))
			return 0;
		return (int)(DateTime.Today - installed).TotalDays;
	}
}
