/*
 * Singleton that plays particle effects at a world point. A reference that is not active in the
 * hierarchy, such as a prefab asset, is cloned on first use, and the clone is written back through
 * the ref parameter so later calls reuse it. Instance is set only in Start, so it is null before
 * then.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour 
{
    public GlobalPhysicsMaterials materials;
    public ParticleSystem[] bulletImpactEffects;

    public ParticleSystem blastEffect;
    private static EffectsManager _instance;
    public  static EffectsManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start()
    {
        _instance = this;
    }

 
    
    public void PlayEffect(ref ParticleSystem effect,Vector3 playPoint)
    {
     
        if (!effect.gameObject.activeInHierarchy)
        {
            effect = CreateEffect(effect);
        }
        effect.transform.position = playPoint;
        if (effect.isPlaying)
        {
            // Stopping first makes a still-playing effect restart from the new position.
            effect.Stop();
        }
        effect.Play();
    }

    public void StopEffect(ref ParticleSystem effect)
    {
        if (effect.isPlaying)
        {
            effect.Stop();
        }
    }

    private ParticleSystem CreateEffect(ParticleSystem effect)
    {
        return Instantiate(effect);
    }
}
