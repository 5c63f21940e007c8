/*
 * Runs a NavMesh-driven enemy that chases the player's current controller and aims and shoots when
 * close, by writing inputs into a StatesManager. Tick is not a Unity message and must be called
 * from outside; Start registers the enemy in EnemyManager.Instance.enemies. FixedUpdate advances
 * the physics side through states.FixedTick. Die switches the body to ragdoll, drops the weapon as
 * a loose physics object, removes the minimap item and lowers the level's objective count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace FENRARA
{
	[RequireComponent(typeof(NavMeshAgent))]
	public class EnemyAIController : MonoBehaviour,IKillable 
	{
        public bool canFly;
		public Slider enemyHealthSlider;
		public ParticleSystem deathEffectt;
        public AudioClip deathSound;
        public GameObject effect;
        public float stoppingDistance;
        public float value;
        public float value1;
        public StatesManager states;
		[HideInInspector]
		public NavMeshAgent nav;
		float delta;
		public Transform target;
		public float attackRange;
		float distance;
		Transform shoulder;
		public delegate void EnemyDeath();
		public static event EnemyDeath OnEnemyDeath;
		void Start () 
		{
			states.Init();
            nav = GetComponent<NavMeshAgent>();
            nav.stoppingDistance = stoppingDistance;
            // Overrides whatever speed the NavMeshAgent was given in the inspector.
            nav.speed = 1;
            states.animHook.disable_m_hand = true;
            states.animHook.disable_o_hand = true;
            shoulder = states.anim.GetBoneTransform(HumanBodyBones.LeftUpperArm).transform;
            if (canFly)
            {
                states.curState = CharStates.flying;
                states.states.isFlying = true;
                // Flying enemies raise the agent's body 4.5 units above the navmesh they path on.
                nav.baseOffset = 4.5f;
            }
            if(!canFly)
            {
                // Ground enemies fetch their death particle from the first grandchild after half a
                // second, replacing any inspector value; flying ones keep the assigned one.
                StartCoroutine(GetParticle());
            }
            if (deathEffectt != null)
            {
                deathEffectt.Stop();
            }
            EnemyManager.Instance.enemies.Add(this);
		}
        IEnumerator GetParticle()
        {
            yield return new WaitForSeconds(.5f);
            effect = transform.GetChild(0).GetChild(0).gameObject;
            deathEffectt =effect.GetComponent<ParticleSystem>();
        }
        public void Tick()
        {
            // The target is re-read on every tick, so changing
            // Character.Instance.currentController redirects the enemy immediately.
            target = Character.Instance.currentController.transform;
            if (states.states.isDead) {
                return;
            }
            distance = Vector3.Distance(target.position, transform.position);
            delta = Time.deltaTime;
            states.Tick(delta);
            // Outside attackRange the enemy gets no new destination; its aim, shooting and move
            // input are cleared. states.Tick has still run above.
            if (target && distance <= attackRange)
            {
                Debug.Log("bjksxdigskxbjsa");
                nav.SetDestination(target.position);
                states.inp.moveDirection = nav.desiredVelocity.normalized;
                ConvertInput();
                Vector3 relative = target.position- transform.position;
                // Aiming and shooting start one unit beyond the stopping distance; with
                // stoppingDistance 3, the enemy aims from 4 units in.
                states.states.isAiming = relative.magnitude <= nav.stoppingDistance + 1;
                states.states.isShooting = states.states.isAiming;
                if (states.states.isAiming)
                {
                    states.inp.rotateDirection = relative;
                    // value and value1 shift the aim point up and along world X from the target's
                    // pivot.
                    states.inp.aimPosition = target.position + Vector3.up * value + Vector3.right * value1;
                }
            }
            else
            {
                states.states.isAiming = states.states.isShooting = false;
                states.inp.moveDirection = Vector3.zero;
                ConvertInput();
            }
        }
		void ConvertInput ()
		{
			// The move direction goes through TransformDirection, its x and z become the two input
			// axes, and moveAmount sums their absolute values clamped to 1, so (0.7, 0.7) gives 1.
			Vector3 v = transform.TransformDirection(states.inp.moveDirection);
			states.inp.horizontal = v.x;
			states.inp.vertical = v.z;
			states.inp.moveAmount = Mathf.Clamp01(Mathf.Abs(v.x)+Mathf.Abs(v.z));
		}
		void FixedUpdate ()
		{
			// After death, fixed ticks stop as well as Tick updates.
			if (states.states.isDead) {
				return;
			}
			delta = Time.fixedDeltaTime;
			states.FixedTick (delta);
		}
		public void Die()
		{
			states.states.isDead = true;
			states.anim.enabled=false;
			nav.enabled=false;
			states.EnableRagdoll ();
            GetComponent<bl_MiniMapItem>().DestroyItem(false);
			// Each death lowers Objectives by one and lets LevelManager check whether the level is
			// complete.
			LevelManager.Instance.Objectives-=1;
			LevelManager.Instance.OnLevelCheck();
            if (deathEffectt != null)
            {
                // A ground enemy's particle may already be playing, so it is stopped first so that
                // Play restarts it.
                if (!canFly && deathEffectt.isPlaying)
                {
                    deathEffectt.Stop();
                }
                deathEffectt.Play();
            }
            // The held weapon is unparented, given a spin and a small upward push, its laser
            // hidden, and a box collider added to its mesh so it falls and lands.
            Transform weapon = states.weaponManager.curWeapon.wHook.transform;
			if (weapon != null) {
				weapon.parent=null;
				Rigidbody body=weapon.gameObject.AddComponent<Rigidbody>();
				body.angularVelocity=weapon.transform.right*20;
				body.velocity=Vector3.up;
				weapon.gameObject.GetComponent<WeaponHook>().laserPoint.gameObject.SetActive(false);
				weapon.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<BoxCollider>();
			}
		}
	}

}
