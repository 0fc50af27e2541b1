/*
 * Plays a random clip at a random pitch, and ignores calls while its source is still playing.
 */
using UnityEngine;

public class SfxRandom : MonoBehaviour {

    public E_SfxRandomType sfxRandomType;
    public AudioSource audioSource;
    public AudioClip[] clips;

    public float minPith;
    public float maxPith;
    public float volumeOveride = 1f;

    public void Play()
    {
        if(audioSource.isPlaying)
        {
            return;
        }

        audioSource.pitch = Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;
        // The int overload excludes the max, giving indices 0 to Length-1, so clips must not be
        // empty.
        audioSource.clip = clips[Random.Range(0,clips.Length)];
        audioSource.Play();
    }

}
