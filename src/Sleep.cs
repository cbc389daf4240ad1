/*
 * On interaction with the bed, blacks out the screen, shows a sleep caption, fades back and marks
 * the story as moved to the next day. While the sequence runs, DialogueSystem's isDialogueActive
 * flag is held true, which PlayerControl checks to freeze movement.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Sleep : Interactable
{
    [SerializeField] private GameObject sleepText;
    [SerializeField] private GameObject sleepTr;
    [SerializeField] private BoxCollider2D monolAfterBed;

    void Awake()
    {
        monolAfterBed.enabled = false;
        sleepText.SetActive(false);
    }

    public override void PerformAction()
    {
        StartCoroutine(SleepBed());
    }

    IEnumerator SleepBed()
    {

        DialogueSystem.Instance.isDialogueActive = true;

        // Чёрный экран
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));

        // Timeline after the fade to black: 2 s of black, 3 s with the caption, 1 s of black
        // again, then the fade back.
        yield return new WaitForSeconds(2f);

        sleepText.SetActive(true);
        yield return new WaitForSeconds(3f); // появилась надпись


        sleepText.SetActive(false);
        yield return new WaitForSeconds(1f);

        // Возвращаемся в реальность
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        // Enables the post-sleep monologue collider, which Awake disabled, and then deactivates
        // sleepTr.
        StoryManager.Instance.theNextDay = true;
        monolAfterBed.enabled = true;

        DialogueSystem.Instance.isDialogueActive = false;
        sleepTr.SetActive(false);
    }
}
