/*
 * Persistent audio hub that finds sound components by enum type and plays them. It also stores the
 * mute state in PlayerPrefs and fades the global listener volume. Instance spawns a prefab on
 * first use, and that prefab's Awake claims the static slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum E_SFX_Single { Tap = 1, Charge, GameOver }

public enum E_SFX_Seqence { Run = 1, Scream = 3 }

public enum E_SfxRandomType { Eat = 1, Eat2 }

public class SoundManager : MonoBehaviour {
    
    public List<SfxSeqence> sfxSeqences = new List<SfxSeqence>();
    public List<SfxSingle> sfxSinleSounds = new List<SfxSingle>();
    public List<SfxRandom> sfxRandomSounds = new List<SfxRandom>();

    private static SoundManager instance = null;

    public static SoundManager Instance {
        get {
            if (instance != null) {
                return instance;
            }

            // The spawned object's Awake runs during Instantiate and sets instance, so the next
            // line returns the new copy.
            Instantiate (Resources.Load ("Prefabs/SoundManager"), Vector3.zero, Quaternion.identity);

            return instance;
        }
    }


    void Awake () {
        // The first copy survives scene loads; any later copy, such as one placed in a scene after
        // the prefab was spawned, destroys itself.
        if (instance == null) {
            instance = this;
            InitSoundManager ();
            DontDestroyOnLoad (gameObject);
        } else {
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// Toggles the global pause, saves it as 1 or 0, and returns true when sound is now off.
    /// </summary>
    public static bool OnOffSounds () {
        AudioListener.pause = !AudioListener.pause;
        PlayerPrefs.SetInt ("soundPause", AudioListener.pause ? 1 : 0);
        return AudioListener.pause;
    }

    public static bool IsSoundOn()
    {
        return !AudioListener.pause;
    }
    void InitSoundManager () {
        AudioListener.pause = PlayerPrefs.GetInt ("soundPause", 0) == 1;
        // Writes back the value just read so the key exists from the first launch.
        PlayerPrefs.SetInt ("soundPause", AudioListener.pause ? 1 : 0);

        // When sound is on, volume starts at 0 and fades to 1 over 0.7 s; when muted, volume is
        // left as it was.
        if (!AudioListener.pause) {
            AudioListener.volume = 0f;
            SetMasterVolume (1f);
        }
    }


    public void PlaySfxSeqence (E_SFX_Seqence seqenceType, float resetSeqenceAfter = 0f) {
        // SingleOrDefault throws if two entries share a type. A missing sequence is ignored
        // silently, unlike single sounds, which log an error.
        var sfxSeqence = sfxSeqences.SingleOrDefault (o => o.seqenceType == seqenceType);

        if(sfxSeqence != null)
        {
            sfxSeqence.Play (resetSeqenceAfter);
        }
        
    }

    public void PlaySingleSfx (E_SFX_Single type) {
        var singleSfx = sfxSinleSounds.SingleOrDefault (o => o.sfxType == type);

        if(singleSfx != null)
        {
            singleSfx.Play ();
        }
        else
        {
            Debug.LogError("Cant find the single sount : "+type);
        }
    }

    public void PlaySingleSfx (E_SFX_Single type, float delay) {
        var singleSfx = sfxSinleSounds.SingleOrDefault (o => o.sfxType == type);

        if(singleSfx != null)
        {
            // The delay stays on the component, so later calls that pass no delay also wait.
            singleSfx.delay = delay;
            singleSfx.Play ();
        }
        else
        {
            Debug.LogError("Cant find the single sount : "+type);
        }
    }

    public void PauseSingleFx (E_SFX_Single type) {
        var singleSfx = sfxSinleSounds.SingleOrDefault (o => o.sfxType == type);

        if (singleSfx != null) {
            singleSfx.Pause ();
        } else {
            Debug.LogError ("Cant find the single sount : " + type);
        }
    }

    public void PlayRandomSfx (E_SfxRandomType type) {
        var randomSfx = sfxRandomSounds.SingleOrDefault (o => o.sfxRandomType == type);
        
        if(randomSfx != null)
        {
            randomSfx.Play ();
        }
    }

    public void SetMasterVolume(float target)
    {
        // Stopping first lets a new fade take over from the current volume instead of two fades
        // running at once.
        StopCoroutine("SetMasterVolumeCorutine");
        StartCoroutine("SetMasterVolumeCorutine",target);
    }

    IEnumerator SetMasterVolumeCorutine(float target)
    {

            float startTime = Time.realtimeSinceStartup;
            float startValue = AudioListener.volume;

            // Real time keeps the fade going when timeScale is 0. Fading from 0 to 1, volume is
            // 0.5 after 0.35 s.
            while (Time.realtimeSinceStartup < startTime + 0.7f)
            {
                AudioListener.volume =  Mathf.Lerp (startValue, target, (Time.realtimeSinceStartup - startTime) / 0.7f);
                yield return null;
            }
            
            AudioListener.volume = target;
    }

    
}
