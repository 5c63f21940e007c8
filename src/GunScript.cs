using UnityEngine;

/// <summary>
/// A patrol soldier's rifle: a hitscan shot along the soldier's facing from chest height, at most
/// one every fireRate seconds.
/// </summary>
public class GunScript : MonoBehaviour
{
    public float damage = 5;
    public float fireRate = 0.5f;
    public float range = 50;

    float lastShot = -Mathf.Infinity;

    public void Shoot()
    {
        if (Time.time - lastShot < fireRate)
            return;
        lastShot = Time.time;
        Ray ray = new Ray(transform.position + Vector3.up, transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, range))
        {
            IDamageable target = hit.collider.GetComponentInParent<IDamageable>();
            if (target != null)
            {
                target.TakeDamage(damage);
            }
        }
    }
}
