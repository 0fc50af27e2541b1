/*
 * Plays its source at a random pitch, either at once or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxSingle : MonoBehaviour {

    public E_SFX_Single sfxType;
    public AudioSource audioSource;

    public float minPith;
    public float maxPith;
    public float delay;

    public void Play()
    {
        audioSource.pitch = Random.Range(minPith, maxPith);

        if(delay>0)
        {
            // Every delayed call starts its own coroutine and none of them is stopped, so several
            // calls within the delay each restart the clip when they fire.
            StartCoroutine("PlayDelayed");
        }
        else
        {
            audioSource.Play();
        }
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    IEnumerator PlayDelayed()
    {
        // Real time keeps the delay running when timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        audioSource.Play();
    }

}
