/*
 * Downloads a remote JSON promotion list and caches up to six "more games" entries to local
 * storage. On start, a single instance persists across scenes and, if the device has a network
 * connection, runs one coroutine. The coroutine fetches the list, then handles the entries "one"
 * to "six" in order, one download at a time. An entry's image is downloaded only when its image
 * URL differs from the one saved in PlayerPrefs. The image is re-encoded as PNG and written to the
 * persistent data folder, and then both its image and click URLs are saved, so the next launch
 * skips images that have not changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Dynamic also play.
/// </summary>
public class DynamicAlsoPlay : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later copy of this component destroys its own
    /// GameObject, so only one coroutine fetches the list per session.
    /// </summary>
    public static DynamicAlsoPlay alsoPlay;
    /// <summary>
    /// Scratch map from slot key (0 to 5 here) to PNG bytes; it is cleared before every Add, so it
    /// holds at most the latest image and Add never meets a duplicate key.
    /// </summary>
    private Dictionary<int, byte[]> savedAlsoPlays = new Dictionary<int, byte[]>();
    /// <summary>
    /// Download handles for slots one to six, kept in fields and each assigned only when that
    /// slot's image URL has changed.
    /// </summary>
    WWW imgLink01;
    WWW imgLink02;
    WWW imgLink03;
    WWW imgLink04;
    WWW imgLink05;
    WWW imgLink06;

    // Use this for initialization
    void Awake()
    {
        // The first instance survives scene loads; a second one created by reloading the scene
        // that holds it removes itself instead of starting another fetch.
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
        // With no network at all the fetch is skipped for this session, leaving earlier cached
        // files and saved URLs as they are.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
    }

    /// <summary>
    /// Control passes through three levels of the decoded JSON (top-level object, then "result",
    /// then "more_games") and then visits the six slots in a fixed order; each slot yields at most
    /// once, for its own image.
    /// </summary>
    public IEnumerator FetchPromoData_alsoplay()
    {
        WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);
        // Suspends the coroutine until the list request finishes, successfully or not.
        yield return req;

        if (req.error == null)
        {
            // MiniJSON yields Hashtables for JSON objects; a body that is not an object whose
            // "result" object holds a "more_games" object leaves promo null.
            var reqData = MiniJSON.jsonDecode(req.text) as Hashtable;
            Hashtable result = reqData == null ? null : reqData["result"] as Hashtable;
            var promo = result == null ? null : result["more_games"] as Hashtable;

            // Without a "more_games" object no slot is touched.
            if (promo != null)
            {
                var promoNo_1 = promo["one"] as Hashtable;
                if (promoNo_1 != null)
                {
                    // Unchanged URL means the image is already cached, so no download happens; on
                    // first run nothing is stored under the key, so the slot downloads.
                    if (PlayerPrefs.GetString("also_play_image_url_1") != promoNo_1["image_url"].ToString())
                    {
                        imgLink01 = new WWW(promoNo_1["image_url"].ToString());

                        // Waiting here makes the six image downloads strictly sequential: slot two
                        // starts only after slot one has finished or been skipped.
                        yield return imgLink01;

                        // A failed download or missing texture skips the write and the PlayerPrefs
                        // update, so the old URL stays stored and the image is tried again on the
                        // next launch.
                        if (imgLink01.error == null)
                        {
                            if (imgLink01.texture != null)
                            {
                                Debug.Log("1 Also Pay Image URL: " + promoNo_1["image_url"].ToString());
                                Debug.Log("1 Also Pay Click URL : " + promoNo_1["click_url"].ToString());
                                savedAlsoPlays.Clear();
                                // The downloaded texture is re-encoded as PNG, so the cached file
                                // holds PNG bytes whatever format the server sent.
                                savedAlsoPlays.Add(0, imgLink01.texture.EncodeToPNG());
                                // Cached as "alsoPlayImg_1.alsoplay" in the persistent data
                                // folder, overwriting any earlier image for this slot.
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_1.alsoplay", savedAlsoPlays[0]);
                                
                                // The URLs are saved only after the file write, so a stored image
                                // URL always refers to a file that was written.
                                PlayerPrefs.SetString("also_play_image_url_1", promoNo_1["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_1", promoNo_1["click_url"].ToString());
                            }
                        }
                    }
                }

                // Slot two follows the same steps, using map key 1, file "alsoPlayImg_2.alsoplay"
                // and the "_2" PlayerPrefs keys.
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
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(1, imgLink02.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_2.alsoplay", savedAlsoPlays[1]);

                                PlayerPrefs.SetString("also_play_image_url_2", promoNo_2["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_2", promoNo_2["click_url"].ToString());
                            }
                        }
                    }
                }

                // Slot three: map key 2, file suffix and PlayerPrefs suffix 3.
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
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(2, imgLink03.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_3.alsoplay", savedAlsoPlays[2]);

                                PlayerPrefs.SetString("also_play_image_url_3", promoNo_3["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_3", promoNo_3["click_url"].ToString());
                            }
                        }
                    }
                }

                // Slot four: map key 3, file suffix and PlayerPrefs suffix 4.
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
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(3, imgLink04.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_4.alsoplay", savedAlsoPlays[3]);
                                
                                PlayerPrefs.SetString("also_play_image_url_4", promoNo_4["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_4", promoNo_4["click_url"].ToString());
                            }
                        }
                    }
                }

                // Slot five: map key 4, file suffix and PlayerPrefs suffix 5.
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
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(4, imgLink05.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_5.alsoplay", savedAlsoPlays[4]);
                                
                                PlayerPrefs.SetString("also_play_image_url_5", promoNo_5["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_5", promoNo_5["click_url"].ToString());
                            }
                        }
                    }
                }

                // Slot six: map key 5, file suffix and PlayerPrefs suffix 6, and the last step of
                // the coroutine.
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
                                savedAlsoPlays.Clear();
                                savedAlsoPlays.Add(5, imgLink06.texture.EncodeToPNG());
                                File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_6.alsoplay", savedAlsoPlays[5]);
                                
                                PlayerPrefs.SetString("also_play_image_url_6", promoNo_6["image_url"].ToString());
                                PlayerPrefs.SetString("also_play_click_url_6", promoNo_6["click_url"].ToString());
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // A failed list request changes nothing on disk or in PlayerPrefs.
            Debug.Log("Error! Error!");
        }
    }
}
