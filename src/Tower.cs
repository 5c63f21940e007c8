/*
 * An objective target whose death restarts its effect, plays a sound at its position, removes its
 * model and lowers LevelManager's objective count.
 */
using UnityEngine;
public class Tower : AIRobotCharacter, IKillable
{
    public GameObject toweModel;

    public void Die()
    {
        if (deathEffectt.isPlaying)
        {
            deathEffectt.Stop();
        }
        deathEffectt.Play();
        AudioSource.PlayClipAtPoint(deathSound, transform.position);
        Destroy(toweModel);
        LevelManager.Instance.Objectives--;
        LevelManager.Instance.OnLevelCheck();
    }
    public void Revive() { }
}
