using UnityEngine;

public interface IKillable
{
    void Die();
}

public interface IDamageable
{
    void TakeDamage(float amount);
}

/// <summary>
/// What every shot, hoof and ram hits. The hit that takes CurrentHealth to zero calls Die on the
/// IKillable of this object or below it; later hits do nothing.
/// </summary>
public class Health : MonoBehaviour, IDamageable
{
    public float StartingHealth = 100;
    public float CurrentHealth;

    public bool isDead
    {
        get { return CurrentHealth <= 0; }
    }

    void Awake()
    {
        CurrentHealth = StartingHealth;
    }

    public void TakeDamage(float amount)
    {
        if (isDead)
            return;
        CurrentHealth -= amount;
        if (isDead)
        {
            IKillable killable = GetComponentInChildren<IKillable>();
            if (killable != null)
            {
                killable.Die();
            }
        }
    }
}
