/*
 * Aims a turret automatically at enemy-tagged colliders inside a trigger sphere of radius 60. The
 * trigger callbacks set `target` and `targetInsight`. Each Update writes aim directions into
 * `turret.tv`, but only ticks the turret while a target is in sight. With no target, the aim falls
 * back to this object's forward. Unlike the player-hunting handler, it never rotates a root object
 * and raises no death event. Its Die plays `deathEffect` and disables the base collider before
 * throwing the gun off as debris.
 */
using UnityEngine;
[RequireComponent(typeof(SphereCollider))]
public class AutoAimTurret : MonoBehaviour
{
    public Turret turret;

    public bool targetInsight;
    
    public SphereCollider triggerCol;

    public ParticleSystem deathEffect;
    public GameObject rootObject;
    bool isDead;
    [SerializeField]
    Health targetHealth;
    [SerializeField]
    Transform target;

    BoxCollider baseCollider;
    // Start is called before the first frame update
    void Start()
    {
        turret = GetComponentInChildren<Turret>();
        turret.Init();
        baseCollider = GetComponentInChildren<BoxCollider>();
        triggerCol = GetComponent<SphereCollider>();
        if (triggerCol == null)
        {
            triggerCol = gameObject.AddComponent<SphereCollider>();
        }
        triggerCol.isTrigger = true;
        triggerCol.radius = 60;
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
        // The turret is ticked only while an enemy is in range.
        turret.Tick();
    }

    void ChangeInput()
    {
        if (!targetInsight||target == null)
        {
            // Without a target, both the look and tilt directions fall back to this transform's
            // forward, returning the turret to its rest facing.
            turret.tv.lookRoation = transform.forward;
            turret.tv.tiltRotation = transform.forward;
            return;
        }
        Vector3 dir = target.position - transform.position;
        turret.tv.lookRoation = dir.normalized;
        // Tilt comes from the gun base's current forward rather than from the target direction.
        turret.tv.tiltRotation = turret.gunBase.transform.forward;
    }
    public void Revive()
    {

    }

    public void Die()
    {
        turret.tv.aiming = false;
        // `deathEffect` must be assigned in the inspector, or this line throws.
        deathEffect.Play();
        turret.gun.parent = null;
        // Disabling the base collider takes it out of physics while the dying turret is still in
        // the scene.
        baseCollider.enabled = false;
        var r = turret.gun.gameObject.AddComponent<Rigidbody>();
        r.AddForce((Vector3.up * 50) + (transform.right * 10));
        r.gameObject.AddComponent<BoxCollider>();
        r.angularVelocity = Vector3.right * 5;
        r.transform.GetChild(0).gameObject.SetActive(false);
        isDead = true;

        SoundManager.Instance.PlayEffect(SoundManager.Instance.Blast);
        if (rootObject != null)
        {
            rootObject.AddComponent<Rigidbody>().angularVelocity = transform.forward * 60;
            rootObject.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<BoxCollider>();
            Destroy(rootObject, 2);
        }
        else
        {
            Destroy(gameObject, 2);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(Statics.enemy))
        {
            targetInsight = true;
            turret.tv.aiming = true;
            target = other.transform;
            // Health is searched from the collider upward, so a child collider tagged enemy still
            // finds its owner's Health.
            targetHealth = other.GetComponentInParent<Health>();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Statics.enemy) && other.transform == target)
        {
            targetInsight = false;
            turret.tv.aiming = false;
            target = null;
        }
    }
}
