/*
 * Turns a garage display by mouse drag. Each frame, Update looks up the current car and sets the
 * viewing distance from its name. While canRotate is on, it turns drag motion into a velocity that
 * keeps coasting after release and slowly decays. The accumulated yaw x rotates garageBaseObject
 * the opposite way. ResetPos restores the starting local pose and reruns Start so the stored
 * angles match it again.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    private Rigidbody rigidbody;

    float x = 0.0f;
    float y = 0.0f;
    public bool canRotate;
    private Vector3 delta = Vector3.zero;
    private Vector3 lastPos = Vector3.zero;
    private Quaternion rotation;
    public Transform garageBaseObject;
    
    private Vector3 negDistance;
    private Vector3 position;
    public Cars curCar;
    private Vector3 originalPos;
    private Vector3 originalRot;

    // Use this for initialization
    void Start()
    {
        // Reads yaw and pitch from the current Euler angles so rotation continues from the placed
        // pose.
        negDistance = new Vector3(0.0f, 0.0f, -distance);
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        rigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
       

        if (rigidbody != null)
        {
            rigidbody.freezeRotation = true;
        }
        originalPos = transform.localPosition;
        originalRot = transform.localEulerAngles;
    }

    void Update()
    {
        if (curCar == null)
        {
           curCar= FindObjectOfType<Cars>();
        }
        // The distance is reassigned every frame, so a value set in the Inspector is overwritten.
        if (curCar != null && curCar.carName == "Topsy_Turvy_Bus")
        {
            distance = 7;
        }
        else
        {
            distance = 5;
        }
        if (canRotate)
        {
            
            if (Input.GetMouseButtonDown(0))
            {
                lastPos = Input.mousePosition;
            }
            else if(Input.GetMouseButton(0))
            {
                // Drags in the bottom fifth of the screen are ignored; at a height of 1080 that
                // means below 216 pixels. The previous delta keeps applying meanwhile.
                if (Input.mousePosition.y > (Screen.height / 5))
                {
                    delta = (Input.mousePosition - lastPos) * 2;
                    lastPos = Input.mousePosition;
                }
            }
            // Limits horizontal speed: a 20 px move doubles to 40 and is cut to 30.
            float deltaX = Mathf.Clamp(delta.x, -30, 30);
            delta = new Vector3(deltaX, delta.y, delta.z);
            if (Input.touchCount == 0||Input.GetMouseButtonUp(0))
            {
                // The lerp factor is tiny, about 0.002 at 50 frames per second, so the spin fades
                // very slowly.
                delta.x = Mathf.Lerp(delta.x, 0, 0.1f * Time.deltaTime);
                delta.y = Mathf.Lerp(delta.y, 0, 0.1f * Time.deltaTime);
            }
            // Example: delta.x of 20 over a 0.02 s frame adds 2.4 degrees to x, and the base turns
            // by -2.4 degrees.
            x += delta.x * Time.deltaTime * 6;
            y -= delta.y * Time.deltaTime * 3;
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            rotation = Quaternion.Euler(y, x, 0);

            garageBaseObject.localRotation = Quaternion.Euler(0, -x, 0);

            negDistance = Vector3.Lerp(negDistance, new Vector3(0.0f, 0.0f, -distance), 2 * Time.deltaTime);
        }
    }

    public void ResetPos()
    {
        transform.localPosition = originalPos;
        transform.localEulerAngles = originalRot;
        Start();
    }

    /// <summary>
    /// Unwraps by at most one full turn, then clamps. With the default range of -20 to 80, 370
    /// becomes 10 and stays 10, while 100 is clamped to 80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
