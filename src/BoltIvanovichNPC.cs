/*
 * Interactable NPC that turns an interaction into a conversation with Bolt. PerformAction gets a
 * dialogue from the holder and plays the reaction sound. It then hands off to one of two
 * coroutines that hand the lines to DialogueSystem and poll its isDialogueActive flag each frame
 * until it clears. The gear coroutine also runs a blackout handover between two dialogues and
 * calls StoryManager.GetGear. Both coroutines end by stopping the talking animation and restarting
 * the singing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BoltIvanovichNPC: Interactable {

    [SerializeField] private BoltDialogueHolder dialogueHolder;


    protected override void Start() {
        base.Start();
    }

    public override void PerformAction() {
        // The gear coroutine holds this flag true during its blackout, so this check also blocks a
        // new talk mid-sequence.
        if (DialogueSystem.Instance.isDialogueActive) {
            return; // Не перезапускать диалог, если он уже идет
        }

        Dialogue dialogue = dialogueHolder.GetAppropriateDialogue();

        if (dialogue != null) {
            dialogueHolder.Huh();
            dialogueHolder.anim.SetBool("isTalking", true);
            FadeSprite(0);
            // Matched by literal id against the string set in BoltDialogueHolder.
            if (dialogue.id == "Нужна шестерёнка часть 1") {
                StartCoroutine(GearDialogueCoroutine(dialogue));
                return;
            } else
                StartCoroutine(BoltDialogue(dialogue));
        }
    }

    private IEnumerator BoltDialogue (Dialogue _dialogue) {

        if (DialogueSystem.Instance != null) {
            DialogueSystem.Instance.StartDialogue(_dialogue, dialogueHolder.boltPosition);
            while (DialogueSystem.Instance.isDialogueActive) {
                yield return null; // Дождаться конца диалога
            }
        }
        dialogueHolder.anim.SetBool("isTalking", false);
        dialogueHolder.Singing();
    }

    private IEnumerator GearDialogueCoroutine(Dialogue needGearPart1) {
        // Disabled for the whole handover and re-enabled only at the very end.
        dialogueHolder.trigger.enabled = false;
        if (DialogueSystem.Instance != null) {
            DialogueSystem.Instance.StartDialogue(needGearPart1, dialogueHolder.boltPosition);
            while (DialogueSystem.Instance.isDialogueActive) {
                yield return null; // Дождаться конца диалога
            }
        }

        // The flag is set again after the first dialogue ends, to hold input through the blackout;
        // it is cleared just before needGearPart2 starts.
        DialogueSystem.Instance.isDialogueActive = true;
        // Timeline after the first dialogue: 0.5 s pause, fade to black, searching sound, 5 s
        // wait, then fade back in; WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));
        dialogueHolder.Surching();
        yield return new WaitForSeconds(5f);
        dialogueHolder.anim.SetBool("isGivingGear", true);
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        // Cleared just before StartDialogue, which sets it true again for part two.
        DialogueSystem.Instance.isDialogueActive = false;
        if (dialogueHolder.needGearPart2 != null) {
            if (DialogueSystem.Instance != null) {
                DialogueSystem.Instance.StartDialogue(dialogueHolder.needGearPart2, dialogueHolder.boltPosition);
                while (DialogueSystem.Instance.isDialogueActive) {
                    yield return null; // Дождаться конца диалога
                }
            }
        }
        // Runs after part two finishes, or straight away if needGearPart2 is null.
        StoryManager.Instance.GetGear();

        dialogueHolder.anim.SetBool("isTalking", false);
        dialogueHolder.Singing();
        dialogueHolder.anim.SetBool("isGivingGear", false);
        dialogueHolder.trigger.enabled = true;

    }
}
