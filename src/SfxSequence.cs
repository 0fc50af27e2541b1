/*
 * Plays the clips of a list in turn after a delay, wrapping back to the first. It can reset to the
 * first clip if no new call comes within a given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxSeqence : MonoBehaviour {

    public E_SFX_Seqence seqenceType;
    public AudioSource audioSource;
    public AudioClip[] seqenceClips;
    public int currentClip = 0;


    public Coroutine currentCoroutine;

    public float minPith;
    public float maxPith;
    public float delay;
    public float volumeOveride = 1f;



    /// <summary>
    /// Each call cancels the previous coroutine, so a clip still waiting on its delay is dropped
    /// and a pending reset never fires.
    /// </summary>
    public void Play(float resetSeqenceAfter )
    {
        audioSource.pitch = Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;

        if(currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(ResetDelayed(resetSeqenceAfter));

    }

    IEnumerator ResetDelayed(float resetSeqenceAfter)
    {
        yield return new WaitForSeconds(delay);
        // With 3 clips, successive calls play clips 0, 1 and 2, then 0 again.
        if(currentClip == seqenceClips.Length)
            {
                currentClip = 0;
            }
        audioSource.clip = seqenceClips[currentClip];
        audioSource.Play();

        currentClip++;


        // For example, with resetSeqenceAfter 2, if no call comes within 2 s of a clip, the next
        // call starts again from clip 0.
        if(resetSeqenceAfter > 0){
            yield return new WaitForSeconds(resetSeqenceAfter);
            currentClip = 0; 
        }
        
        currentCoroutine = null;

    }

}
