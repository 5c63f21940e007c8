using UnityEngine;

/// <summary>
/// Base of the enemy characters that count toward a level's objectives.
/// </summary>
[RequireComponent(typeof(Health))]
public class AIRobotCharacter : MonoBehaviour
{
    public ParticleSystem deathEffectt;
    public AudioClip deathSound;
    public bool isObjective;
}
