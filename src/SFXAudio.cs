/*
 * Mirrors MusicAudio for effects: on Awake it takes the local AudioSource if none is assigned and
 * routes it to the SFX group when set. It starts playback when idle and playMusicOnAwake is true.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SFXAudio : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioMixerGroup SFXMixerGroup;
    [SerializeField] private bool playMusicOnAwake = true;

    private void Awake()
    {
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();

        if (SFXMixerGroup != null)
        {
            audioSource.outputAudioMixerGroup = SFXMixerGroup;
        }

        // Воспроизводим звук сразу, если установлено соответствующее значение.
        if (!audioSource.isPlaying && playMusicOnAwake)
        {
            audioSource.Play();
        }
    }
}
