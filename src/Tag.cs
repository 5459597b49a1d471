/*
 * Moves a camera anchor from its current place to a vehicle. The camera first follows this object
 * while it glides toward the target and rises to height 10, then switches to following the vehicle
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Tag : MonoBehaviour
{
    public CarCameras cam;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator LerpToVehicle(Transform to)
    {
        cam.target = transform;
        StartCoroutine(LerpHeight(cam.height, 10f));
        // The lerp factor grows by 0.2 per step, so the glide speeds up until it comes within the
        // 0.25 unit threshold.
        float speed = 1.0f;
        while (Vector3.Distance(transform.position, to.position) >= 0.25f)
        {
           
            transform.position = Vector3.Lerp(transform.position, to.position, speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, to.rotation, speed * Time.deltaTime);
            speed = speed + 0.2f;
            yield return new WaitForSeconds(0.01f);
        }
        cam.target = to;
    }
    public IEnumerator LerpHeight(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        // Moves in ten equal steps 0.025 s apart; from 4 to 10, each step adds 0.6.
        float step = difference / 10f;
        if (to > from)
        {

            while (cam.height < to)
            {
                cam.height += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.height > to)
            {
                cam.height -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }
}
