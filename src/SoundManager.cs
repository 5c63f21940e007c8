/*
 * Holds the effect clips and plays any given clip as a one-shot on the AudioSource that
 * RequireComponent guarantees; StatesManager reaches it through Instance.
 */
using BravoBex;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : SingletonPattern<SoundManager>
{
    public AudioClip fireSound;
    public AudioClip Blast;
    public AudioClip TargetLocked;
    public AudioClip transformingSound;
    public AudioClip targetNutralized;

    public void PlayEffect(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
