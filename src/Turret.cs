/*
 * Turret driven by a TrainVariables input record: each Tick accumulates frame time, smooths look
 * input, updates heat and the laser line, then fires when input and timers allow. Init must run
 * first, since it caches the LineRenderer on firePoint and the child ParticleSystem that Tick
 * uses. Each shot adds heat to coolDown, and reaching coolDownTime sets totaled, which blocks
 * firing until heat decays to 0.01. Hits come from a raycast against the Statics.Enemy mask, while
 * a bullet object is also spawned under spawnPoints and destroyed after 3 seconds.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    private float smoothX, smoothY;
    private float smoothVelocityX, smoothVelocityY;
    private float lookAngle, tiltAngle;

    public Transform gun, gunBase, firePoint;
    public float turnSpeed = 5, turnSmooth = 0.5f, coolDownTime = 1, minTilt = 10, maxTilt = 10, fireRate = 0.1f, gunPower;
    public bool isActive;
    [HideInInspector]
    public bool isAI;
    public GameObject bullet;
    public Transform spawnPoints;
    [HideInInspector]
    public TrainVariables tv = new TrainVariables();
    private float delta;

    [HideInInspector]
    public LineRenderer laserLine;

    private bool totaled;
    [HideInInspector]
    public float coolDown;
    private ParticleSystem muzzleEffect;
    [SerializeField]
    private float shootTimer;
    private LayerMask shootingLayer;
    private float enemyHealthTimer;

    public void Init()
    {
        laserLine = firePoint.GetComponent<LineRenderer>();
        muzzleEffect = GetComponentInChildren<ParticleSystem>();
       
    }

    public void Tick()
    {
        isActive = true;
        if (!isActive)
        {
            
            return;
        }

        delta = Time.deltaTime;

        shootTimer += delta;
        enemyHealthTimer += delta;
        HandleRotation();
        HandleLaserAim();
        HandleShooting();
    }

    private void HandleShooting()
    {
        // With fireRate 0.1 this allows at most one shot per 0.1 s, and none while overheated; the
        // timer resets to zero, so leftover time is dropped.
        if (tv.fireInput && shootTimer >= fireRate && !totaled)
        {
            
            Shoot();
            Debug.Log("shoot");
        }
    }

    private void Shoot()
    {
        if(!isAI)
            Debug.Log("In shoot");
        
        SoundManager.Instance.PlayEffect(SoundManager.Instance.fireSound);
        HandleMuzzleEffect();
        // The origin is jittered within a 0.1-unit sphere for a small spread, while the ray keeps
        // firePoint's direction.
        Vector3 origin = firePoint.position + (Random.insideUnitSphere * 0.1f);
        Ray r = new Ray(origin, firePoint.forward);
        RaycastHit hit;
        
        var hitEnemy = Physics.Raycast(r, out hit, 10000, Statics.Enemy);
        Debug.DrawRay(origin, firePoint.forward * 10000);
        GameObject obj = Instantiate(bullet, spawnPoints.position, spawnPoints.rotation);
        obj.transform.parent = spawnPoints;
        Destroy(obj, 3);
        if (hitEnemy)
        {
                // GetComponentInParent lets a hit on a child collider damage the object that
                // implements IDamageable.
                IDamageable damageable = hit.collider.GetComponentInParent<IDamageable>();
                if (damageable != null)
                {
                    damageable.TakeDamage(gunPower);
                    enemyHealthTimer = 0;
                }
        }
        // Ignoring decay, with coolDownTime 1 twelve shots reach 0.96 and the thirteenth reaches
        // 1.04, which overheats.
        coolDown += 0.08f;
        if (coolDown >= coolDownTime)
        {
            
            totaled = true;
        }
    
        shootTimer = 0;
        
    }

    private void HandleMuzzleEffect()
    {
        if (muzzleEffect.isPlaying)
        {
            muzzleEffect.Stop();
        }
        muzzleEffect.Play();
    }


    private void HandleLaserAim()
    {
        if (coolDown > 0.01)
        {
            // Heat decays at 0.3 per second, so falling from 1.04 to 0.01 takes about 3.4 seconds.
            coolDown -= delta*0.3f;
        }
        if (totaled)
        {
            // Overheat clears only once heat is at or below 0.01.
            totaled = coolDown > 0.01;
        }
        laserLine.SetPosition(0, firePoint.position);
       laserLine.SetPosition(1, firePoint.transform.position + (firePoint.forward * 30));
    }

    private void HandleRotation()
    {
        // Smoothing times of 0.05 seconds or less skip SmoothDamp and use the raw input directly.
        if (turnSmooth > 0.05f)
        {
            smoothX = Mathf.SmoothDamp(smoothX, tv.x, ref smoothVelocityX, turnSmooth);
            smoothY = Mathf.SmoothDamp(smoothY, tv.y, ref smoothVelocityY, turnSmooth);
        }
        else
        {
            smoothX = tv.x;
            smoothY = tv.y;
        }

        tiltAngle -= smoothY * turnSpeed;
        tiltAngle = Mathf.Clamp(tiltAngle, minTilt, maxTilt);

        // Zero vectors are replaced with the turret's forward direction, so readers of the record
        // get a non-zero direction.
        if (tv.lookRoation == Vector3.zero)
        {
            tv.lookRoation = transform.forward;
        }

        if (tv.tiltRotation == Vector3.zero)
        {
            tv.tiltRotation = transform.forward;
        }
    }
}



/// <summary>
/// Per-turret input state read each Tick: x and y feed rotation smoothing, and fireInput gates
/// shooting.
/// </summary>
public class TrainVariables
{
    public float x, y;
    public bool fireInput, aiming;

    public Vector3 lookRoation;
    public Vector3 tiltRotation;
}
