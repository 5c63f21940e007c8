/*
 * Player controller for a deer that moves by setting rigidbody velocity and aims two mounted
 * turrets along the camera. Update turns button presses into animator triggers and, in the normal
 * state, refreshes grounding and animation. FixedUpdate reads the axes and then runs a state
 * machine: normal moves, rotates, aims and ticks the turrets, and drops to onAir when off the
 * ground; onAir applies extra fall speed until landing; flying hovers by raycast while moving and
 * shooting. `FlyBtnPress` and `Shoot` are entry points for outside input. Health regenerates every
 * physics step, and LevelManager's revive event restores the deer.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class DeerControllers : MonoBehaviour, IKillable
{
    public float moveSpeed;
    public float rotateSpeed;
    public CameraManager camHolder;
    public DeerStates states;
    public bool smoothMove;

    [Space]
    public DeerState curState;

    private Animator anim;
    private Rigidbody rigid;

    Vector3 move;

    private float vertical;
    private float horizontal;
    float moveAmount;

    float delta;
    float airTime;

    bool isDead;

    [SerializeField]
    Turret turret;
    [SerializeField]
    Turret turret1;

    float x;
    float y;


    bool fireInput;

    bool flyInput;
    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // calling Revive on a disabled instance.
        LevelManager.OnRevive += Revive;
    }
    void OnDisable()
    {
        LevelManager.OnRevive -= Revive;
    }
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // Both turrets must be assigned in the inspector; Init runs here before FixedUpdate first
        // ticks them.
        turret.Init();
        turret1.Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead) return;
        if (CrossPlatformInputManager.GetButtonDown("Attack"))
        {
            anim.SetTrigger("Attack");
        }
        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            anim.SetTrigger("Jump");
        }
        if (CrossPlatformInputManager.GetButtonDown("BackAttack"))
        {
            anim.SetTrigger("BackAttack");

        }
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so `delta` changes meaning
        // between the two loops.
        delta = Time.deltaTime;
        switch (curState)
        {
            case DeerState.normal:
                // OnGround also snaps the position to the ground, so it moves the deer even during
                // Update.
                states.onGround = OnGround();
                HandleAnimationNormal();
                break;
            case DeerState.onAir:
                break;
            case DeerState.vualting:
                break;

            case DeerState.flying:
                
                break;
            default:
                break;
        }
    }
    private void FixedUpdate()
    {
        // Axes are read before the death check, but all movement below is skipped once dead.
        InputHandle();
        if (isDead) return;
        delta = Time.deltaTime;
        switch (curState)
        {
            case DeerState.normal:
                states.onGround = OnGround();
                HandleGround();
                DeerMovement();
                DeerRotation();
                ChangeInput();
                // Both turrets are ticked only in the normal and flying states.
                turret.Tick();
                turret1.Tick();
                break;
            case DeerState.onAir:
                states.onGround = OnGround();
                HandleAirtime();
                break;
            case DeerState.vualting:
                break;

            case DeerState.flying:
                // Flying never calls OnGround, so `states.onGround` keeps its last value and the
                // deer never drops into onAir while flying.
                HandleFlying();
                DeerMovement();
                DeerRotation();
                ChangeInput();
                turret.Tick();
                turret1.Tick();
                break;
            default:
                break;
        }
        // Regeneration runs at 2 health per second of physics time, for example +0.04 per 0.02 s
        // step, and can overshoot the start value by up to one step.
        if (GetComponent<Health>().CurrentHealth < GetComponent<Health>().StartingHealth)
        {
            GetComponent<Health>().CurrentHealth += delta * 2;
        }
    }
    bool OnGround()
    {
        Vector3 origin = transform.position;
        // The ray starts 2.5 above the pivot and is 3.3 long, so ground up to 0.8 below the pivot
        // counts. A hit moves the deer onto the hit point.
        origin.y += 2.5f;
        Vector3 dir = -Vector3.up;
        float dist = 3.3f;
        Debug.DrawRay(origin, dir * dist, Color.red);

        Ray ray = new Ray(origin, dir);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, dist))
        {
            transform.position = hit.point;
            
            return true;
        }
        return false;
    }
    void InputHandle()
    {
        vertical = CrossPlatformInputManager.GetAxis("Vertical");
        horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        Debug.Log(fireInput);
    }
    public void FlyBtnPress()
    {
        // Flying can only start from the ground, but it can always be turned off.
        if (!flyInput && !OnGround())
            return;
        flyInput = !flyInput;
        if(flyInput)
        {
            curState = DeerState.flying;
        }
        else
        {
            curState = DeerState.normal;

        }
    }
    public void Shoot(bool isShoot)
    {
        fireInput = isShoot;
    }
    void HandleFlying()
    {
        Vector3 origin = transform.position;
        origin.y += 0.6f;
        Vector3 dir = -Vector3.up;
        float dist = 20;

        Ray ray = new Ray(origin, dir);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, dist))
        {
            // The lift ratio goes from 1 at the ray's origin to 0 at 20 units down. A hit at 5
            // units gives 0.75, or 375 upward acceleration. With nothing within 20 units there is
            // no lift at all.
            float ratio = (dist - hit.distance) / dist;
            Vector3 tp = Vector3.up * ratio * 500;
            rigid.AddForce(tp, ForceMode.Acceleration);
        }
    }
    void HandleGround()
    {
        if (!states.onGround)
        {
            curState = DeerState.onAir;

        }
    }
    void HandleAirtime()
    {
        airTime += Time.deltaTime;
        Vector3 vel = rigid.velocity;
        // Subtracts 0.5 from the vertical speed each physics step, on top of any gravity the
        // rigidbody applies; with 0.02 s steps that is about 25 per second squared.
        vel.y += -0.5f;
        rigid.velocity = vel;
        if (states.onGround)
        {
            curState = DeerState.normal;
            moveAmount = 0;
            // Landing clears speed, `moveAmount` and air time, so the deer starts from rest.
            rigid.velocity = Vector3.zero;
            airTime = 0;
        }
    }
    void ChangeInput()
    {

        turret.tv.aiming = true;
        turret1.tv.aiming = true;

        turret.tv.fireInput = fireInput;
        turret1.tv.fireInput = fireInput;
        // Heading comes from the camera holder and pitch from the camera itself, and both turrets
        // share them.
        turret.tv.lookRoation = camHolder.transform.forward;
        turret.tv.tiltRotation = camHolder.cameraTrans.forward;
        turret1.tv.lookRoation = camHolder.transform.forward;
        turret1.tv.tiltRotation = camHolder.cameraTrans.forward;
    }
    void DeerMovement()
    {
        // Drag of 0.5 applies only when the deer is grounded and nearly still; otherwise drag is
        // zero.
        if(moveAmount>0.05f || !states.onGround)
        {
            rigid.drag = 0;
        }
        else
        {
            rigid.drag = 0.5f;
        }
        if(!states.onGround)
        {
            
            // In the air the current velocity is kept, because the return comes before it is
            // overwritten.
            return;
        }

        // The sum of both axes is clamped, so a diagonal of 0.6 and 0.6 gives 1.2 and then 1, and
        // diagonals are no faster than straight lines.
        moveAmount = Mathf.Clamp01((Mathf.Abs(vertical))+ (Mathf.Abs(horizontal)));

        if(camHolder!=null)
        {
            move = camHolder.transform.forward * vertical;
            
            move += camHolder.transform.right * horizontal;
            move.y = 0;
        }
        else
        {
            // Without a camera holder the deer heads along its own forward.
            move = transform.forward;
        }
        move = move.normalized;
        rigid.velocity = move * (moveSpeed * moveAmount);
    }
    void DeerRotation()
    {
        Vector3 v = move;
        v.y = 0;
        // A zero vector would give LookRotation no direction, so the current facing is kept
        // instead.
        if (v == Vector3.zero)
        {
            v = transform.forward;
        }
        Quaternion targetRotation = Quaternion.LookRotation(v);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotateSpeed * delta);
    }

    void HandleAnimationNormal()
    {
        // Maps `moveAmount` from 0–1 onto 0–2 for the animator, damped over 0.5 s.
        float speed = moveAmount * 2;
        anim.SetFloat("vertical", speed, 0.5f, delta);
        anim.SetFloat("horizontal", 0, 0.5f, delta);
        anim.SetBool("onAir", !states.onGround);
    }
    public void Die()
    {
        isDead = true;
        moveSpeed = 0;
        GameManager.Instance.GameStatus = "Loose";
        // Sets the game status first, so the level check sees the loss.
        LevelManager.Instance.OnLevelCheck();
    }

    public void Revive()
    {
        isDead = false;
        // Speed is reset to a fixed 33 rather than the inspector value, and health is refilled to
        // its start value.
        moveSpeed = 33;
        GetComponent<Health>().CurrentHealth = GetComponent<Health>().StartingHealth;
    }
}
[System.Serializable]
public class DeerStates
{
    public bool onGround;
    public bool isShooting;
    public bool isAiming;
    public bool isCrouching;
    public bool isRunning;
    public bool onOverride;
    public bool isFlying;
}

public enum DeerState
{
    normal, onAir, vualting, flying
}
