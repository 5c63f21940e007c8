/*
 * A NavMeshAgent enemy that walks a loop of points, chases the Character's current controller when
 * it comes near, attacks once in range, and goes back to its points when the target gets away.
 * FixedUpdate moves AIState between Idle, Run, Chase and Attack using distances to the target, and
 * then FindState carries out the action for the state it ended on. Weapon triggers reach OnHit,
 * which plays the death and removes the object. Die is a separate death path. Both lower
 * LevelManager's objective count for objective enemies. The same file holds a generic
 * SingletonPattern that finds or creates one shared component instance.
 */
using UnityEngine;
using UnityEngine.AI;
public class Patrol : AIRobotCharacter, IKillable
{
    /// <summary>
    /// Visited in order and wrapping around. An empty array leaves the agent's destination
    /// unchanged.
    /// </summary>
    public Transform[] points;

    public GameObject bips;

    /// <summary>
    /// Index of the next point to send. It must start inside the array because it is read before it
    /// wraps. With 3 points it runs 0, 1, 2, 0.
    /// </summary>
    public int destPoint;

    NavMeshAgent agent;

    public int health = 100;

    /// <summary>
    /// Run switches to Chase when the target is closer than this.
    /// </summary>
    public float StartChaseDistance;

    /// <summary>
    /// Chase switches back to Run when the target is farther than this.
    /// </summary>
    public float LoseDistance;

    /// <summary>
    /// Becomes the agent's stoppingDistance during a chase. Attack starts below this range and ends
    /// only beyond it plus 1. With 5, firing happens under 5, chasing resumes past 6, and between 5
    /// and 6 the state stays Attack without firing.
    /// </summary>
    public float AttackRange;

    public EnemyType enemytype;

    public State AIState;

    public Color RayColor = Color.white;

    Animator anim;

    /// <summary>
    /// Set last in OnHit; while true, FixedUpdate does nothing.
    /// </summary>
    bool isDead;

    /// <summary>
    /// Guards OnHit so that its death steps run once.
    /// </summary>
    bool isdead;

    // Use this for initialization
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        // Keeps the agent from slowing near each point; the next point is sent once less than 0.5
        // remains.
        agent.autoBraking = false;

