/*
 * Moves the player to the tower location behind a screen fade. A longer scripted sequence runs on
 * the first entry and whenever StoryManager reports isHaveEverything. Awake builds both thought
 * dialogues in code, coloured with the player's SadCol. PerformAction picks the path, and
 * FadeOutInRoutine drives the long one: it shows the tower image, runs a thought dialogue, plays
 * the door sound, and then calls TeleportPlayer while the screen is dark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeleportToTowerZone : Interactable
{
    [SerializeField] private Transform teleportPoint; // Точка телепортации
    /// <summary>
    /// Cleared once the first long sequence starts, so later entries take the plain fade until
    /// isHaveEverything becomes true.
    /// </summary>
    private bool isFirstEnter = true; // Первый вход — текст-мысль
    private Color SadCol;
    [Header("Настройки диалога-мысли")]
    [SerializeField] private Dialogue thoughtDialogueBefore; // Диалог-мысль при первом входе
    [SerializeField] private Dialogue thoughtDialogueAfter; // Диалог-мысль при втором входе

    [SerializeField] private AudioSource audioS_DoorOpen;

    private void Awake()
    {
        CreateDialogue();
    }
    /// <summary>
    /// Replaces any dialogues assigned in the Inspector and reads PlayerControl.Instance, so that
    /// singleton must already exist when this Awake runs.
    /// </summary>
    private void CreateDialogue()
    {
        SadCol = PlayerControl.Instance.SadCol;

        thoughtDialogueBefore =
            new Dialogue
            {
                id = "Мысленный диалог с башней",
                lines = new List<DialogueLine>
                {
            new DialogueLine { name = "Сэд (мысли)", text = "Вблизи она выглядит ещё более зловещей. Такая огромная", textColor = SadCol },
            new DialogueLine { name = "Сэд (мысли)", text = "Он что, правда построил её сам? Много же времени это заняло.", textColor = SadCol }
                }
            };

        thoughtDialogueAfter =
            new Dialogue
            {
                id = "Мысленный диалог с башней",
                lines = new List<DialogueLine>
                {
            new DialogueLine { name = "Сэд (мысли)", text = "''Чтобы увидеть красоту, нужно просто посмотреть...''", textColor = SadCol },
            new DialogueLine { name = "Сэд (мысли)", text = "Хорошо, дедушка Хоуп, посмотрим, что ты создал для этого городка", textColor = SadCol },
            new DialogueLine { name = "Сэд (мысли)", text = "И почему подарил это мне, ха-ха.", textColor = SadCol }
                }
            };
    }


    public override void PerformAction()
    {
        // Ignored while a dialogue is running, including this class's own thought dialogue.
        if (DialogueSystem.Instance.isDialogueActive) return;

        if (currentPlayer != null && teleportPoint != null)
        {
            // Example: a first entry before collecting everything gives the long sequence with
            // thoughtDialogueBefore. A second entry gives only a plain fade. Once isHaveEverything
            // is true, every entry replays the long sequence with thoughtDialogueAfter.
            if (isFirstEnter || StoryManager.Instance.isHaveEverything)
            {
                FadeOutAndIn(TeleportPlayer);
                isFirstEnter = false;
            }
            else
            {
                ScreenFader.FadeOutAndIn(TeleportPlayer, ScreenFader.Instance.defaultFadeDuration);
            }
        }
    }

    /// <summary>
    /// Runs as the fade callback, so the position jump and the location switch both happen while
    /// the screen is covered.
    /// </summary>
    private void TeleportPlayer()
    {
        currentPlayer.transform.position = teleportPoint.position;
        Debug.Log("ТЕЛЕПОРТАЦИЯ!");
        LocationManager.Instance.TeleportToLocation("Tower");
    }
    public void FadeOutAndIn(System.Action action)
    {
        StartCoroutine(FadeOutInRoutine(action, ScreenFader.Instance.defaultFadeDuration));
    }

    /// <summary>
    /// Order: fade out, tower image, fade in, thought, fade out, door sound, action, image off, fade
    /// in.
    /// </summary>
    private IEnumerator FadeOutInRoutine(System.Action action, float duration)
    {
        // Defaults to the first-visit thoughts and is swapped below for the visit made after
        // collecting everything.
        var dialogue = thoughtDialogueBefore;

        // Without a fade image, the whole sequence is abandoned, including the teleport action.
        if (ScreenFader.Instance.fadeImage == null)
        {
            yield break;
        }

        // Плавно затемняем экран
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, duration));

        if (ScreenFader.Instance.towerImage != null)
        {
            ScreenFader.Instance.towerImage.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            // Waits out any dialogue that is already running before fading back in.
            while (DialogueSystem.Instance.isDialogueActive)
                yield return null;
        }

        // Возвращаем экран
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, duration));
        if (StoryManager.Instance.isHaveEverything)
        {
            dialogue = thoughtDialogueAfter;
        }
        // Диалог-мысль
        if (dialogue != null && DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(dialogue, null);
            while (DialogueSystem.Instance.isDialogueActive)
                yield return null;
        }

        yield return new WaitForSeconds(1f);
        // With fade duration d and a tower image present, the routine takes 4d plus 4.9 s of fixed
        // waits plus the dialogue time. For example, with d = 1 s that is 8.9 s plus the dialogue.
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, duration));

        // The door sound plays on a black screen, and the 3-second wait lets it run before the
        // player is moved.
        audioS_DoorOpen.Play();
        yield return new WaitForSeconds(3f);

        // Выполняем переданное действие (например, телепорт)
        action?.Invoke();

        // The player has already been moved at this point, so hiding the tower image and fading
        // back in reveals the new location.
        yield return new WaitForSeconds(0.5f);

        if (ScreenFader.Instance.towerImage != null)
        {
            ScreenFader.Instance.towerImage.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        // Плавно возвращаем экран
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, duration));
    }
}
