using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sad's thoughts on a trigger: they play once, when the player enters the enabled trigger, and then
/// the trigger is switched off.
/// </summary>
public class Monologue : MonoBehaviour
{
    [TextArea(2, 5)]
    [SerializeField] private string[] lines;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            StartCoroutine(PlayMonologue());
        }
    }

    private IEnumerator PlayMonologue()
    {
        // Мысли не перебивают идущий диалог
        yield return new WaitWhile(() => DialogueSystem.Instance.isDialogueActive);

        PlayerControl player = PlayerControl.Instance;
        Dialogue monologue = new Dialogue { id = name, lines = new List<DialogueLine>() };
        foreach (string line in lines)
        {
            monologue.lines.Add(new DialogueLine { name = "Сэд (мысли)", text = line, textColor = player.SadCol });
        }

        player.isMonologue = true;
        player.monolPanel.SetActive(true);
        player.monolAudio.Play();
        DialogueSystem.Instance.StartDialogue(monologue);
        while (DialogueSystem.Instance.isDialogueActive)
        {
            yield return null;
        }

        player.monolPanel.SetActive(false);
        player.playerAnimator.SetBool("isTalking", false);
        player.isMonologue = false;
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
