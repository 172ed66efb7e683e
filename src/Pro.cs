/*
 * Keeps the static hit tallies and combo that ACC reads; Great and Pure each raise a tally and the
 * combo, clone the scene object "GT" or "PF" at (0, 3, 0) and play the shared hit sound at volume
 * 0.9 or 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class pro : MonoBehaviour
{
    public static int Perfect = 0;
    public static int Good = 0;
    public static int Miss = 0;
    public static int Combo = 0;
    public static AudioClip soundEffect;
    public static bool AutoPlay;

    public static void Great()
    {
        Good++;
        Combo++;
        Instantiate(GameObject.Find("GT"), new Vector3(0, 3, 0), Quaternion.identity);
        if (soundEffect!= null)
        {
            PlaySoundWithNewSource(soundEffect, 0.9f);
        }
    }

    public static void Pure()
    {
        Perfect++;
        Combo++;
        Instantiate(GameObject.Find("PF"), new Vector3(0, 3, 0), Quaternion.identity);
        if (soundEffect!= null)
        {
            PlaySoundWithNewSource(soundEffect, 0.8f);
        }
    }

    /// <summary>
    /// Each call gets its own temporary AudioSource, destroyed after the clip's length, so rapid
    /// hits overlap instead of cutting each other off.
    /// </summary>
    private static void PlaySoundWithNewSource(AudioClip clip, float volume)
    {
        GameObject tempAudioObject = new GameObject("TempAudio");
        AudioSource tempAudioSource = tempAudioObject.AddComponent<AudioSource>();
        tempAudioSource.clip = clip;
        tempAudioSource.volume = volume;
        tempAudioSource.Play();
        Destroy(tempAudioObject, clip.length);
    }

    void Start()
    {
        // soundEffect is static and set here, so until some pro component has started, Great and
        // Pure play no sound.
        soundEffect = GameObject.Find("Sound").GetComponent<AudioSource>().clip;
    }
}
