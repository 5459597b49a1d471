/*
 * Downloads snow, rain and car asset bundles through Unity's WWW cache and keeps each loaded
 * bundle in a static dictionary keyed by url plus version. One instance survives scene loads.
 * Callers start a download with DownloadAssets or DownloadCarAssets, read downloadPercentage while
 * it runs, fetch the bundle with getAssetBundle and release it with Unload. Finished snow, rain
 * and car downloads are recorded in PlayerPrefs, and a recorded car pack is loaded again from the
 * cache at start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetBundleManagerNew : MonoBehaviour {
	
	//list of all asset bundle urls

	public static string snowUrl = "http://cdn.example/content/hsdt/asset_bundle/ios/snow";
	/// <summary>
	/// downloadAssetBundle compares a url against these fields by value to pick which PlayerPrefs
	/// flag to set.
	/// </summary>
	public static string rainUrl = "http://cdn.example/content/hsdt/asset_bundle/ios/rain";
	public static string carsUrl = "http://cdn.example/content/hsdt/asset_bundle/ios/cars";


	//singleton of asset bundle manager
	public static AssetBundleManagerNew instance;
	//current version of asset bundle needed to be downloaded
	public int version = 0;
	//current asset bundle
	[HideInInspector]
	public AssetBundle bundle;

	[HideInInspector]
	public int downloadPercentage = 0;
	/// <summary>
	/// Holds the download in progress: Update reads its progress, and StopDownload or a finished car
	/// pack disposes it and clears the field. Both download coroutines share it, so a second
	/// download replaces the one being tracked.
	/// </summary>
	WWW download = null;

	GameObject _myPrefab;

	// class for local asset bundle storage... can be similar ot what one already has for progress downloading score for any download screen and handling #s of download
	class AssetBundleRef {
		public AssetBundle assetBundle = null;
		public int version;
		public string url;
		
		public AssetBundleRef(string strUrlIn, int intVersionIn) {
			url = strUrlIn;
			version = intVersionIn;
		}
	};

	//asset bundle downloaded, this should also store locally on device
	public enum allAssetBundleType {
		none = 0,
		snow,
		rain,
		city
		
	}

	/// <summary>
	/// Static, so entries outlive this component; a key is the url followed by the version, so the
	/// rain url with version 2 ends in "rain2".
	/// </summary>
	static Dictionary<string, AssetBundleRef> dictAssetBundleRefs = new Dictionary<string,AssetBundleRef> ();

	/// <summary>
	/// The first instance is kept across scene loads, and any later copy destroys itself.
	/// </summary>
	void Awake(){
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}

	public void Start(){
		if(isCarPackDownloaded)
		{
			// Version 1 lets LoadFromCacheOrDownload reuse the cached copy instead of fetching it
			// again.
			DownloadCarAssets(carsUrl, 1);
		}

	}
	// public methods for calling download functions
	public void DownloadAssets(string url, int ver){
		StartCoroutine (downloadAssetBundle (url, ver));
	}

	public void DownloadCarAssets(string url, int ver){
		StartCoroutine (downloadCarsAssetBundle (url, ver));
	}

	void Update(){

		//the real download....
		if (download != null) {
			// Convert rounds the value, so a progress of 0.456 becomes 46.
			downloadPercentage = Convert.ToInt16(download.progress * 100);
		}
	}

	public void StopDownload(){
		download.Dispose();
		download = null;
	}


	//access to the downloaded asset bundle
	public static  AssetBundle getAssetBundle(string url, int version){
		string strKeyName = url+version.ToString();
		AssetBundleRef abRef;
		// Returns null when this url and version pair has not finished downloading or has been
		// unloaded.
		if (dictAssetBundleRefs.TryGetValue (strKeyName, out abRef)) {
			return abRef.assetBundle;
		}
		return null;
	}
	
	//IEnumerator that downloads the asset bundle
	public IEnumerator downloadAssetBundle(string url, int version){


		string strKeyName = url+version.ToString();
		
		//Load asset bundle
		bundle = null;;
		
		// LoadFromCacheOrDownload returns the cached bundle when this url and version is already
		// cached, and otherwise downloads and caches it.
		download = WWW.LoadFromCacheOrDownload(url,version);

		yield return download;
		
		// Check if download has any error
		if (download.error != null){
			// Throwing ends the coroutine here, so no flag is saved and nothing is added to the
			// dictionary.
			throw new System.Exception("WWW download:" + download.error);
		}

		// If not, get the unpackaged assetbundle from cache...
		bundle = download.assetBundle;

		if(url==snowUrl)
		{
			PlayerPrefs.SetInt("snowDownloaded",1);
		} else if(url==rainUrl) {
			PlayerPrefs.SetInt("rainDownloaded",1);
		}
		PlayerPrefs.Save();
			

		// put this asset bundle into local data structure...
		AssetBundleRef abRef = new AssetBundleRef(url,version);
		abRef.assetBundle = download.assetBundle;

		// Dictionary.Add throws if this url and version is already stored, so a pair must be
		// unloaded before it is downloaded again.
		dictAssetBundleRefs.Add(strKeyName,abRef); 
		
	}

	public IEnumerator downloadCarsAssetBundle(string url, int version){
		
		
		string strKeyName = url+version.ToString();
		
		//Load asset bundle
		bundle = null;
		
		download = WWW.LoadFromCacheOrDownload(url,version);
		
		yield return download;
		
		// Check if download has any error
		if (download.error != null){
			throw new System.Exception("WWW download:" + download.error);
		}
		
		// If not, get the unpackaged assetbundle from cache...
		bundle = download.assetBundle;
		// Set before the prefab loads, so the flag is saved even if the loading below fails.
		isCarPackDownloaded = true;



		// The bundle must contain a GameObject named "all cars"; it is instantiated once loading
		// finishes.
		AssetBundleRequest request = bundle.LoadAssetAsync("all cars",typeof(GameObject));
		yield return request;
		GameObject prefab = request.asset as GameObject;
		Instantiate(prefab);

		// Unload(false) frees the bundle but keeps the cars already instantiated from it.
		bundle.Unload(false);
		download.Dispose();
		download = null;
		
		// put this asset bundle into local data structure...
		AssetBundleRef abRef = new AssetBundleRef(url,version);
		abRef.assetBundle = bundle;
		
		dictAssetBundleRefs.Add(strKeyName,abRef); 
		
	}




	/// <summary>
	/// Loads a GameObject through AssetBundles.AssetBundleManager, instantiates it if it was found
	/// and logs how long the load took.
	/// </summary>
	protected IEnumerator InstantiateGameObjectAsync(string assetBundleName, string assetName)
	{
		// This is simply to get the elapsed time for this phase of AssetLoading.

		float startTime = Time.realtimeSinceStartup;
		
		// Load asset from assetBundle.
		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
		
		// If the asset bundle didn't download properly.
		if (request == null)
		{
			// A null request means the bundle did not download, so nothing is loaded or logged.
			yield break;
		}
		
		// Wait for asynchronous web request to return.
		yield return StartCoroutine(request);
		
		// Get the asset.
		GameObject prefab = request.GetAsset<GameObject>();

		// Instantiate the asset in the game.
		if (prefab != null)
		{
			Instantiate(prefab);
		}


		
		// Calculate and display the elapsed time.
		float elapsedTime = Time.realtimeSinceStartup - startTime;


		Debug.Log(assetName + (prefab == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
	}
	
	public static void Unload(string url, int version, bool allObjects){
		
		string strKeyName = url + version.ToString ();
		
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue (strKeyName, out abRef)) {
			// With allObjects true, objects already loaded from the bundle are destroyed too; with
			// false they stay.
			abRef.assetBundle.Unload (allObjects);
			abRef.assetBundle = null;
			dictAssetBundleRefs.Remove(strKeyName);
		}
	}

	/// <summary>
	/// Stored as 1 or 0 under the PlayerPrefs key "carPack"; a missing key reads as false.
	/// </summary>
	public static bool  isCarPackDownloaded{
		get
		{
			return PlayerPrefs.GetInt("carPack",0) ==1;


		}

		set{
			PlayerPrefs.SetInt("carPack" , value ? 1 : 0);
			PlayerPrefs.Save();
		}
	
	}


}
