using UnityEngine;

public class Preloader : MonoBehaviour
{
    AsyncOperation loadpre;

    // Use this for initialization
    void Start()
    {

        loadpre = Application.LoadLevelAsync(string.Empty);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
