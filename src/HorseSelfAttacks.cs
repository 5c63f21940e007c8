/*
 * Deals damageValue through IDamageable to anything tagged Enemy that enters this trigger.
 */
using UnityEngine;

public class HorseSelfAttacks : MonoBehaviour 
{
    public float damageValue;
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Enemy")
		{
		other.gameObject.GetComponent<IDamageable>().TakeDamage(damageValue);
		}
	}

}
