/*
 * Owns the full-screen fade overlay and the paper and tower images, which other scripts reach
 * through the static Instance. Awake forces the overlay fully opaque, then HopesWillFadeIn fades
 * an intro caption in and out and clears the overlay. The static FadeOut, FadeIn and FadeOutAndIn
 * methods start coroutines on the instance and do nothing when Instance is null. FadeTo is an
 * instance coroutine that callers yield on to order their own steps around a fade.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public static ScreenFader Instance;

    [SerializeField] public Image fadeImage;
    [SerializeField] public float defaultFadeDuration;
    [SerializeField] public Image paperImage;
    [SerializeField] public Image towerImage;
    [SerializeField] TextMeshProUGUI textOneDay;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Falls back to an Image on the same object when none is assigned in the inspector.
        if (fadeImage == null)
        {
            fadeImage = GetComponent<Image>();
        }

        if (fadeImage != null)
        {
            Color color = fadeImage.color;
            // The scene starts hidden behind an opaque overlay until the intro sequence fades it
            // in.
            color.a = 1f;
            fadeImage.color = color;
        }

        StartCoroutine(HopesWillFadeIn());
    }

    /// <summary>
    /// The text fades are started without being awaited, so the fixed waits set the timing: the
    /// fade-in starts at 1 s, the fade-out at 3 s, and at 4 s the caption hides and the overlay
    /// starts clearing.
    /// </summary>
    IEnumerator HopesWillFadeIn()
    {
        textOneDay.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        StartCoroutine(FadeText(textOneDay, 1f));
        yield return new WaitForSeconds(2f);
        StartCoroutine(FadeText(textOneDay, 0f));
        yield return new WaitForSeconds(1f);
        textOneDay.gameObject.SetActive(false);
        FadeIn();
    }

    public IEnumerator FadeText(TextMeshProUGUI text, float targetAlpha)
    {
        if (text == null) yield break;

        Color color = text.color;
        float startAlpha = color.a;
        float elapsed = 0f;

        // Lerps from the current alpha over defaultFadeDuration, and the closing assignment snaps
        // to the exact target because elapsed overshoots. If defaultFadeDuration is zero or less,
        // the loop is skipped and alpha jumps at once.
        while (elapsed < defaultFadeDuration)
        {
            elapsed += Time.deltaTime;

            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsed / defaultFadeDuration);
            text.color = color;

            yield return null;
        }

        color.a = targetAlpha;
        text.color = color;
    }
    public static void FadeOut(float duration = -1f)
    {
        if (Instance != null)
        {
            // A duration of zero or less, including the -1 default, selects defaultFadeDuration.
            // For example, FadeOut(2f) fades to black over 2 s, while FadeOut() uses the inspector
            // value.
            Instance.StartCoroutine(Instance.FadeRoutine(1f, duration > 0 ? duration : Instance.defaultFadeDuration));
        }
    }

    public static void FadeIn(float duration = -1f)
    {
        if (Instance != null)
        {
            Instance.StartCoroutine(Instance.FadeRoutine(0f, duration > 0f ? duration : Instance.defaultFadeDuration));
        }
    }

    public static void FadeOutAndIn(System.Action action, float duration = -1f)
    {
        if (Instance != null)
        {
            Instance.StartCoroutine(Instance.FadeOutInRoutine(action, duration > 0f ? duration : Instance.defaultFadeDuration));
        }
    }

    IEnumerator FadeRoutine(float targetAlpha, float duration)
    {
        if (fadeImage == null) yield break;

        Color color = fadeImage.color;
        float startAlpha = color.a;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration);
            fadeImage.color = color;

            yield return null;
        }

        color.a = targetAlpha;
        fadeImage.color = color;
    }

    IEnumerator FadeOutInRoutine(System.Action action, float duration)
    {
        if (fadeImage == null) yield break;

        // Unlike FadeRoutine, this ramps alpha linearly from 0 to 1 whatever the starting alpha
        // was, then back from 1 to 0 after the hold.
        Color color = fadeImage.color;
        float elapsed = 0f;

        // Fade-out
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            color.a = elapsed / duration;
            fadeImage.color = color;

            yield return null;
        }

        color.a = 1f;
        fadeImage.color = color;

        // The action runs while the overlay is fully opaque. A null action is skipped, which
        // leaves only the fade-out, the 0.8 s hold and the fade-in.
        action?.Invoke();

        yield return new WaitForSeconds(0.8f);

        // Fade-in
        elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            color.a = 1 - elapsed / duration;
            fadeImage.color = color;

            yield return null;
        }

        color.a = 0f;
        fadeImage.color = color;
    }

    // Метод для изменения альфы
    public IEnumerator FadeTo(float targetAlpha, float duration)
    {
        // Reads and writes through the static Instance rather than this object, so a call on any
        // ScreenFader changes the singleton's overlay.
        if (Instance.fadeImage == null) yield break;

        Color color = Instance.fadeImage.color;
        float startAlpha = color.a;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration);
            Instance.fadeImage.color = color;

            yield return null;
        }

        color.a = targetAlpha;
        Instance.fadeImage.color = color;
    }
}
