/*
 * Drives a turret that tracks and fires at the player. Start fetches the child Turret and sets up
 * a trigger sphere. The trigger callbacks set or clear `target` and `targetInsight`. While a
 * target is in sight, each Update writes its direction into `turret.tv`, ticks the turret and, if
 * `rotateToTarget` is set, turns `rootObject` toward it. Die throws the gun off as physics debris,
 * raises the static `OnEnemyDeath` event and destroys the root, or this object, two seconds later.
 */
using UnityEngine;
[RequireComponent(typeof(SphereCollider))]
public class AITurretHandler : MonoBehaviour, IKillable
{
    public Turret turret;

    public delegate void EnemyDeath();
    /// <summary>
    /// Static, so one subscription hears the death of every turret using this class; Die
    /// null-checks it before raising it.
    /// </summary>
    public static event EnemyDeath OnEnemyDeath;

    public bool targetInsight;

    public SphereCollider triggerCol;

    public ParticleSystem deathEffect;
    public GameObject rootObject;

    public bool rotateToTarget;
    bool isDead;

    public bool isObjective;
    Transform target;

    BoxCollider baseCollider;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector-assigned turret with the first Turret found on this object or its
        // children, and calls Init before any Tick can run.
        turret = GetComponentInChildren<Turret>();
        turret.Init();
        turret.isAI = true;
        baseCollider = GetComponentInChildren<BoxCollider>();
        triggerCol = GetComponent<SphereCollider>();
        
        // RequireComponent normally guarantees the collider, so the fallback only covers a missing
        // one.
        if (triggerCol == null)
        {
            triggerCol = gameObject.AddComponent<SphereCollider>();
        }
        
        triggerCol.isTrigger = true;
        // The radius is scaled by this object's transform, so the real detection range depends on
        // its scale.
        triggerCol.radius = 40;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead) return;
        ChangeInput();
        if (!targetInsight)
        {
            return;
        }
        // The turret is ticked only while a player is in range, so it stays idle otherwise.
        turret.Tick();
        
        if(rotateToTarget&&target!=null)
        {
            Vector3 dir = target.position - transform.position;
            // Zeroing the height difference makes the root turn only about its vertical axis,
            // never pitching up or down.
            dir.y = 0;
            Quaternion tr = Quaternion.LookRotation(dir);
            // A Slerp factor of 1 times deltaTime covers a fraction of the remaining angle each
            // frame, about 1/60 of it at 60 fps, so the turn eases out as it nears the target.
            rootObject.transform.rotation = Quaternion.Slerp(rootObject.transform.rotation, tr, 1 * Time.deltaTime);
        }
    }

    void ChangeInput()
    {
        // Returning early leaves the last values written to `turret.tv` in place.
        if (!targetInsight||target==null)
        {
            return;
        }
        Vector3 dir = target.position - transform.position;
        
        // Measured from this transform, not from `rootObject`; a target 10 ahead and 10 above
        // gives roughly (0, 0.71, 0.71).
        turret.tv.lookRoation = dir.normalized;
        turret.tv.tiltRotation = turret.gunBase.transform.forward;
        // This is always true here, because the guard above has already returned otherwise.
        turret.tv.fireInput = targetInsight;
    }
    public void Revive()
    {
        
    }

    public void Die()
    {
        turret.tv.aiming = false;
        // Unparenting lets the gun fall on its own as a rigidbody while the base is destroyed
        // separately.
        turret.gun.parent = null;
        GetComponent<bl_MiniMapItem>().DestroyItem(true);
        var r = turret.gun.gameObject.AddComponent<Rigidbody>();
        // A one-off push made of 50 units up plus 10 along this turret's right axis, combined with
        // a spin about world X.
        r.AddForce((Vector3.up * 50)+(transform.right*10));
        r.gameObject.AddComponent<BoxCollider>();
        r.angularVelocity = Vector3.right*5;
        r.transform.GetChild(0).gameObject.SetActive(false);
        isDead = true;

        // The blast plays at the root's position when a root exists, otherwise at this object's
        // position.
        EffectsManager.Instance.PlayEffect(ref EffectsManager.Instance.blastEffect, (rootObject != null ? rootObject.transform : transform).position);
        SoundManager.Instance.PlayEffect(SoundManager.Instance.Blast);
        if (OnEnemyDeath != null)
        {
            OnEnemyDeath();
        }
        if (rootObject != null)
        {
            rootObject.AddComponent<Rigidbody>().angularVelocity = transform.forward * 60;
            rootObject.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<BoxCollider>();
           // The two-second delay lets the debris tumble and the effects play before removal.
           Destroy(rootObject, 2);
        }
        else
        {
            Destroy(gameObject, 2);
        }
    }

    /// <summary>
    /// Any player-tagged collider entering retargets the turret. Only the tracked one leaving clears
    /// the target.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(Statics.player))
        {
            targetInsight = true;
            turret.tv.aiming = true;
            target = other.transform;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Statics.player) && other.transform == target)
        {
            targetInsight = false;
            turret.tv.aiming = false;
            target = null;
        }
    }
}
