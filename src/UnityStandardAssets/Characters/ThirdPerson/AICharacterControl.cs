/*
 * Moves a ThirdPersonCharacter along a NavMesh path toward a target. Each frame the agent's
 * destination is refreshed and its desired velocity is passed to the character, which does the
 * actual moving and turning. With no target, or with the agent disabled, the character is told to
 * stand still.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public UnityEngine.UI.Text DBGUI;
        public NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;                                    // target to aim for


        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();

	        // The agent only plans the path. With both updates off it never moves or turns the
	        // transform itself, and the character's own movement does; Update puts the agent where
	        // the character is.
	        agent.updateRotation = false;
	        agent.updatePosition = false;
        }

        private void Update()
        {
            if (!agent.enabled)
            {
                character.Move(Vector3.zero, false, false);
                return;
            }

            if (target != null)
            {
                agent.nextPosition = transform.position;
                agent.SetDestination(target.position);
                character.Move(agent.desiredVelocity, false, false);
            }
            else
            {
                character.Move(Vector3.zero, false, false);
            }
        }
        
        /// <summary>
        /// Passing null stops the character on the next frame.
        /// </summary>
        public void SetTarget(Transform _target)
        {
            target = _target;
        }

    }
}
