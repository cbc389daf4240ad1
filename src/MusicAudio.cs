/*
 * On Awake it falls back to the AudioSource on the same object when none is assigned. It routes
 * the source to the music mixer group if one is set and starts playback when the flag allows and
 * it isn't already playing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicAudio : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private bool playMusicOnAwake = true;
    [SerializeField] private AudioMixerGroup musicMixerGroup;

    private void Awake()
    {
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();

        // A null group leaves the source's existing output routing unchanged.
        if (musicMixerGroup != null)
        {
            audioSource.outputAudioMixerGroup = musicMixerGroup;
        }

        // Воспроизводим музыку сразу, если установлено соответствующее значение.
        if (!audioSource.isPlaying && playMusicOnAwake)
        {
            audioSource.Play();
        }
    }
}
