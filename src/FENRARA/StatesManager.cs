/*
 * Moves, turns, animates and fires one soldier from whatever inp and states hold when each tick
 * runs; the component never reads input itself. Init must run first, because both ticks use the
 * Animator and Rigidbody it looks up, and Tick also needs curWeapon.wHook to be set. FixedTick
 * writes only the horizontal part of the Rigidbody velocity. Tick paces shots with shootTimer and
 * resolves each shot as a ray from the gun toward inp.aimPosition.
 */
using UnityEngine;

namespace FENRARA
{
    /// <summary>
    /// Soldier body driven from inp, built like DeerControllers: FixedTick moves and turns it, Tick
    /// animates, aims and fires the current weapon. EnemyAIController and InputHadler fill inp.
    /// </summary>
    public class StatesManager : MonoBehaviour
    {
        public float moveSpeed = 3;
        public float rotateSpeed = 5;
        public CharStates curState;
        public CharacterStates states = new CharacterStates();
        public InputVariables inp = new InputVariables();
        public WeaponManager weaponManager = new WeaponManager();
        [HideInInspector]
        public Animator anim;
        [HideInInspector]
        public AnimatorHook animHook;

        Rigidbody rigid;
        float shootTimer;

        public void Init()
        {
            anim = GetComponentInChildren<Animator>(true);
            animHook = GetComponentInChildren<AnimatorHook>(true);
            rigid = GetComponent<Rigidbody>();
        }

        public void FixedTick(float delta)
        {
            Vector3 move = inp.moveDirection;
            move.y = 0;
            // Normalizing first makes speed depend only on moveAmount: with moveSpeed 3 and
            // moveAmount 0.5 the body moves at 1.5 whatever the length of moveDirection, and a
            // zero direction gives zero velocity.
            Vector3 velocity = move.normalized * (moveSpeed * inp.moveAmount);
            // Keeps the current vertical speed so falling under gravity is not cancelled every
            // physics step.
            velocity.y = rigid.velocity.y;
            rigid.velocity = velocity;

            // Aiming faces the aim; otherwise the body turns toward where it walks.
            Vector3 look = states.isAiming ? inp.rotateDirection : move;
            look.y = 0;
            // Flattening keeps the turn to yaw only, and this check avoids asking LookRotation for
            // a rotation from a zero vector when standing still.
            if (look != Vector3.zero)
            {
                // Each step covers the fraction rotateSpeed * delta of the remaining angle, e.g. 5
                // * 0.02 = 0.1, so the turn slows as it nears the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), rotateSpeed * delta);
            }
        }

        public void Tick(float delta)
        {
            anim.SetFloat("vertical", inp.moveAmount);
            anim.SetBool("aiming", states.isAiming);
            Transform gun = weaponManager.curWeapon.wHook.transform;
            if (states.isAiming)
            {
                gun.LookAt(inp.aimPosition);
            }
            // The timer keeps counting while not shooting, so the first shot after a pause fires
            // at once; after that, fireRate 0.3 at 60 frames a second gives a shot about every 18
            // frames.
            shootTimer += delta;
            if (states.isShooting && shootTimer >= weaponManager.curWeapon.fireRate)
            {
                shootTimer = 0;
                Shoot(gun);
            }
        }

        void Shoot(Transform gun)
        {
            anim.SetTrigger("shoot");
            SoundManager.Instance.PlayEffect(SoundManager.Instance.fireSound);
            // The ray points from the gun at the aim position but stops at the weapon's range, so
            // a target beyond range is not hit.
            Ray ray = new Ray(gun.position, inp.aimPosition - gun.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, weaponManager.curWeapon.range))
            {
                // Searching parents lets a hit on a child collider reach the IDamageable higher up
                // the hierarchy.
                IDamageable target = hit.collider.GetComponentInParent<IDamageable>();
                if (target != null)
                {
                    target.TakeDamage(weaponManager.curWeapon.damage);
                }
            }
        }

        /// <summary>
        /// Hands every body of the skeleton to gravity.
        /// </summary>
        public void EnableRagdoll()
        {
            // GetComponentsInChildren also returns a Rigidbody on this object itself, so the root
            // is released along with the children.
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = false;
                body.useGravity = true;
            }
        }
    }

    public enum CharStates
    {
        normal, onAir, vaulting, flying
    }

    [System.Serializable]
    public class CharacterStates
    {
        public bool onGround;
        public bool isAiming;
        public bool isShooting;
        public bool isDead;
        public bool isFlying;
    }

    [System.Serializable]
    public class InputVariables
    {
        public float horizontal;
        public float vertical;
        public float moveAmount;
        public Vector3 moveDirection;
        public Vector3 rotateDirection;
        public Vector3 aimPosition;
    }

    [System.Serializable]
    public class WeaponManager
    {
        public Weapon curWeapon = new Weapon();
    }

    [System.Serializable]
    public class Weapon
    {
        public WeaponHook wHook;
        public float fireRate = 0.3f;
        public float damage = 10;
        public float range = 100;
    }
}