        agent.speed = 2.5f;
    }

    void GotoNextPoint()
    {
        if (points.Length == 0)
            return;

        agent.destination = points[destPoint].position;

        destPoint = (destPoint + 1) % points.Length;
    }

    void FixedUpdate()
    {
        // Needs LevelManager.PlayerMain to be set. All distances are measured to
        // Character.Instance.currentController.
        if (!isDead && LevelManager.Instance.PlayerMain != null)
        {

            // Idle becomes Run here. Because of the else, the chase test waits until the next
            // step.
            if (AIState == State.Idle)
            {
                AIState = State.Run;
            }
            else

                if (AIState == State.Run && Vector3.Distance(transform.position, Character.Instance.currentController.transform.position) < StartChaseDistance)
            {
                AIState = State.Chase;
                agent.stoppingDistance = AttackRange;
                agent.speed = 5f;
            }

            if (AIState == State.Chase && Vector3.Distance(transform.position, Character.Instance.currentController.transform.position) > LoseDistance)
            {
                // Clears the attack stopping distance so the patrol points are reached again.
                agent.stoppingDistance = 0;
                GotoNextPoint();
                AIState = State.Run;
            }
            else

                if (AIState == State.Chase && Vector3.Distance(transform.position, Character.Instance.currentController.transform.position) < agent.stoppingDistance && Character.Instance.myHealth.isDead != true)
            {
                AIState = State.Attack;
                anim.SetBool("Shoot", true);
                // Drag is 5 while attacking and is set back to 0.05 when the chase resumes below.
                GetComponent<Rigidbody>().drag = 5;
                anim.SetBool("Run", false);
                anim.SetBool("Walk", false);
                Debug.Log("Heyyyyyaaaahhhhhhh");
            }

            if (AIState == State.Attack && Vector3.Distance(transform.position, Character.Instance.currentController.transform.position) < AttackRange)
            {
                if (enemytype == EnemyType.Melee)
                {
                    MeleeAttacks();
                }
                else
                {
                    // Ranged enemies shoot on every physics step while animator layer 0 is in the
                    // "Shoot" state.
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot"))
                    {
                        RangeAttacks();
                    }
                }
            }
            else if (AIState == State.Attack && Vector3.Distance(transform.position, Character.Instance.currentController.transform.position) > AttackRange + 1.0f)
            {
                AIState = State.Chase;
                anim.SetBool("Shoot", false);
                anim.SetBool("Run", true);
                GetComponent<Rigidbody>().drag = 0.05f;
                Chase();
            }
            // Runs after the transitions, so the state reached in this step acts at once.
            FindState();
        }
    }

    public void FindState()
    {
        switch (AIState)
        {
            case State.Idle:
                break;
            case State.walk:
                break;
            case State.Run:
                // On arrival it drops to walking speed, sets the walk animation and sends the next
                // point.
                if (!agent.pathPending && agent.remainingDistance < 0.5f)
                {
                    agent.speed = 2.5f;
                    GetComponent<Animator>().SetBool("Walk", true);
                    GetComponent<Animator>().SetBool("Run", false);
                    transform.LookAt(null);
                    GotoNextPoint();
                }
                break;
            case State.Attack:

                break;
            case State.Die:
                break;
            case State.Chase:
                // Re-targets the player's current position on every physics step.
                Chase();
                break;
            case State.Retrieve:
                Retrieve();
                break;
            default:
                break;
        }
    }

    public void Chase()
    {
        GetComponent<Animator>().SetBool("Walk", false);
        GetComponent<Animator>().SetBool("Run", true);
        agent.destination = Character.Instance.currentController.transform.position;
    }

    public void Retrieve()
    {
        GotoNextPoint();
    }

    public void MeleeAttacks()
    {

    }

    public void RangeAttacks()
    {
        transform.LookAt(Character.Instance.currentController.transform);
        GetComponent<GunScript>().Shoot();
    }

    public void OnHit()
    {
        // Each hit removes 100, so the default health of 100 dies on the first hit.
        health = health - 100;

        if (health <= 0 && !isdead)
        {

            isdead = true;

            Destroy(GetComponent<GunScript>());

            GetComponent<Animator>().Play("Death");

            GameObject.Find("DeathSound").GetComponent<AudioSource>().Play();

            // isObjective is inherited. The count drops before LevelManager checks the level.
            if (isObjective)
            {
                LevelManager.Instance.Objectives--;

                LevelManager.Instance.OnLevelCheck();
            }

            Debug.LogError("hideeee");

            // The object is removed after 5 seconds so the death animation can play. This
            // component is removed at the end of the frame.
            Destroy(gameObject, 5);

            isDead = true;

            Destroy(GetComponent<Patrol>());
        }
    }

    public void OnTriggerEnter(Collider Collide)
    {
        // Counts only weapons whose parent is not tagged Enemy, so enemy weapons do not hit each
        // other.
        if (Collide.tag == "Weapon"
            && Collide.transform.parent.tag != "Enemy" && health >= 0)
        {
            OnHit();
        }
    }

    public void OnCollisionEnter(Collision Collide)
    {
        if (Collide.collider.tag == "Car")
        {

        }
    }

    /// <summary>
    /// Death path for IKillable. It plays a sound, removes the minimap item, hides bips, restarts
    /// deathEffectt, updates objectives, removes the agent, and disables this component and its
    /// GunScript.
    /// </summary>
    public void Die()
    {
        SoundManager.Instance.PlayEffect(SoundManager.Instance.targetNutralized);

        GetComponent<bl_MiniMapItem>().DestroyItem(false);

        bips.SetActive(false);
        // Stopping first makes Play restart the effect from the beginning.
        if (deathEffectt.isPlaying)
        {
            deathEffectt.Stop();
        }
        deathEffectt.Play();

        if (isObjective)
        {
            LevelManager.Instance.Objectives--;

            LevelManager.Instance.OnLevelCheck();
        }

        GetComponent<Animator>().CrossFade("Death", 0.0f);
        Destroy(agent);
        enabled = false;

        GetComponent<GunScript>().enabled = false;

        // Unparents the object so it no longer moves with a former parent.
        transform.parent = null;
    }

    public void Revive(){

    }

    void OnDrawGizmos()
    {
        Gizmos.color = RayColor;
        // Draws a line from each point back to the previous one and a sphere on every point except
        // the first. No line joins the last point to the first, although the patrol wraps.
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 pos = points[i].position;
            if (i > 0)
            {
                Vector3 prev = points[i - 1].position;
                Gizmos.DrawLine(prev, pos);
                Gizmos.DrawWireSphere(pos, 0.5f);
            }
        }
    }

    public enum EnemyType
    {
        Melee, Range
    };

    public enum State
    {
        Idle, walk, Run, Attack, Die, Chase, Retrieve

    }
}
namespace BravoBex
{
    /// <summary>
    /// Gives the inheriting component one shared instance that is
    /// found in the scene or created on first access.
    /// </summary>
    public class SingletonPattern<GComponent> : MonoBehaviour
             where GComponent : Component
    {
        /// <summary>
        /// The holder of the component instance
        /// </summary>
        protected static GComponent _instance;

        /// <summary>
        /// The static property of the component and 
        /// instanciates the component automatically
        /// if it's not present in the scene.
        /// </summary>
        public static GComponent Instance
        {
            get
            {
                // The instance is searched for only while the cached field is null. A destroyed
                // component compares equal to null in Unity, so it is searched for again.
                if (_instance == null)
                {
                    // search for a game object with the component that inherits
                    _instance = FindObjectOfType<GComponent>();
                    // create a gameObject and add the component,
                    // since none was found in the scene
                    if (_instance == null)
                    {
                        GameObject gameObj = new GameObject();
                        _instance = gameObj.AddComponent<GComponent>();
                    }
                }
                return _instance;
            }
        }

        protected void Awake()
        {
        }
    }
}
