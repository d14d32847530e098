/*
 * Plays clips one-shot through the AudioSource on its own object, which Awake looks up, so that
 * source must be attached by then.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void StopLoopSound()
    {
        audioSource.Stop();
    }
}
