/*
 * Animates a walking character from traffic AI output and turns it into a frozen, heavy obstacle
 * while a car touches it. Start hooks the AI callbacks, and the speed and direction they set feed
 * the locomotion on each Update. A car collision entry also costs damage and may end the game,
 * while exit restores physics and resumes the parent's path movement.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour {

    protected Animator animator;
    private float speed;
    public float direction;
    private Locomotion locomotion;
    private Rigidbody body;
    public bool isPedestrian; // whether this is a pedestrian or just a ped model (or ped prefab)
    private SWS.minimalMove parentMove;
    public bool instantGameOver;

    private Vector3 lastPos;
    private Rigidbody parentRigid;

    // Use this for initialization
    void Start()
    {
        body = GetComponent<Rigidbody>();

        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);
        TSTrafficAI T = GetComponent<TSTrafficAI>();
        T.OnUpdateAI = OnAIUpdate;
        T.UpdateCarSpeed = UpdateSpeed;
        // Assumes the object has a parent, since these lines throw without one.
        parentRigid = transform.parent.GetComponent<Rigidbody>();
        parentMove = transform.parent.GetComponent<SWS.minimalMove>();
    }

    private void UpdateSpeed(out float carSpeed)
    {
        // The velocity along the body's own forward axis, whichever way it faces.
        carSpeed = transform.InverseTransformDirection(body.velocity).z;
    }

    private void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        // Example: throttle 0.8 and brake 0.3 give speed 0.5, and a brake above throttle clamps to
        // 0 rather than walking backward.
        speed = Mathf.Clamp01(throttle - brake);
        direction = steering;
    }

    // Update is called once per frame
    void Update()
    {
        if (animator)
        {
            // Resets to rotation-only freezing every frame, undoing the FreezeAll from car contact
            // unless OnTriggerStay sets it again.
            if(body.constraints!=RigidbodyConstraints.FreezeRotation)
            {
                body.constraints = RigidbodyConstraints.FreezeRotation;
            }
            // Steering scales to a turn angle, so steering -0.5 gives -22.5.
            locomotion.Do(speed, 45 * direction);
        }
        lastPos = transform.position;
    }

    void OnCollisionExit(Collision col)
    {
        if(col.gameObject.tag=="Car")
        {
            body.constraints = RigidbodyConstraints.None;
            body.mass = 1;
            if(parentMove!=null)
            {
                parentMove.enabled = true;
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Car")
        {
            body.constraints = RigidbodyConstraints.FreezeAll;
            body.mass = 100000;
            // Damage is skipped when ComboPurchased is set, but the freeze above still applies.
            if (GameConstants.ComboPurchased)
            {
                return;
            }
            if (GameManager.gameManager == null)
                return;
            GameManager.gameManager.ignoredRule = true;
            print("other Object Name " + col.gameObject.name);
            GameManager.gameManager.currentDamage--;
            GameConstants.signaldemage++;
            
            GameManager.gameManager.notificationTime = 5;
            if (instantGameOver)
            {
                GameManager.gameManager.currentDamage = 0;
            }
            UIManager.ui.UpdateDamage();
            if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
            {
                GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                print("death from here");
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            body.constraints = RigidbodyConstraints.FreezeAll;
            body.mass = 100000;
            if (parentMove != null)
            {
                parentMove.enabled=false;
            }
        }
    }

}
