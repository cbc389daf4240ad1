/*
 * Runs the game's ending. The FinalVideo coroutine fades to black, moves the player and starts the
 * video, which stops the background music and shows the video image. It then fades in and waits
 * until the video stops playing. After that it fades again to show the credits with final music
 * and fades in four texts and the exit button on a timed schedule. Start hides the video image and
 * subscribes OnVideoFinished, which unsubscribes itself and logs the end.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public class Cutscene: MonoBehaviour
{
    [SerializeField] public VideoPlayer videoPlayer;
    [SerializeField] private GameObject rawImage;
    [SerializeField] private AudioSource audioS_final_music;
    [SerializeField] private AudioSource bg_music;
    [SerializeField] private GameObject titri;
    [SerializeField] private TextMeshProUGUI text1, text2, text3, text4, buttonExitToMenu;

    private void Start()
    {
        // The image stays hidden until StartFinalVideoCorout shows it.
        rawImage.SetActive(false);
        if (videoPlayer == null)
            videoPlayer = GetComponent<VideoPlayer>();

        // Подпишемся на события видеоплеера
        videoPlayer.loopPointReached += OnVideoFinished;
    }

    // Публичный метод для запуска финального видео
    public void StartFinalVideo()
    {
        StartCoroutine(StartFinalVideoCorout());
    }

    private IEnumerator StartFinalVideoCorout()
    {
        bg_music.Stop();
        rawImage.SetActive(true);
        videoPlayer.Play(); // Запускаем видео
        yield return new WaitForSeconds(2);
    }

    // Событие окончания видео
    private void OnVideoFinished(VideoPlayer vp)
    {
        // Only Start subscribes, so after one finish this handler does not run again for later
        // plays.
        videoPlayer.loopPointReached -= OnVideoFinished; // Отписка
        OnCutsceneEnd(); // Завершение катсцены
    }

    // Обработчик окончания кат-сцены
    private void OnCutsceneEnd()
    {
        Debug.Log("Закончилась катсцена");
    }

    public IEnumerator FinalVideo()
    {
        // Sets the flag that BoltIvanovichNPC checks, so NPC interactions return early while the
        // ending runs.
        DialogueSystem.Instance.isDialogueActive = true;
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));
        // The move happens while the screen is fully black, so the jump is not seen.
        PlayerControl.Instance.transform.position = new Vector3(50f, -3f, 0f);
        StartFinalVideo();
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));
        // Polls once per frame until the VideoPlayer reports it is no longer playing.
        while (videoPlayer.isPlaying)
            yield return null;
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));
        titri.SetActive(true);
        audioS_final_music.Play();
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        // Плавное появление текста 1
        StartCoroutine(FadeIn(text1));
        // Counted from when the credits finish fading in: text1 at 0 s, text2 at 4 s, text3 at 8
        // s, text4 at 11 s and the button at 16 s.
        yield return new WaitForSeconds(4f);

        // Плавное появление текста 2
        StartCoroutine(FadeIn(text2));
        yield return new WaitForSeconds(4f);

        // Плавное появление текста 3
        StartCoroutine(FadeIn(text3));
        yield return new WaitForSeconds(3f);

        // Плавное появление текста 4
        StartCoroutine(FadeIn(text4));
        yield return new WaitForSeconds(5f);

        // Плавное появление кнопки выхода в меню
        StartCoroutine(FadeIn(buttonExitToMenu));
    }

    // Функция для плавного появления текста
    private IEnumerator FadeIn(TextMeshProUGUI text)
    {
        // Alpha is elapsed time over 0.5 s; for example 0.25 s gives 0.5. It is clamped so the
        // last frame lands at exactly 1, and the text's RGB is kept.
        float elapsedTime = 0f;

        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Clamp01(elapsedTime / 0.5f);
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            yield return null;
        }
    }
}
