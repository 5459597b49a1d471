/*
 * Each physics step, the pedestrian turns smoothly toward its current waypoint and is pushed
 * forward by force. Passing a trigger tagged "way" picks the next waypoint from that trigger's
 * object name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class pedestrianNew : MonoBehaviour
{
    public Vector3 teleportPoint;
    public Transform[] waypoints;
    public Rigidbody rb;
    int currentWaypoint = 0;
    GameObject target;
    Vector3 targetPoint;
    Quaternion targetRotation;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    void FixedUpdate()
    {
        target = waypoints[currentWaypoint].gameObject;
        // The target's height is replaced with this object's own height, so the look rotation
        // stays level.
        targetPoint = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z) - transform.position;
        targetRotation = Quaternion.LookRotation(targetPoint, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2f);
        rb.AddForce(transform.forward * 5000 * Time.deltaTime);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "way")
        {
            // The name must be numeric, otherwise Convert throws. For example, "3" selects
            // waypoints[3], and an index at or past the array length wraps to 0.
            currentWaypoint = System.Convert.ToInt16(col.gameObject.name);
            if (currentWaypoint >= waypoints.Length)
                currentWaypoint = 0;
        }
    }
}
