/*
 * Tracks each downloadable pack by its index in packNames. Indices 0 to 2 are level packs, and any
 * later entry is a car that Initialize added. Load fetches a pack through the version cache and
 * keeps its AssetBundle in memory. It then tells every open menu, level-select and download screen
 * that a level pack is ready, or, for a car, loads the car's prefab and gives it to the garage. A
 * pack's status is the value kept in status, or, if none is kept, whether the cache holds this
 * version. Cancelling only marks the pack, so the running coroutine drops its result when the
 * download returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Downloadable content packs: the level packs (0: city, 1: snow, 2: rain) and each car kept in an asset bundle.
// A pack is downloaded into the cache, loaded from there into memory, and handed to the screen that asked for it.
public class LevelPackManager : MonoBehaviour {

	static LevelPackManager instance;
	public static float previousProgress;

	/// <summary>
	/// The status values are ordered. DloadProgress compares with &gt;= IS_DOWNLOADED, so both
	/// downloaded and loaded count as complete.
	/// </summary>
	public int NOT_DOWNLOADED = 0;
	public int IS_DOWNLOADING = 1;
	public int IS_DOWNLOADED = 2;
	public int IS_LOADED_IN_MEMORY = 3;

	// Where the packs are served from, and the version of the packs this build wants.
	public string packsURL = "http://assets.example/drivingacademy/packs/";
	/// <summary>
	/// Changing this makes packs cached under another version count as not downloaded, because the
	/// cache is checked against this number.
	/// </summary>
	public int packsVersion = 1;

	public List<string> packNames = new List<string> { "city", "snow", "rain" };
	/// <summary>
	/// Holds only the statuses set in this session. A pack with no entry falls back to the cache
	/// check in GetPackStatus.
	/// </summary>
	Dictionary<int, int> status = new Dictionary<int, int> ();
	Dictionary<int, AssetBundle> bundles = new Dictionary<int, AssetBundle> ();
	Dictionary<int, WWW> downloads = new Dictionary<int, WWW> ();
	HashSet<int> cancelled = new HashSet<int> ();

	public static LevelPackManager Instance {
		get {
			// On first use, creates a manager that stays across scenes when none exists yet.
			if (instance == null)
				instance = new GameObject ("LevelPackManager").AddComponent<LevelPackManager> ();
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null || instance == this) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	// Adds every car of the catalogue that comes in an asset bundle.
	public void Initialize ()
	{
		if (CarDynamicData.carDynamicData == null || CarDynamicData.carDynamicData.DynamicCars == null)
			return;
		foreach (_DynamicCarProperties car in CarDynamicData.carDynamicData.DynamicCars)
			if (car._IsAssetBundle && !packNames.Contains (car._CarName))
				packNames.Add (car._CarName);
	}

	string URL (int pack)
	{
		return packsURL + packNames[pack];
	}

	public int GetPackStatus (int pack)
	{
		if (pack < 0 || pack >= packNames.Count)
			return NOT_DOWNLOADED;
		int s;
		if (status.TryGetValue (pack, out s))
			return s;
		return Caching.IsVersionCached (URL (pack), packsVersion) ? IS_DOWNLOADED : NOT_DOWNLOADED;
	}

	public float DloadProgress (int pack)
	{
		WWW w;
		if (downloads.TryGetValue (pack, out w))
			return w.progress;
		return GetPackStatus (pack) >= IS_DOWNLOADED ? 1f : 0f;
	}

	public void LoadBundleFromCacheInv (string carName)
	{
		// An unknown name gives index -1, which the overload below rejects with an error log.
		LoadBundleFromCacheInv (packNames.IndexOf (carName));
	}

	public void LoadBundleFromCacheInv (int pack)
	{
		if (pack < 0 || pack >= packNames.Count) {
			Debug.LogError ("No such pack: " + pack);
			return;
		}
		// A pack that is already downloading is not started a second time.
		if (GetPackStatus (pack) == IS_DOWNLOADING)
			return;
		// Clears a cancel left from an earlier attempt, so this load is not dropped when it
		// returns.
		cancelled.Remove (pack);
		StartCoroutine (Load (pack));
	}

	IEnumerator Load (int pack)
	{
		if (GetPackStatus (pack) != IS_LOADED_IN_MEMORY) {
			status[pack] = IS_DOWNLOADING;
			WWW www = WWW.LoadFromCacheOrDownload (URL (pack), packsVersion);
			downloads[pack] = www;
			yield return www;
			downloads.Remove (pack);
			// If the pack was cancelled during the wait, the result is dropped, and CancelDownload
			// has already set the status back to not downloaded.
			if (cancelled.Contains (pack))
				yield break;
			if (www.error != null) {
				status[pack] = NOT_DOWNLOADED;
				Debug.Log ("Pack " + packNames[pack] + " download error: " + www.error);
				yield break;
			}
			bundles[pack] = www.assetBundle;
			status[pack] = IS_LOADED_IN_MEMORY;
		}
		// Indices below 3 are level packs and only notify the screens. Higher indices are cars,
		// and their prefab is loaded from the bundle.
		if (pack < 3) {
			foreach (MainMenu m in FindObjectsOfType<MainMenu> ())
				m.AssetBundleDownloadSucceed ();
			foreach (LevelSelection l in FindObjectsOfType<LevelSelection> ())
				l.AssetBundleDownloadSucceed ();
			foreach (DownloadManager d in FindObjectsOfType<DownloadManager> ())
				d.AssetBundleDownloadSucceed ();
		} else {
			// The asset is looked up by the pack's own name, which is the car name.
			AssetBundleRequest request = bundles[pack].LoadAssetAsync (packNames[pack], typeof (GameObject));
			yield return request;
			BaseGarage garage = FindObjectOfType<BaseGarage> ();
			if (garage != null)
				garage.InstantiateAssetBundleCar (request);
		}
	}

	public void CancelDownload ()
	{
		// The keys are copied first because CancelDownload removes entries from downloads during
		// the loop.
		foreach (int pack in new List<int> (downloads.Keys))
			CancelDownload (pack);
	}

	public void CancelDownload (int pack)
	{
		cancelled.Add (pack);
		downloads.Remove (pack);
		status[pack] = NOT_DOWNLOADED;
	}

	public void SetStatusofCancelledCars (string carName)
	{
		int pack = packNames.IndexOf (carName);
		if (pack >= 0 && GetPackStatus (pack) == IS_DOWNLOADING)
			CancelDownload (pack);
	}

	public void UnloadAB_bundle (string carName)
	{
		int pack = packNames.IndexOf (carName);
		AssetBundle b;
		if (pack >= 0 && bundles.TryGetValue (pack, out b)) {
			// Unload(false) frees the bundle but keeps objects already created from it. The pack
			// is still cached, so its status goes back to downloaded.
			b.Unload (false);
			bundles.Remove (pack);
			status[pack] = IS_DOWNLOADED;
		}
	}

	public void ClearCache ()
	{
		// Unload(true) also destroys assets loaded from each bundle, and then the download cache
		// itself is wiped.
		foreach (AssetBundle b in bundles.Values)
			b.Unload (true);
		bundles.Clear ();
		status.Clear ();
		Caching.CleanCache ();
	}
}
