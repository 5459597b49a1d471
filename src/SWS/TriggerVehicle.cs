/*
 * One-shot trigger: the first collider tagged Car starts the linked AI car moving and then
 * deactivates this trigger object.
 */
using UnityEngine;

namespace SWS
{
    public class TriggerVehicle : MonoBehaviour
    {

        public minimalMove aicar;

        void OnTriggerEnter(Collider obj)
        {
            if (obj.gameObject.tag == "Car")
            {
                aicar.StartMove();
                gameObject.SetActive(false);
            }
        }
    }
}
