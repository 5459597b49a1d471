/*
 * Loads per-car properties (name, garage order, stats, palette colours, unlock flags, prices) from
 * JSON and caches them in PlayerPrefsX arrays. It then rebuilds DynamicCars and a garage-ordered
 * SortedDynamicCars from those arrays. Start always runs the bundled offline copy first. If the
 * data has not been loaded yet this session and a network is reachable, a coroutine then fetches
 * an index JSON, follows its car data URL, and repeats the same parse. The online path also asks
 * the billing plugin for store prices and owned purchases, writing prices into the cars and shared
 * constants and unlocking bought cars.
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
/// Kept as a single instance that survives scene loads, reachable through the static carDynamicData
/// field.
/// </summary>
public class CarDynamicData : MonoBehaviour
{
	public static CarDynamicData carDynamicData;
	
	/// <summary>
	/// Filled by GenerateDynamicCarList in the order the cached PlayerPrefsX arrays hold, and
	/// updated in place by the purchase callback in QueryProducts.
	/// </summary>
	public _DynamicCarProperties[] DynamicCars;

	/// <summary>
	/// Holds the same entries as DynamicCars ordered by _CarNumbInGarage. It is rebuilt after every
	/// change to DynamicCars so readers see current prices and unlock flags.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCars = new List<_DynamicCarProperties>();

	/// <summary>
	/// Parsed car JSON; top-level keys "1", "2", … hold one car each, alongside a "Version" key.
	/// </summary>
	public JSONNode carDynamic_Data;
	public JSONNode root_values;

	private string rootjsonstring;
	private string json_carDynamic_Data_string;

	/// <summary>
	/// Prepended to every store price string before it is stored, e.g. "$" + "0.99" gives "$0.99";
	/// empty by default, so the price is stored as returned.
	/// </summary>
	public static string currencycode = string.Empty;

	void OnEnable() 
	{
        // Subscribed in OnEnable and removed in OnDisable so a destroyed duplicate leaves no
        // handlers behind; both handlers only log.
        Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}


	void OnDisable()
    {
        Prime31.GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}


	void billingSupportedEvent()
        {
            Debug.Log( "billingSupportedEvent" );
        }
		void billingNotSupportedEvent( string error )
        {
            Debug.Log( "billingNotSupportedEvent: " + error);
        }


	void Awake ()
	{
		// The first instance claims the static slot and is kept across scenes. Any later copy
		// destroys its own GameObject, so only one loader runs its Start.
		if(carDynamicData == null)
		{
			DontDestroyOnLoad(gameObject);
			carDynamicData = this;
		}
		else if(carDynamicData != this)
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		// The bundled data is parsed before any download so DynamicCars is usable even when the
		// network fetch fails or never starts.
		LoadValuesOffline();
		// The flag is set only at the end of LoadValuesOnline, so later scenes with a fresh
		// instance skip the download once it has finished.
		if(!RALVENIXGameConstants.isCarsDynamicDataLoaded)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StartCoroutine("LoadValuesOnline");
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	 /// <summary>
	 /// Two-step download: the index JSON gives the URL of the car data, then that file is fetched.
	 /// A failed index becomes "{}", so the URL lookup yields nothing and the second request fails
	 /// into the bundled fallback.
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
		// The URL is stored in the shared constants as well as used here, so other code can read
		// it after this coroutine runs.
		RALVENIXGameConstants.CarsDynamicDataURL = root_values["result"]["extras"]["car_dynamic_data_url"];
		Debug.Log("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);
		WWW www_CD = new WWW (RALVENIXGameConstants.CarsDynamicDataURL);
		yield return www_CD;
		if (www_CD.error == null) 
        {
            json_carDynamic_Data_string = www_CD.text;
        }
        else 
		{
            Debug.Log ("ERROR: " + www_CD.error);
            // On download failure the same bundled asset as the offline path is used, so the
            // online pass still ends with PopulateValues and a product query.
            TextAsset initial_CarsDynamic_JSON = (TextAsset)Resources.Load("Android/Car_Data_DA_Android_1_5", typeof(TextAsset));
			json_carDynamic_Data_string = initial_CarsDynamic_JSON.text; 
            
        } 
		// Passing true is what makes GenerateDynamicCarList go on to QueryProducts; the offline
		// pass passes false and never touches billing.
		PopulateValues(true);
		RALVENIXGameConstants.isCarsDynamicDataLoaded = true;
	}

	void LoadValuesOffline()
	{
		TextAsset initial_CarsDynamic_JSON = (TextAsset)Resources.Load("Android/Car_Data_DA_Android_1_5", typeof(TextAsset));
		json_carDynamic_Data_string = initial_CarsDynamic_JSON.text; 
		PopulateValues(false);
	}

	/// <summary>
	/// Parses the current JSON string and decides whether to refresh the PlayerPrefsX cache or
	/// reuse it. Either way it ends in GenerateDynamicCarList.
	/// </summary>
	void PopulateValues(bool isOnline)
	{
		/////////LOAD CAR DYNAMIC DATA//////
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);

		Debug.Log("carDynamic_Data " + carDynamic_Data.Count);
		// Strictly greater: with a stored version of 1.4, a file with 1.5 rewrites the cache and
		// raises the stored version to 1.5. A file with 1.5 or lower leaves the arrays from the
		// earlier load untouched. So the online pass after a same-version offline pass does not
		// rewrite anything.
		if(carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars)
		{
			RALVENIXGameConstants.dynamicVersionDynamicCars = carDynamic_Data["Version"].AsFloat;
			LoadTargetsDynamicCars(isOnline);
		}
		else 
		{
			// No newer data, so the list is rebuilt from the arrays cached by an earlier load.
			GenerateDynamicCarList(isOnline);
		}
	}



	/// <summary>
	/// Copies each car's fields out of the JSON into parallel lists, one list per field, then
	/// stores each list as a PlayerPrefsX array under the field's name. All arrays share the same
	/// index, so entry k of every array describes the same car.
	/// </summary>
	void LoadTargetsDynamicCars(bool isOnline)
	{
		List<string> CarNameList = new List<string>();
		List<int> CarNumbInGarageList = new List<int>();
		List<int> HealthList = new List<int>();
		List<int> SpeedList = new List<int>();
		List<string> CarTypeList = new List<string>();
		List<string> ColorOptionList = new List<string>();
		List<string> PalleteColorList_1 = new List<string>();
		List<string> PalleteColorList_2 = new List<string>();
		List<string> PalleteColorList_3 = new List<string>();
		List<string> PalleteColorList_4 = new List<string>();
		List<int> SelectedColorList = new List<int>();
		List<bool> IsCarUnlockedList = new List<bool>(); 
		List<bool> UnlockByCoinList = new List<bool>();
		List<bool> UnlockByIAPList = new List<bool>();
		List<string> IAP_idList = new List<string>(); 
		List<string> IAPValueList = new List<string>();
		List<int> CoinValueList = new List<int>();
		List<bool> IsAssetBundleList = new List<bool>();	
		

		// Reads keys "1" up to Count-2. For example, a parsed object with 12 top-level keys yields
		// cars "1" to "10".
		for(int i = 1; i < carDynamic_Data.Count-1; i++)
		{

			CarNameList.Add(carDynamic_Data[i.ToString()]["CarName"]);
			CarNumbInGarageList.Add(carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt);
			HealthList.Add(carDynamic_Data[i.ToString()]["Health"].AsInt);
			SpeedList.Add(carDynamic_Data[i.ToString()]["Speed"].AsInt);
			CarTypeList.Add(carDynamic_Data[i.ToString()]["CarType"]);
			ColorOptionList.Add(carDynamic_Data[i.ToString()]["ColorOption"]);
			PalleteColorList_1.Add(carDynamic_Data[i.ToString()]["PalleteColor_1"]);
			PalleteColorList_2.Add(carDynamic_Data[i.ToString()]["PalleteColor_2"]);
			PalleteColorList_3.Add(carDynamic_Data[i.ToString()]["PalleteColor_3"]);
			PalleteColorList_4.Add(carDynamic_Data[i.ToString()]["PalleteColor_4"]);
			SelectedColorList.Add(carDynamic_Data[i.ToString()]["SelectedColor"].AsInt);
			IsCarUnlockedList.Add(carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool);
			UnlockByCoinList.Add(carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool);
			UnlockByIAPList.Add(carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool);
			IAP_idList.Add(carDynamic_Data[i.ToString()]["IAP_id"]);
			IAPValueList.Add(carDynamic_Data[i.ToString()]["IAPValue"]);
			CoinValueList.Add(carDynamic_Data[i.ToString()]["CoinValue"].AsInt);
			IsAssetBundleList.Add(carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool);
		}

		// The key names here must match the ones GenerateDynamicCarList reads back, or the rebuild
		// sees empty arrays.
		PlayerPrefsX.SetStringArray("CarName", CarNameList.ToArray());
		PlayerPrefsX.SetIntArray("CarNumbInGarage", CarNumbInGarageList.ToArray());
		PlayerPrefsX.SetIntArray("Health", HealthList.ToArray());
		PlayerPrefsX.SetIntArray("Speed", SpeedList.ToArray());
		PlayerPrefsX.SetStringArray("CarType", CarTypeList.ToArray());
		PlayerPrefsX.SetStringArray("ColorOption", ColorOptionList.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_1", PalleteColorList_1.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_2", PalleteColorList_2.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_3", PalleteColorList_3.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_4", PalleteColorList_4.ToArray());
		PlayerPrefsX.SetIntArray("SelectedColor", SelectedColorList.ToArray());
		PlayerPrefsX.SetBoolArray("IsCarUnlocked", IsCarUnlockedList.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByCoin", UnlockByCoinList.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByIAP", UnlockByIAPList.ToArray());
		PlayerPrefsX.SetStringArray("IAP_id", IAP_idList.ToArray());
		PlayerPrefsX.SetStringArray("IAPValue", IAPValueList.ToArray());
		PlayerPrefsX.SetIntArray("CoinValue", CoinValueList.ToArray());
		PlayerPrefsX.SetBoolArray("IsAssetBundle", IsAssetBundleList.ToArray());

		// The lists are local and go out of scope at the end of the method; clearing them does not
		// affect the stored arrays.
		CarNameList.Clear();
		CarNumbInGarageList.Clear();
		HealthList.Clear();
		SpeedList.Clear();
		CarTypeList.Clear();
		ColorOptionList.Clear();
		PalleteColorList_1.Clear();
		PalleteColorList_2.Clear();
		PalleteColorList_3.Clear();
		PalleteColorList_4.Clear();
		SelectedColorList.Clear();
		IsCarUnlockedList.Clear();
		UnlockByCoinList.Clear();
		UnlockByIAPList.Clear();
		IAP_idList.Clear();
		IAPValueList.Clear();
		CoinValueList.Clear();
		IsAssetBundleList.Clear();			
					
		// Rebuilds the runtime list from the arrays just written.
		GenerateDynamicCarList(isOnline);
	}

    /// <summary>
    /// Reads the cached PlayerPrefsX arrays back and fills DynamicCars index by index. Then it
    /// builds the garage-ordered list and initialises the level pack manager, and on the online
    /// pass it queries the store. Every array is indexed up to the length of the CarName array, so
    /// each must be at least that long.
    /// </summary>
    public void GenerateDynamicCarList(bool isOnline)
	{
		string[] CarNameArray = PlayerPrefsX.GetStringArray("CarName");
		int[] CarNumbInGarageArray = PlayerPrefsX.GetIntArray("CarNumbInGarage");
		int[] HealthArray = PlayerPrefsX.GetIntArray("Health");
		int[] SpeedArray = PlayerPrefsX.GetIntArray("Speed");
		string[] CarTypeArray = PlayerPrefsX.GetStringArray("CarType");
		string[] ColorOptionArray = PlayerPrefsX.GetStringArray("ColorOption");
		string[] PalleteColorArray_1 = PlayerPrefsX.GetStringArray("PalleteColor_1");
		string[] PalleteColorArray_2 = PlayerPrefsX.GetStringArray("PalleteColor_2");
		string[] PalleteColorArray_3 = PlayerPrefsX.GetStringArray("PalleteColor_3");
		string[] PalleteColorArray_4 = PlayerPrefsX.GetStringArray("PalleteColor_4");
		int[] SelectedColorArray = PlayerPrefsX.GetIntArray("SelectedColor");
		bool[] IsCarUnlockedArray = PlayerPrefsX.GetBoolArray("IsCarUnlocked"); 
		bool[] UnlockByCoinArray = PlayerPrefsX.GetBoolArray("UnlockByCoin");
		bool[] UnlockByIAPArray = PlayerPrefsX.GetBoolArray("UnlockByIAP");
		string[] IAP_idArray = PlayerPrefsX.GetStringArray("IAP_id"); 
		string[] IAPValueArray = PlayerPrefsX.GetStringArray("IAPValue");
		int[] CoinValueArray = PlayerPrefsX.GetIntArray("CoinValue");
		bool[] IsAssetBundleArray = PlayerPrefsX.GetBoolArray("IsAssetBundle");


		// Array size comes from the CarName array; with no cached cars it is zero and both loops
		// below do nothing.
		DynamicCars = new _DynamicCarProperties[CarNameArray.Length];

		for(int i = 0; i < PlayerPrefsX.GetStringArray("CarName").Length; i++)
		{
			DynamicCars[i]._CarName = CarNameArray[i];
			DynamicCars[i]._CarNumbInGarage = CarNumbInGarageArray[i];
			DynamicCars[i]._Health = HealthArray[i];
			DynamicCars[i]._CarType = CarTypeArray[i];
			DynamicCars[i]._ColorOption = ColorOptionArray[i];
			// Palette strings go through hexToColor, so each must be "NULL" or hold at least six
			// hex digits after prefix removal.
			DynamicCars[i]._PalleteColor_1 = hexToColor(PalleteColorArray_1[i]);
			DynamicCars[i]._PalleteColor_2 = hexToColor(PalleteColorArray_2[i]);
			DynamicCars[i]._PalleteColor_3 = hexToColor(PalleteColorArray_3[i]);
			DynamicCars[i]._PalleteColor_4 = hexToColor(PalleteColorArray_4[i]);
			DynamicCars[i]._Speed = SpeedArray[i];
			DynamicCars[i]._SelectedColor = SelectedColorArray[i];
			DynamicCars[i]._IsCarUnlocked = IsCarUnlockedArray[i];
			DynamicCars[i]._UnlockByCoin = UnlockByCoinArray[i];
			DynamicCars[i]._UnlockByIAP = UnlockByIAPArray[i];
			DynamicCars[i]._IAP_id = IAP_idArray[i];
			DynamicCars[i]._IAPValue = IAPValueArray[i];
			DynamicCars[i]._CoinValue = CoinValueArray[i];
			DynamicCars[i]._IsAssetBundle = IsAssetBundleArray[i];
		}


		// SortedDynamicCars is reassigned by ToList below, so any outside reference to the old
		// list stops seeing updates.
		SortedDynamicCars.Clear();

		for(int i = 0; i < DynamicCars.Length; i++)
		{
			SortedDynamicCars.Add(DynamicCars[i]);
		}

		// OrderBy is a stable sort, so cars with equal _CarNumbInGarage keep their DynamicCars
		// order.
		SortedDynamicCars = SortedDynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();
		// Runs after the car lists are ready on both the offline and the online pass, so it is
		// called twice when the download path runs.
		LevelPackManager.Instance.Initialize();



        Debug.Log ("billingSupportedEvent");
        Debug.Log ("isOnline " + isOnline);
        // Only the online pass asks the store, so prices and owned purchases are applied once per
        // session after the download.
        if(isOnline)
        {
           QueryProducts();
        }		
		
	}

	
	/// <summary>
	/// Turns "RRGGBB" or "RRGGBBAA" hex into a Color32, with an optional "0x" or "#" prefix. For
	/// example, "#FF8000" becomes "FF8000", giving r=255, g=128, b=0 and the default a=255.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		// The literal "NULL" marks an unset palette slot and yields fully transparent black
		// instead of being parsed.
		if (hex != "NULL")
		{
			// Prefixes are removed anywhere in the string, not only at the start, before the
			// fixed-offset Substring calls.
			hex = hex.Replace ("0x", string.Empty);
			hex = hex.Replace ("#", string.Empty);
			byte a = 255;
			byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
			// Alpha is read only when exactly eight hex digits remain; any other length keeps it
			// at 255.
			if(hex.Length == 8){
				a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
			}
			return new Color32(r, g, b, a);
		}

		//No configured Color
		return new Color32(0, 0, 0, 0);
	}

	 /// <summary>
	 /// Builds one product id list from the fixed pack ids plus each car's IAP id and requests
	 /// their store data. The callback applies prices and owned purchases to DynamicCars and shared
	 /// constants.
	 /// </summary>
	 void QueryProducts()
    {
        string[] InitialProducts = { 
		"com.ralnovan.da.pack1", 
		"com.ralnovan.da.pack2", 
		"com.ralnovan.da.pack3", 
		"com.ralnovan.da.pack04",
		"com.ralnovan.da.pack5",
		"com.ralnovan.da.megapack",
		"com.ralnovan.packof4cars",
		"com.ralnovan.suvpack",
		"com.ralnovan.da.noads",
		};

		// Sized from DynamicCars but filled from SortedDynamicCars; both hold the same number of
		// cars after GenerateDynamicCarList.
		string[] CarSkus = new string[DynamicCars.Length];
		for(int i=0; i < SortedDynamicCars.Count; i++ )
		{
			CarSkus[i] = SortedDynamicCars[i]._IAP_id;
		}
		
		// Union drops duplicates and keeps first-seen order, so a car sharing a pack id or another
		// car's id is requested once.
		string[] Products = Enumerable.ToArray(Enumerable.Union(InitialProducts, CarSkus));

        // The same array is passed for both product-id parameters of the request.
        Prime31.IAP.requestProductData( Products, Products, productList =>
        {
           	Prime31.Utils.logObject( productList );
			
			// A null list only logs; no prices or unlocks are applied, and the existing IAPValue
			// strings from the data file stay in place.
			if(productList != null)
			{
				Debug.Log("AllDynamicData IAP Products List Count: " + productList.Count);
				for (int i = 0; i < productList.Count; i++)
				{
					Debug.Log("AllDynamicData Products List " + productList[i].productId);
					
					Debug.Log("DynamicData productList_productId " + productList[i].productId);
					Debug.Log("CarDynamicData productList_price " + productList[i].price);
					// Only the first car with a matching IAP id gets the store price because of
					// the break below.
					for (int j = 0; j < DynamicCars.Length; j++)
					{
						if(productList[i].productId == DynamicCars[j]._IAP_id)
						{
							// The store price replaces the IAPValue from the data file, prefixed
							// with currencycode.
							DynamicCars[j]._IAPValue = currencycode + productList[i].price;
                            
                            Debug.Log("CarDynamicData SortedDynamicCars_IAP_id " + DynamicCars[j]._IAP_id);
							Debug.Log("CarDynamicData SortedDynamicCars_IAPValue " + DynamicCars[j]._IAPValue);
							Debug.Log("CAR productList_price " + productList[i].price); 
							break;
						}
					}
					// Pack prices go to fixed fields on the shared constants. A product id
					// matching no case here only updates a car price, if it matched one above.
					switch (productList[i].productId)
					{	
						case "com.ralnovan.da.pack1":  
							RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_1_IAP " + RALVENIXGameConstants.Coin_Pack_1_IAP);
							break;
                                
						case "com.ralnovan.da.pack2":
							RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_2_IAP " + RALVENIXGameConstants.Coin_Pack_2_IAP);
							break;
							
						case "com.ralnovan.da.pack3":  
							RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_3_IAP " + RALVENIXGameConstants.Coin_Pack_3_IAP);
							break;

						case "com.ralnovan.da.pack04": 
							RALVENIXGameConstants.Coin_Pack_4_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_4_IAP " + RALVENIXGameConstants.Coin_Pack_4_IAP);
							break;

						case "com.ralnovan.da.pack5":  
							RALVENIXGameConstants.Coin_Pack_5_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_5_IAP " + RALVENIXGameConstants.Coin_Pack_5_IAP);
							break;
							
						case "com.ralnovan.da.megapack":
							RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList[i].price;
							Debug.Log("IAP_Combo_MegaPack " + RALVENIXGameConstants.Combo_Pack_IAP);
							break;

						case "com.ralnovan.da.noads":
							RALVENIXGameConstants.NOADS = currencycode + productList[i].price;
							Debug.Log("NOADS " + RALVENIXGameConstants.NOADS);
							break;
							
						case "com.ralnovan.packof4cars":
							RALVENIXGameConstants.Pack_of_4_cars_IAP = currencycode + productList[i].price;
							
							
							break;

						case "com.ralnovan.suvpack":
							RALVENIXGameConstants.Pack_of_4_SUVs_IAP = currencycode + productList[i].price;
								
							
							break;

						case "com.ralnovan.policecarpack":
							RALVENIXGameConstants.Pack_of_4_PoliceCars_IAP = currencycode + productList[i].price;
							break;
					}

				}

				// Walks the owned items the plugin exposes; only items in the Purchased state
				// change anything.
				for (int i = 0; i < Prime31.IAP.androidPurchasedItems.Count; i++)
				{
					print( "The purchased item are as follows.... " + Prime31.IAP.androidPurchasedItems[i].productId );
					if(Prime31.IAP.androidPurchasedItems[i].purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased)
                    {
						// The combo pack also grants no-ads: both flags are set, the device-sized
						// banner and exit ad are removed, and every car is marked unlocked and no
						// longer sold for coins or IAP.
						if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.megapack")
						{
							
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;

							MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

							for (int i1 = 0; i1 < DynamicCars.Length; i1++)
							{
								// Each car's unlock is persisted under "CarIsUnlock_" plus its
								// name and saved immediately, in addition to the in-memory flags.
								PlayerPrefsX.SetBool("CarIsUnlock_" + DynamicCars[i1]._CarName, true);
								PlayerPrefs.Save();
								DynamicCars[i1]._IsCarUnlocked = true;
								DynamicCars[i1]._UnlockByCoin = false;
								DynamicCars[i1]._UnlockByIAP = false;
							}

						}

						// Ad removal only; cars are not unlocked by this purchase.
						if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.noads")
						{

							RALVENIXGameConstants.NoAdsPurchased = true;
							MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
						
						}

						// A purchase whose id equals a car's IAP id unlocks that car and clears
						// both sale flags. This runs for every purchased item, including the packs
						// handled above.
						for (int i1 = 0; i1 < DynamicCars.Length; i1++)
						{
							if(Prime31.IAP.androidPurchasedItems[i].productId == DynamicCars[i1]._IAP_id)
							{
								// Written through the plugin's preference wrapper under the same
								// "CarIsUnlock_" key pattern as the combo path.
								Prime31.P31Prefs.setBool("CarIsUnlock_" + DynamicCars[i1]._CarName, true);
								PlayerPrefs.Save();
								DynamicCars[i1]._IsCarUnlocked = true;
								DynamicCars[i1]._UnlockByCoin = false;
								DynamicCars[i1]._UnlockByIAP = false;
							}
						}
					}
				}

				// DynamicCars was changed above, so the sorted copy is rebuilt and reordered to
				// carry the new prices and unlock flags.
				SortedDynamicCars.Clear();

				for(int i = 0; i < DynamicCars.Length; i++)
				{
					SortedDynamicCars.Add(DynamicCars[i]);
				}

				SortedDynamicCars = SortedDynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();
                for (int i = 0; i < SortedDynamicCars.Count; i++)
                {
					Debug.Log("SortedDynamicCars IAPValue " + SortedDynamicCars[i]._IAPValue);
                }

			}
			else
			{
				Debug.Log("Product List Null!");
			}
		
        });

       Prime31.Utils.logObject(SortedDynamicCars);
    }

}
