using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds a UI Slider on the same object to one exposed mixer parameter and stores its value under
/// that same name.
/// </summary>
public class VolumeSlider : MonoBehaviour
{
    /// <summary>
    /// This must match both the exposed parameter name and the key that AudioManager uses.
    /// </summary>
    [SerializeField] private string volumeParameterName; // Название параметра в AudioMixer (например "MasterParameter")

    private Slider slider;

    private void Start()
    {
        // Находим Slider, прикрепленный к этому объекту
        slider = GetComponent<Slider>();

        // Загружаем сохраненное состояние ползунка
        float savedValue = PlayerPrefs.GetFloat(volumeParameterName, 0.75f); // По умолчанию 0.75
        slider.value = savedValue;

        // Применяем громкость к AudioMixer
        ChangeVolume(savedValue);

        // Подписываем метод обработки события изменения значения ползунка
        slider.onValueChanged.AddListener(ChangeVolume);
    }

    public void ChangeVolume(float value)
    {
        float db_value;
        // Логарифмическая регулировка громкости
        if (value <= 0.001f)
        {
            db_value = -80f;
        }
        else
        {
            // For example, 0.75 gives about -2.5 dB.
            db_value = Mathf.Log10(value) * 20f;
        }

        // Изменяем параметр AudioMixer
        AudioManager.Instance.audioMixer.SetFloat(volumeParameterName, db_value);

        // Сохраняем текущее значение ползунка
        PlayerPrefs.SetFloat(volumeParameterName, value);
    }

    private void OnDestroy()
    {
        // Чистим ссылки на слушатели, чтобы избежать утечек памяти
        slider?.onValueChanged.RemoveListener(ChangeVolume);
    }
}
