/*
 * Makes Melody interactable: each interaction asks MelodyDialogueHolder for the next dialogue,
 * plays her short voice clip and runs the dialogue through DialogueSystem, then resumes her
 * looping music. The second music request runs a longer recording coroutine that locks input
 * through DialogueSystem.isDialogueActive, fades the screen, grants the music through StoryManager
 * and then plays the closing dialogue. Routing is by exact dialogue id strings shared with the
 * holder.
 */
using System.Collections;
using UnityEngine;

public class MelodyNPC : Interactable
{
    [SerializeField] private MelodyDialogueHolder dialogueHolder;
    private bool isFocusingOnMelody;
    protected override void Start()
    {
        // Hidden before base.Start so the prop stays off until the first music request.
        dialogueHolder.monolDict.SetActive(false);
        base.Start();
    }

    public override void PerformAction()
    {
        // Blocks re-entry so an interaction mid-conversation neither consumes another dialogue
        // choice nor starts a second coroutine.
        if (DialogueSystem.Instance.isDialogueActive) return;

        Dialogue dialogue = dialogueHolder.GetAppropriateDialogue();

        if (dialogue != null)
        {
            dialogueHolder.Hmm();
            FadeSprite(0f);
            // The first request still runs the ordinary MelodyDialogue path; it only additionally
            // shows the monolDict prop.
            if (dialogue.id == "Просим музыку первый раз")
            {
                dialogueHolder.monolDict.SetActive(true);
            }

            // Must match the id in MelodyDialogueHolder exactly, or part 2 runs as an ordinary
            // talk with no recording.
            if (dialogue.id == "Просим музыку второй раз")
            {
                StartCoroutine(MusicDialogue(dialogue));
                return;
            }
            StartCoroutine(MelodyDialogue(dialogue));
        }
    }

    /// <summary>
    /// Ends with Playing, so after every ordinary talk Melody goes back to a looping clip that
    /// replaces the short Hmm sound.
    /// </summary>
    private IEnumerator MelodyDialogue(Dialogue _dialogue)
    {
        dialogueHolder.anim.SetBool("isTalking", true);
        if (DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(_dialogue, dialogueHolder.melodyPosition);
            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }
        dialogueHolder.anim.SetBool("isTalking", false);
        dialogueHolder.Playing();
    }

    /// <summary>
    /// Fixed waits total 8 seconds (0.5, 1, 2, 3, 1, 0.5) plus two fades of defaultFadeDuration;
    /// the trigger stays disabled throughout.
    /// </summary>
    private IEnumerator MusicDialogue(Dialogue _dialogue)
    {
        dialogueHolder.trigger.enabled = false;
        if (DialogueSystem.Instance != null)
        {
            dialogueHolder.anim.SetBool("isTalking", true);
            DialogueSystem.Instance.StartDialogue(_dialogue, dialogueHolder.melodyPosition);
            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }
        // Forced on so PerformAction rejects input during the fades; cleared just before part 3
        // starts its own dialogue.
        DialogueSystem.Instance.isDialogueActive = true;
        dialogueHolder.anim.SetBool("isTalking", false);
        yield return new WaitForSeconds(0.5f);
        // Dictaphone sprite appears before the fade and is hidden again while the screen is still
        // faded, so it is never seen disappearing.
        dialogueHolder.dictSprite.SetActive(true);
        isFocusingOnMelody = true;
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));

        yield return new WaitForSeconds(2f);

        dialogueHolder.someTimeText.SetActive(true);
        yield return new WaitForSeconds(3f);
        dialogueHolder.someTimeText.SetActive(false);
        yield return new WaitForSeconds(1f);
        // Called while the screen is still faded, before part 3 starts.
        StoryManager.Instance.GetMusic();
        dialogueHolder.dictSprite.SetActive(false);
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        yield return new WaitForSeconds(0.5f);
        dialogueHolder.anim.SetBool("isTalking", true);
        // Cleared only here so StartDialogue below can run part 3 and the polling loop can wait on
        // its real end.
        DialogueSystem.Instance.isDialogueActive = false;
        if (dialogueHolder.needMusciPart3 != null && DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(dialogueHolder.needMusciPart3, dialogueHolder.melodyPosition);
            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }
        dialogueHolder.trigger.enabled = true;
        dialogueHolder.anim.SetBool("isTalking", false);
        dialogueHolder.Playing();
    }
}
