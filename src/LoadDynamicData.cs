/*
 * Loads per-level star targets and bonuses for three level sets and caches them as PlayerPrefsX
 * integer arrays: city driving with 50 levels, and mission and night with 25 each. On the first
 * Start of a session the bundled JSON assets are always parsed first. If a network is reachable, a
 * coroutine then downloads all three sets and parses them again, falling back to the bundled asset
 * for any file that fails. Each set is written only when its "Version" is at least the version
 * stored in the shared constants.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleJSON;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

/// <summary>
/// Single surviving instance, reachable through the static dynamicData field; duplicates destroy
/// themselves in Awake.
/// </summary>
public class LoadDynamicData : MonoBehaviour 
{
	public static LoadDynamicData dynamicData;
	

	public JSONNode dynamic_City_Driving_Data;
	public JSONNode dynamic_Mission_Data;
	public JSONNode dynamic_Night_Data;
	public JSONNode root_values;

	
	private string rootjsonstring;
	private string json_City_Driving_string;
	private string json_Mission_string;
	private string json_Night_string;

	
	void Awake () 
	{

		if(dynamicData == null)
		{
			DontDestroyOnLoad(gameObject);
			dynamicData = this;
		}
		else if(dynamicData != this)
		{
			Destroy(gameObject);
		}
		
		
	}
	void Start()
	{
		// The flag is set only after the online pass finishes, so an offline-only session re-reads
		// the bundled assets each time a new instance starts.
		if(!RALVENIXGameConstants.isLevelDynamicDataLoaded)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) 
			{
				// Both branches load the bundled files first; the reachable branch additionally
				// starts the download, whose results overwrite the cached arrays when their
				// versions allow.
				LoadValuesOffline();   // already populates values
				StartCoroutine("LoadValuesOnline");
			}
			else 
			{
				LoadValuesOffline();
			}
		}
		
	}

	 /// <summary>
	 /// The index JSON is fetched and parsed into root_values, but the three level URLs come from
	 /// the shared constants. All three requests are started at once and then awaited one after
	 /// another, each with its own bundled fallback.
	 /// </summary>
	 IEnumerator LoadValuesOnline()
     {
        // Start a download of the given URL
        string rooturl = RALVENIXGameConstants.dynamicDataLink;
        WWW rootwww = new WWW (rooturl);
 
        // Wait for download to complete
        yield return rootwww;
 
        // Assign json string to the 'rootjsonstring' variable for global use
        if (rootwww.error == null) 
        {
            Debug.Log ("Loaded following JSON string" + rootwww.text);
            rootjsonstring = rootwww.text;
        }
        else 
		{
            Debug.Log ("ERROR: " + rootwww.error);
            rootjsonstring = "{}";
        } 
		root_values = JSON.Parse(rootjsonstring);
		string url_City_Driving = RALVENIXGameConstants.CityDrivingDynamicLevelDataURL;
		string url_Mission = RALVENIXGameConstants.MissionDynamicLevelDataURL;
		string url_Night = RALVENIXGameConstants.NightDynamicLevelDataURL;
		WWW www_CD = new WWW (url_City_Driving);
		WWW www_M = new WWW (url_Mission);
		WWW www_ND = new WWW (url_Night);
		

		// Each download is checked on its own, so one failed file falls back to its bundled copy
		// while the others keep their downloaded text.
		yield return www_CD;
		if (www_CD.error == null) 
        {
            Debug.Log ("Loaded following JSON string" + www_CD.text);
            json_City_Driving_string = www_CD.text;
        }
        else 
		{
            Debug.Log ("ERROR: " + www_CD.error);
			TextAsset initial_level_JSON = (TextAsset)Resources.Load("Android/Academy_Level_Data_DA_Android_1_5", typeof(TextAsset));
			json_City_Driving_string = initial_level_JSON.text;
        } 
		
		yield return www_M;
		if (www_M.error == null) 
        {
            json_Mission_string = www_M.text;
        }
        else 
		{
            Debug.Log ("ERROR: " + www_M.error);
			TextAsset initial_level_JSON = (TextAsset)Resources.Load("Android/Mission_Level_Data_DA_Android_1_5", typeof(TextAsset));
			json_Mission_string = initial_level_JSON.text;
        } 
		
		yield return www_ND;
		if (www_ND.error == null) 
        {
            json_Night_string = www_ND.text;
        }
        else 
		{
            Debug.Log ("ERROR: " + www_ND.error);
			TextAsset initial_level_JSON = (TextAsset)Resources.Load("Android/Night_Level_Data_DA_Android_1_5", typeof(TextAsset));
			json_Night_string = initial_level_JSON.text;
        } 

		// Runs once all three strings are set, then marks level data as loaded for the session.
		populateValues();
		RALVENIXGameConstants.isLevelDynamicDataLoaded = true;
	}

	/// <summary>
	/// Parses all three strings and refreshes each set's cached arrays independently. The check is
	/// greater-or-equal, so a file with the same version as the one stored (for example 1.5 against
	/// 1.5) is written again, while an older one is skipped.
	/// </summary>
	void populateValues()
	{
		/////////LOAD LEVEL DYNAMIC DATA//////
		dynamic_City_Driving_Data = JSON.Parse(json_City_Driving_string);
		dynamic_Mission_Data = JSON.Parse(json_Mission_string);
		dynamic_Night_Data = JSON.Parse(json_Night_string);
		
		if(dynamic_City_Driving_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionCityDriving)
		{
			RALVENIXGameConstants.dynamicVersionCityDriving = dynamic_City_Driving_Data["Version"].AsFloat;
			loadTargetsCityDriving();
		}
		
		if(dynamic_Mission_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionMission)
		{
			RALVENIXGameConstants.dynamicVersionMission = dynamic_Mission_Data["Version"].AsFloat;
			loadTargetsMission();
		}
		if(dynamic_Night_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionNight)
		{
			RALVENIXGameConstants.dynamicVersionNight = dynamic_Night_Data["Version"].AsFloat;
			loadTargetsNight();
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	/// <summary>
	/// Reads level keys "1" to "50" from the city driving data into four lists: Star_1, Star_2 and
	/// Star_3 targets and Level_Bonus. Each list becomes a 50-entry array where index 0 holds level
	/// 1.
	/// </summary>
	void loadTargetsCityDriving()
	{
		List<int>star1_timelist = new List<int>();
		List<int>star2_timelist = new List<int>();
		List<int>star3_timelist = new List<int>();
		List<int>star3_bonuslist = new List<int>();
		for(int i=1; i < 51; i++)
		{
			star1_timelist.Add(dynamic_City_Driving_Data[i.ToString()]["Star_1"].AsInt);
			star2_timelist.Add(dynamic_City_Driving_Data[i.ToString()]["Star_2"].AsInt);
			star3_timelist.Add(dynamic_City_Driving_Data[i.ToString()]["Star_3"].AsInt);
			star3_bonuslist.Add(dynamic_City_Driving_Data[i.ToString()]["Level_Bonus"].AsInt);
		}

		PlayerPrefsX.SetIntArray("city_driving_star_1", star1_timelist.ToArray());
		PlayerPrefsX.SetIntArray("city_driving_star_2", star2_timelist.ToArray());
		PlayerPrefsX.SetIntArray("city_driving_star_3", star3_timelist.ToArray());
		PlayerPrefsX.SetIntArray("city_driving_bonus", star3_bonuslist.ToArray());
		star1_timelist.Clear();
		star2_timelist.Clear();
		star3_timelist.Clear();
		star3_bonuslist.Clear();
	}

	/// <summary>
	/// Same layout as the city driving loader but for 25 mission levels, keys "1" to "25", stored
	/// under the "mission_" keys.
	/// </summary>
	void loadTargetsMission()
	{
		List<int>star1_timelist = new List<int>();
		List<int>star2_timelist = new List<int>();
		List<int>star3_timelist = new List<int>();
		List<int>star3_bonuslist = new List<int>();
		for(int i=1; i < 26; i++)
		{
			star1_timelist.Add(dynamic_Mission_Data[i.ToString()]["Star_1"].AsInt);
			star2_timelist.Add(dynamic_Mission_Data[i.ToString()]["Star_2"].AsInt);
			star3_timelist.Add(dynamic_Mission_Data[i.ToString()]["Star_3"].AsInt);
			star3_bonuslist.Add(dynamic_Mission_Data[i.ToString()]["Level_Bonus"].AsInt);
		}

		PlayerPrefsX.SetIntArray("mission_star_1", star1_timelist.ToArray());
		PlayerPrefsX.SetIntArray("mission_star_2", star2_timelist.ToArray());
		PlayerPrefsX.SetIntArray("mission_star_3", star3_timelist.ToArray());
		PlayerPrefsX.SetIntArray("mission_bonus", star3_bonuslist.ToArray());
		star1_timelist.Clear();
		star2_timelist.Clear();
		star3_timelist.Clear();
		star3_bonuslist.Clear();
	}

	/// <summary>
	/// Same layout for 25 night levels, keys "1" to "25", stored under the "night_" keys.
	/// </summary>
	void loadTargetsNight()
	{
		List<int>star1_timelist = new List<int>();
		List<int>star2_timelist = new List<int>();
		List<int>star3_timelist = new List<int>();
		List<int>star3_bonuslist = new List<int>();
		for(int i=1; i < 26; i++)
		{
			star1_timelist.Add(dynamic_Night_Data[i.ToString()]["Star_1"].AsInt);
			star2_timelist.Add(dynamic_Night_Data[i.ToString()]["Star_2"].AsInt);
			star3_timelist.Add(dynamic_Night_Data[i.ToString()]["Star_3"].AsInt);
			star3_bonuslist.Add(dynamic_Night_Data[i.ToString()]["Level_Bonus"].AsInt);
		}

		PlayerPrefsX.SetIntArray("night_star_1", star1_timelist.ToArray());
		PlayerPrefsX.SetIntArray("night_star_2", star2_timelist.ToArray());
		PlayerPrefsX.SetIntArray("night_star_3", star3_timelist.ToArray());
		PlayerPrefsX.SetIntArray("night_bonus", star3_bonuslist.ToArray());
		star1_timelist.Clear();
		star2_timelist.Clear();
		star3_timelist.Clear();
		star3_bonuslist.Clear();
	}

	
	/// <summary>
	/// Loads the three bundled level JSON assets into the string fields and parses them, so targets
	/// exist before any download completes.
	/// </summary>
	void LoadValuesOffline(){

		///////LOAD RAW IN INITIAL LEVEL DYNAMIC DATA FROM LOCAL////////
		TextAsset initial_level_JSON = (TextAsset)Resources.Load("Android/Academy_Level_Data_DA_Android_1_5", typeof(TextAsset));
		json_City_Driving_string = initial_level_JSON.text;
		
		initial_level_JSON = (TextAsset)Resources.Load("Android/Mission_Level_Data_DA_Android_1_5", typeof(TextAsset));
		json_Mission_string = initial_level_JSON.text;
		
		initial_level_JSON = (TextAsset)Resources.Load("Android/Night_Level_Data_DA_Android_1_5", typeof(TextAsset));
		json_Night_string = initial_level_JSON.text;

		populateValues();

	} 
}
