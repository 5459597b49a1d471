/*
 * Classifies the main camera's aspect ratio once at startup into a static enum, and offers a
 * static check that decides phone versus larger device from the display's diagonal size.
 */
using UnityEngine;

/// <summary>
/// Device size.
/// </summary>
public class DeviceSize : MonoBehaviour
{
    /// <summary>
    /// Width and height from the last isPhone call, each computed as pixels divided by DPI.
    /// </summary>
    static float screenWidth;
    static float screenHeight;
    public static double devSize;

    /// <summary>
    /// Candidate ratios, tested in this declaration order; ASPECT_3_2, as the first member, is also
    /// the value left when nothing matches.
    /// </summary>
    public enum ScreenAspect
    {
        ASPECT_3_2,
        ASPECT_4_3,
        ASPECT_5_3,
        ASPECT_16_9,
        ASPECT_16_10,
        ASPECT_80_47,
        ASPECT_128_69,
        ASPECT_128_75,
        ASPECT_427_240
    }

    public static ScreenAspect m_curAspectRatio;

    private static bool isAspectRatio(int W, int H)
    {
        // Compares W/H against the camera aspect, scaled by H, with a 0.02 tolerance. For a 16:9
        // camera (aspect 1.7778), W=5 and H=3 give (5 - 5.333) / 3 = -0.11, so no match; W=16 and
        // H=9 give 0, so it matches.
        if (Mathf.Abs((W - Camera.main.aspect * H) / H) <= 0.02f)
            return true;
        return false;
    }

    //To Find Actual Screen Aspect Ratio
    private void detectAspectRatio()
    {
        // The first match in this order wins. For a 16:9 camera, 427:240 would also pass ((427 -
        // 426.67) / 240 = 0.0014), but 16:9 is tested first.
        // Reading Camera.main requires a camera tagged MainCamera when this runs.
        if (isAspectRatio(3, 2))
            m_curAspectRatio = ScreenAspect.ASPECT_3_2;
        else if (isAspectRatio(4, 3))
            m_curAspectRatio = ScreenAspect.ASPECT_4_3;
        else if (isAspectRatio(5, 3))
            m_curAspectRatio = ScreenAspect.ASPECT_5_3;
        else if (isAspectRatio(16, 9))
            m_curAspectRatio = ScreenAspect.ASPECT_16_9;
        else if (isAspectRatio(16, 10))
            m_curAspectRatio = ScreenAspect.ASPECT_16_10;
        else if (isAspectRatio(80, 47))
            m_curAspectRatio = ScreenAspect.ASPECT_80_47;
        else if (isAspectRatio(128, 69))
            m_curAspectRatio = ScreenAspect.ASPECT_128_69;
        else if (isAspectRatio(128, 75))
            m_curAspectRatio = ScreenAspect.ASPECT_128_75;
        else if (isAspectRatio(427, 240))
            m_curAspectRatio = ScreenAspect.ASPECT_427_240;
    }

    public static bool isPhone()
    {
        screenWidth = DisplayMetricsAndroid.WidthPixels  / DisplayMetricsAndroid.XDPI;
        screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
        // Diagonal by Pythagoras. For example, 1080/400 = 2.7 and 1920/400 = 4.8 give sqrt(7.29 +
        // 23.04) = 5.51, which is at most 6.5, so the device counts as a phone.
        devSize = Mathf.Sqrt(Mathf.Pow(screenWidth,2) + Mathf.Pow(screenHeight,2));
        if (devSize > 6.5) 
        {
            return false;
        } 
        else
        {
            return true;
        }
    }

    // Only Called Once...
    private void Awake()
    {
        // Keeps this object across scene loads, so detection happens only here.
        DontDestroyOnLoad(gameObject);
        detectAspectRatio();
    }

    private void Start()
    {
        // Start runs after Awake, so the logged value is the one detectAspectRatio just chose.
        Debug.Log("Aspect Ratio: " + m_curAspectRatio);
    }
}
