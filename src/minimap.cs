/*
 * In the editor, draws a yellow sphere at the camera's top-right near-plane corner while selected.
 */
using UnityEngine;

public class minimap : MonoBehaviour
{
    void OnDrawGizmosSelected()
    {
        Vector3 vec = this.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1f, 1f, this.GetComponent<Camera>().nearClipPlane)); ;
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(vec, 0.1f);
    }
}
