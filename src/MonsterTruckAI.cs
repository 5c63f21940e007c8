/*
 * Enemy truck that damages the player on contact; on death it stops driving, plays its effect,
 * explodes, drops its minimap marker, raises a static death event and is destroyed after five
 * seconds.
 */
using UnityEngine;

public class MonsterTruckAI : MonoBehaviour, IKillable {

	public float power;
	public float radius;
	public float damage;

	public ParticleSystem deathEffectt;
	public AudioClip deathSound;

	IDamageable hitObject;

	public delegate void EnemyDeath();

	public static event EnemyDeath OnEnemyDeath;

	Rigidbody rb;

	private static MonsterTruckAI _instance;

	public static MonsterTruckAI Instance
	{
		get {return _instance;}
	}

	void Start () {
		
		rb = GetComponent<Rigidbody> ();
	
	}
	
	
	public void Die()
	{
		Destroy(GetComponent <RCC_AICarController>(), 0f);
		GetComponent <RCC_CarControllerV3>().enabled = false;
		// Stopping first makes Play restart the effect from the beginning.
		if(deathEffectt.isPlaying){
			deathEffectt.Stop();
		}
		deathEffectt.Play();

		rb.AddExplosionForce (power, transform.position, radius, 3.0F);

		GetComponent <bl_MiniMapItem>().DestroyItem(false);

		// The event is null when nothing has subscribed.
		if (OnEnemyDeath != null) {
			OnEnemyDeath();
		}

		Destroy(gameObject, 5);
		
	}

	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag=="Player"){
			// Searching parents finds the damageable even when a child collider was hit.
			hitObject = other.gameObject.GetComponentInParent<IDamageable> ();
			hitObject.TakeDamage (damage);
		}
	}

}
