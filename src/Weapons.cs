/*
 * A player weapon that, on Shoot, aims and restarts its particle effect, plays the fire sound, and
 * raycasts up to 100 units, dealing power to any IDamageable found on the hit collider or its
 * parents.
 */
using UnityEngine;

public class Weapons : MonoBehaviour
{
	public float power;
	public float fireRate;
	public float bulletLife;

	public ParticleSystem shootEffect;
	
	float timer;

	Character playerHolder;

	LineRenderer laserLine;

	void Start()
	{
		playerHolder = GetComponentInParent<Character>();
		laserLine = GetComponent<LineRenderer>();
	}
	
	void Update()
	{
	}

	public void Shoot(Vector3 direction) {

        shootEffect.transform.position = transform.position;
		shootEffect.transform.rotation = Quaternion.LookRotation(direction);

        if (shootEffect.isPlaying) shootEffect.Stop();

        shootEffect.Play();

        SoundManager.Instance.PlayEffect(SoundManager.Instance.fireSound);
        Ray ray = new Ray(transform.position, direction);
        RaycastHit hit;
	    if (Physics.Raycast(ray, out hit, 100)) {
			float lifeTime = bulletLife;
            IDamageable damageable = hit.collider.GetComponentInParent<IDamageable>();
            float shootEffectSpeed = shootEffect.main.startSpeed.constant;

		    float hitDistance = (hit.point - transform.position).magnitude;

            // Sized so particles end at the hit: at 20 units with a start speed of 50, the
            // lifetime is 0.4 s. A miss keeps the previous value.
            lifeTime = hitDistance / shootEffectSpeed;

		    if(damageable != null){
                damageable.TakeDamage(power);
                
            }

            ParticleSystem.MainModule main = shootEffect.main;
			main.startLifetimeMultiplier = lifeTime;
		}

		timer = 0;
	}


}
