/*
 * Shows this object for two seconds and then hides it again; showTickMark starts the coroutine by
 * name.
 */
using UnityEngine;
using System.Collections;

public class TickmarkScript : MonoBehaviour
{

    // Use this for initialization
    void Start()

    {

    }
    public void showTickMark()
    {
        StartCoroutine("show");
    }
    IEnumerator show()
    {
        gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
