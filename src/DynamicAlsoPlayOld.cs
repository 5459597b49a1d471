/*
 * Fetches the same remote "more games" list and caches up to six entry images in the same way, and
 * also publishes a static ready flag for each slot. A single instance persists across scenes and,
 * when a network is reachable, runs a coroutine. The coroutine walks slots "one" to "six" in
 * order. It downloads an image only when its URL differs from the one saved in PlayerPrefs, writes
 * it as PNG to persistent storage, and then saves the image and click URLs. Other code can poll
 * the AlsoPlay_N_Loaded flags to learn which slots have a cached image, or no entry, by the time
 * the coroutine passes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Dynamic also play.
/// </summary>
public class DynamicAlsoPlayOld : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to run Awake; later copies destroy themselves, so the flags below
    /// are written by one coroutine per session.
    /// </summary>
    public static DynamicAlsoPlayOld alsoPlay;
    /// <summary>
    /// Scratch map from slot key (1 to 6 here) to PNG bytes, cleared before each Add so it keeps
    /// only the latest image and never throws on a duplicate key.
    /// </summary>
    private Dictionary<int, byte[]> savedAlsoPlays = new Dictionary<int, byte[]>();
    /// <summary>
    /// Download handles for the six slots, each assigned only if that slot's URL changed.
    /// </summary>
    WWW imgLink01;
    WWW imgLink02;
    WWW imgLink03;
    WWW imgLink04;
    WWW imgLink05;
    WWW imgLink06;

    /// <summary>
    /// Ready flags, static and false until the coroutine reaches the slot. One turns true when the
    /// slot has no entry, when its URL matches the saved one, or after a successful download and
    /// save. It stays false if the list request fails, "more_games" is missing, or the slot's image
    /// download errors or gives no texture. Nothing here resets them, so within a session they only
    /// go from false to true.
    /// </summary>
    public static bool AlsoPlay_1_Loaded;
    public static bool AlsoPlay_2_Loaded;
    public static bool AlsoPlay_3_Loaded;
    public static bool AlsoPlay_4_Loaded;
    public static bool AlsoPlay_5_Loaded;
    public static bool AlsoPlay_6_Loaded;

    // Use this for initialization
    void Awake()
    {
        // First instance persists across scene loads; duplicates created later remove their own
        // GameObject.
        if (alsoPlay == null)
        {
            DontDestroyOnLoad(gameObject);
            alsoPlay = this;
        }
        else if (alsoPlay != this)
        {        
            Destroy(gameObject);
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // With no network the coroutine never runs, so every ready flag stays false for the
        // session.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
    }

    /// <summary>
    /// Same three-level JSON walk as the coroutine, followed by six slot steps in fixed order. Each
    /// step ends with its flag set on every path except a failed or empty image download.
    /// </summary>
    public IEnumerator FetchPromoData_alsoplay()
    {
        WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);
        // Waits for the list request to complete before reading error or text.
        yield return req;

        if (req.error == null)
        {
            // MiniJSON maps JSON objects to Hashtables; a body that is not an object with
            // "result" holding "more_games" leaves promo null.
            var reqData = MiniJSON.jsonDecode(req.text) as Hashtable;
            Hashtable result = reqData == null ? null : reqData["result"] as Hashtable;
            var promo = result == null ? null : result["more_games"] as Hashtable;

            // When "more_games" is absent the slot steps are all skipped and no flag is set.
            if (promo != null)
            {
                var promoNo_1 = promo["one"] as Hashtable;
                if (promoNo_1 != null)
                {
                    // Matching URL means the cached file from an earlier run is reused; a slot
                    // with no saved URL downloads.
                    if (PlayerPrefs.GetString("also_play_image_url_1") != promoNo_1["image_url"].ToString())
                    {
                        imgLink01 = new WWW(promoNo_1["image_url"].ToString());

                        // Yielding per slot keeps the downloads sequential, so slot N's flag can
                        // only turn true after slots 1 to N-1 are settled.
                        yield return imgLink01;

                        // If the download errors or gives no texture, the flag stays false and the
                        // old saved URL stays in place, so the next launch tries again.
                        if (imgLink01.error == null)
                        {
                            if (imgLink01.texture != null)
                            {
                                Debug.Log("1 Also Pay Image URL: " + promoNo_1["image_url"].ToString());
                                Debug.Log("1 Also Pay Click URL : " + promoNo_1["click_url"].ToString());
                                // The flag is set before the write, but no yield lies between, so
                                // other main-thread code can observe it only after the file and
                                // URLs below are stored.
                                AlsoPlay_1_Loaded = true;
                                savedAlsoPlays.Clear();
                                // Re-encodes the texture to PNG; this slot uses map key 1, and the
                                // other slots use keys 2 to 6.
                                savedAlsoPlays.Add(1, imgLink01.texture.EncodeToPNG());
                                // Writes "alsoPlayImg_1.alsoplay" in the persistent data folder,
                                // replacing any earlier image for slot one.
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_1.alsoplay", savedAlsoPlays[1]);
                                
                                // Saving the URLs after the write means the stored image URL
                                // always matches a file already written.
                                PlayerPrefs.SetString("also_play_image_url_1", promoNo_1["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_1", promoNo_1["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // URL unchanged, so the earlier cached image counts as ready without
                        // downloading.
                        AlsoPlay_1_Loaded = true;
                    }
                }
                else
                {
                    // No "one" entry in the list still marks the slot as settled, so code waiting
                    // on the flag is not left blocked.
                    AlsoPlay_1_Loaded = true;
                }

                // Slot two repeats the pattern with key 2, file "alsoPlayImg_2.alsoplay", "_2"
                // PlayerPrefs keys and AlsoPlay_2_Loaded.
                var promoNo_2 = promo["two"] as Hashtable;
                if (promoNo_2 != null)
                {
                    if (PlayerPrefs.GetString("also_play_image_url_2") != promoNo_2["image_url"].ToString())
                    {
                        imgLink02 = new WWW(promoNo_2["image_url"].ToString());

                        yield return imgLink02;

                        if (imgLink02.error == null)
                        {
                            if (imgLink02.texture != null)
                            {
                                Debug.Log("2 Also Pay Image URL: " + promoNo_2["image_url"].ToString());
                                Debug.Log("2 Also Pay Click URL : " + promoNo_2["click_url"].ToString());
                                AlsoPlay_2_Loaded = true;
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(2, imgLink02.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_2.alsoplay", savedAlsoPlays[2]);

                                PlayerPrefs.SetString("also_play_image_url_2", promoNo_2["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_2", promoNo_2["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        AlsoPlay_2_Loaded = true;
                    }
                }
                else
                {
                    AlsoPlay_2_Loaded = true;
                }

                // Slot three: key, file suffix, PlayerPrefs suffix and flag all numbered 3.
                var promoNo_3 = promo["three"] as Hashtable;
                if (promoNo_3 != null)
                {
                    if (PlayerPrefs.GetString("also_play_image_url_3") != promoNo_3["image_url"].ToString())
                    {
                        imgLink03 = new WWW(promoNo_3["image_url"].ToString());

                        yield return imgLink03;

                        if (imgLink03.error == null)
                        {
                            if (imgLink03.texture != null)
                            {
                                Debug.Log("3 Also Pay Image URL: " + promoNo_3["image_url"].ToString());
                                Debug.Log("3 Also Pay Click URL : " + promoNo_3["click_url"].ToString());
                                AlsoPlay_3_Loaded = true;
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(3, imgLink03.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_3.alsoplay", savedAlsoPlays[3]);

                                PlayerPrefs.SetString("also_play_image_url_3", promoNo_3["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_3", promoNo_3["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        AlsoPlay_3_Loaded = true;
                    }
                }
                else
                {
                    AlsoPlay_3_Loaded = true;
                }

                // Slot four: key, file suffix, PlayerPrefs suffix and flag all numbered 4.
                var promoNo_4 = promo["four"] as Hashtable;
                if (promoNo_4 != null)
                {
                    if (PlayerPrefs.GetString("also_play_image_url_4") != promoNo_4["image_url"].ToString())
                    {
                        imgLink04 = new WWW(promoNo_4["image_url"].ToString());

                        yield return imgLink04;

                        if (imgLink04.error == null)
                        {
                            if (imgLink04.texture != null)
                            {
                                Debug.Log("4 Also Pay Image URL: " + promoNo_4["image_url"].ToString());
                                Debug.Log("4 Also Pay Click URL : " + promoNo_4["click_url"].ToString());
                                AlsoPlay_4_Loaded = true;
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(4, imgLink04.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_4.alsoplay", savedAlsoPlays[4]);
                                
                                PlayerPrefs.SetString("also_play_image_url_4", promoNo_4["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_4", promoNo_4["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        AlsoPlay_4_Loaded = true;
                    }
                }
                else
                {
                    AlsoPlay_4_Loaded = true;
                }

                // Slot five: key, file suffix, PlayerPrefs suffix and flag all numbered 5.
                var promoNo_5 = promo["five"] as Hashtable;
                if (promoNo_5 != null)
                {
                    if (PlayerPrefs.GetString("also_play_image_url_5") != promoNo_5["image_url"].ToString())
                    {
                        imgLink05 = new WWW(promoNo_5["image_url"].ToString());

                        yield return imgLink05;

                        if (imgLink05.error == null)
                        {
                            if (imgLink05.texture != null)
                            {
                                Debug.Log("5 Also Pay Image URL: " + promoNo_5["image_url"].ToString());
                                Debug.Log("5 Also Pay Click URL : " + promoNo_5["click_url"].ToString());
                                AlsoPlay_5_Loaded = true;
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(5, imgLink05.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_5.alsoplay", savedAlsoPlays[5]);
                                
                                PlayerPrefs.SetString("also_play_image_url_5", promoNo_5["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_5", promoNo_5["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        AlsoPlay_5_Loaded = true;
                    }
                }
                else
                {
                    AlsoPlay_5_Loaded = true;
                }

                // Slot six, the last step: key, file suffix, PlayerPrefs suffix and flag all
                // numbered 6.
                var promoNo_6 = promo["six"] as Hashtable;
                if (promoNo_6 != null)
                {
                    if (PlayerPrefs.GetString("also_play_image_url_6") != promoNo_6["image_url"].ToString())
                    {
                        imgLink06 = new WWW(promoNo_6["image_url"].ToString());

                        yield return imgLink06;

                        if (imgLink06.error == null)
                        {
                            if (imgLink06.texture != null)
                            {
                                Debug.Log("6 Also Pay Image URL: " + promoNo_6["image_url"].ToString());
                                Debug.Log("6 Also Pay Click URL : " + promoNo_6["click_url"].ToString());
                                AlsoPlay_6_Loaded = true;
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(6, imgLink06.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_6.alsoplay", savedAlsoPlays[6]);
                                
                                PlayerPrefs.SetString("also_play_image_url_6", promoNo_6["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_6", promoNo_6["click_url"].ToString());
                            }
                        }
                    }
                    else
                    {
                        AlsoPlay_6_Loaded = true;
                    }
                }
                else
                {
                    AlsoPlay_6_Loaded = true;
                }
            }
        }
        else
        {
            // A failed list request leaves all six flags false and changes no cache.
            Debug.Log("Error! Error!");
        }
    }
}
