/*
 * Makes Lucy interactable: each interaction asks LucyDialogueHolder for the next dialogue, plays
 * her voice clip and runs it through DialogueSystem while toggling her talking animation. The
 * pipe-request dialogue instead runs a longer coroutine that chains part 1, a screen fade with a
 * search sound, part 2 and the StoryManager pipe grant. Input is blocked while
 * DialogueSystem.isDialogueActive is true, which the pipe coroutine holds true across its fades.
 */
using System.Collections;
using UnityEngine;

public class LucyNPC : Interactable
{
    [SerializeField] private LucyDialogueHolder dialogueHolder;

    protected override void Start()
    {
        base.Start();
    }

    public override void PerformAction()
    {
        // Guard against re-entry: without it, a second interaction mid-conversation would consume
        // another dialogue choice and start overlapping coroutines.
        if (DialogueSystem.Instance.isDialogueActive) return;

        Dialogue dialogue = dialogueHolder.GetAppropriateDialogue();

        if (dialogue != null)
        {
            FadeSprite(0f);
            dialogueHolder.Mmm();
            // Routing depends on this exact id string matching the one set in LucyDialogueHolder;
            // changing either side silently sends part 1 down the ordinary path with no pipe.
            if (dialogue.id == "Нужна труба часть 1")
            {
                StartCoroutine(PipeDialogueCoroutine(dialogue));
                return;
            }
            StartCoroutine(LucyDialogue(dialogue));
        }
    }

    /// <summary>
    /// Polls once per frame until DialogueSystem reports the dialogue finished, then stops the
    /// talking animation; if there is no DialogueSystem instance the flag is set and cleared in the
    /// same frame.
    /// </summary>
    private IEnumerator LucyDialogue(Dialogue _dialogue)
    {
        dialogueHolder.anim.SetBool("isTalking", true);
        if (DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(_dialogue, dialogueHolder.lucyPosition);

            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }
        dialogueHolder.anim.SetBool("isTalking", false);
    }

    /// <summary>
    /// Fixed waits total 4 seconds (0.5 before fading out, 3.5 of search sound) plus two fades of
    /// defaultFadeDuration.
    /// </summary>
    private IEnumerator PipeDialogueCoroutine(Dialogue needPipePart1)
    {
        // Disabled for the whole sequence and only re-enabled on the last line, so Lucy cannot be
        // triggered again until the pipe is granted.
        dialogueHolder.trigger.enabled = false;
        dialogueHolder.anim.SetBool("isTalking", true);
        if (DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(needPipePart1, dialogueHolder.lucyPosition);

            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }

        // Forced on after the first talk so PerformAction keeps rejecting input through the fades;
        // cleared just before part 2 starts.
        DialogueSystem.Instance.isDialogueActive = true;

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));

        dialogueHolder.Surching();
        yield return new WaitForSeconds(3.5f);
        // Set while the screen is faded out, so the switch into the hand-over pose is hidden.
        dialogueHolder.anim.SetBool("isGivingPipe", true);

        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        DialogueSystem.Instance.isDialogueActive = false;
        if (dialogueHolder.needPipePart2 != null && DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(dialogueHolder.needPipePart2, dialogueHolder.lucyPosition);

            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }

        // Runs only after part 2 has finished, so the pipe is granted at the end of the whole
        // exchange.
        StoryManager.Instance.GetPipe();

        dialogueHolder.anim.SetBool("isTalking", false);
        dialogueHolder.anim.SetBool("isGivingPipe", false);
        dialogueHolder.trigger.enabled = true;
    }
}
