/*
 * Keeps one AudioManager per scene: a later copy destroys its own GameObject in Awake. On Start it
 * reads three saved volumes, defaulting to 1 (0 dB) when nothing is stored. It pushes them to the
 * AudioMixer through the same setters the game calls at runtime. Each setter converts the linear
 * value to decibels for the mixer and writes the raw value back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager: MonoBehaviour {
    public static AudioManager Instance { get; private set; }

    [SerializeField]
    public AudioMixer audioMixer;

    /// <summary>
    /// Each key is both the exposed mixer parameter name and the PlayerPrefs key, so a VolumeSlider
    /// configured with the same name reads and writes the same stored value.
    /// </summary>
    private const string MUSIC_VOLUME_KEY = "MusicParameter";
    private const string SFX_VOLUME_KEY = "SFXParameter";
    private const string MASTER_VOLUME_KEY = "MasterParameter";

    private void Awake() {

        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
    }

    private void Start() {
        LoadVolumes();
    }

    /// <summary>
    /// The values are passed straight back through the setters, so loading also re-saves them; with
    /// no saved data all three become 1 and the mixer gets 0 dB.
    /// </summary>
    void LoadVolumes () {
        float musicVol = PlayerPrefs.GetFloat (MUSIC_VOLUME_KEY, 1f);
        float sfxVol = PlayerPrefs.GetFloat (SFX_VOLUME_KEY, 1f);
        float masterVol = PlayerPrefs.GetFloat (MASTER_VOLUME_KEY, 1f);

      // Устанавливаем громкость и синхронизируем Mixer + PlayerPrefs
        SetMusicVolume (musicVol);
        SetSFXVolume (sfxVol);
        SetMasterVolume (masterVol);
    }

    public void SetMusicVolume (float volume) {
        // Turns a linear 0..1 slider value into decibels, e.g. 0.5 gives about -6 dB and 1 gives 0
        // dB; 0 gives -80 dB, as in VolumeSlider, since Log10(0) is minus infinity.
        audioMixer.SetFloat (MUSIC_VOLUME_KEY, Mathf.Log10 (Mathf.Max (volume, 0.0001f)) * 20);
        PlayerPrefs.SetFloat (MUSIC_VOLUME_KEY, volume);
    }

    public void SetSFXVolume (float volume) {
        audioMixer.SetFloat (SFX_VOLUME_KEY, Mathf.Log10 (Mathf.Max (volume, 0.0001f)) * 20);
        PlayerPrefs.SetFloat (SFX_VOLUME_KEY, volume);
    }

    public void SetMasterVolume (float volume) {
        audioMixer.SetFloat (MASTER_VOLUME_KEY, Mathf.Log10 (Mathf.Max (volume, 0.0001f)) * 20);
        PlayerPrefs.SetFloat (MASTER_VOLUME_KEY, volume);
    }
}
