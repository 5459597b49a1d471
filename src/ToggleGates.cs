using UnityEngine;

public class ToggleGates : MonoBehaviour
{
    public Gateentry[] gates;
    /// <summary>
    /// Each time a collider tagged Car enters, calls toggleGate on every listed gate.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Car")
        {
            foreach (Gateentry s in gates)
            {
                s.toggleGate();
            }
        }
    }
}
