/*
 * Hands control from one car to the next in a time-trial sequence. carchanging activates the
 * chosen car, gives it physics and input, registers it with the GameManager, extends the time
 * limit by that car's timers entry and moves the camera to it. Every other car is frozen, and the
 * one just before it is hidden two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimeTrail : MonoBehaviour
{
    public GameObject[] cars;
    public float time = 5f;
    public CarCameras cam;
    public int[] timers;
    public Tag tag;
    private int timetoadd;
    private GameObject carobj;

    void Start()
    {
        // The sequence always begins with the first car in the array.
        carchanging(0);
    }

    public void carchanging(int i)
    {
        for (int j = 0; j < cars.Length; j++)
        {
            if (j == i)
            {
                timetoadd = 0;
                cars[j].SetActive(true);
                cars[j].GetComponent<Rigidbody>().isKinematic = false;
                cars[j].GetComponent<VehicleControl>().enabled = true;
                GameManager.gameManager.myCar = cars[j].GetComponent<VehicleControl>();
                GameManager.gameManager.myCarRigidbody = cars[j].GetComponent<Rigidbody>();

                GameManager.gameManager.chagecarfortimetrial(cars[j]);
                GameManager.gameManager.timer = 0;
                // The remaining time is truncated before adding: 12.7 seconds left plus a
                // timers[j] of 30 gives 42.
                int buffer = (int)GameManager.gameManager.timeRemaining + timers[j];
                GameManager.gameManager.maxTimeInSeconds = buffer;
                cam.startUpdatingCamera = true;
                StartCoroutine(tag.LerpToVehicle(cars[i].transform));
            }
            else
            {
                cars[j].GetComponent<Rigidbody>().isKinematic = true;
                cars[j].GetComponent<VehicleControl>().enabled = false;
                // Only the previous index is hidden, through the shared carobj field; cars further
                // back stay visible but frozen.
                if (j == (i - 1))
                {
                    carobj = cars[j];
                    StartCoroutine("carDisapear");
                }
            }
        }
    }

    IEnumerator carDisapear()
    {
        yield return new WaitForSeconds(2f);
        carobj.SetActive(false);
        StopCoroutine("carDisapear");
    }

    IEnumerator startupdatingin()
    {
        Debug.Log("in the coroutine");
        yield return new WaitForSeconds(time);
        cam.startUpdatingCamera = true;
        StopCoroutine("startupdatingin");
    }
}
