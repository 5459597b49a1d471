/*
 * Scales the EventSystem's pixel drag threshold with the Canvas scale, so a touch drag needs about
 * the same physical distance on different screens.
 */
using UnityEngine;

public class dpi : MonoBehaviour {
    public UnityEngine.EventSystems.EventSystem dragValue;
    private GameObject panel;
    void Start()
    {
        if (panel == null)
            panel = GameObject.Find("Canvas");
        if (dragValue == null)
            dragValue = GetComponent<UnityEngine.EventSystems.EventSystem>();
        SetDragThreshold();
    }
    void SetDragThreshold()
    {
        if (panel != null && dragValue != null)
        {
            // Example: a localScale of (1,1,1) has magnitude 1.732, so 5 × 1.732 = 8.66, which
            // truncates to a threshold of 8.
            dragValue.pixelDragThreshold = (int)(5f*panel.GetComponent<RectTransform>().localScale.magnitude);
        }
    }

    void OnGUI()
    {
    }
}
