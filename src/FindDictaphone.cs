/*
 * Plays a 4.5-second dictaphone pickup sequence when interacted with. Afterwards it reports the
 * pickup to StoryManager and enables monolDictShkaf, which Awake keeps disabled until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindDictaphone : Interactable
{
    [SerializeField] private AudioSource audioS;
    [SerializeField] private Animator animator;

    [SerializeField] private BoxCollider2D monolDictShkaf;

    private void Awake()
    {
        monolDictShkaf.enabled = false;
    }
    public override void PerformAction()
    {
        StartCoroutine(FingDictaphone());
    }

    IEnumerator FingDictaphone()
    {
        // While the flag is set, handlers such as TeleportToTowerZone.PerformAction return early,
        // so the animation can't be interrupted.
        DialogueSystem.Instance.isDialogueActive = true;
        audioS.Play();
        animator.SetBool("isFindDict", true);
        // Turning off this object's own collider stops a second interaction from restarting the
        // sequence.
        GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(4.5f);
        animator.SetBool("isFindDict", false);
        DialogueSystem.Instance.isDialogueActive = false;
        StoryManager.Instance.GetDictaphone();
        monolDictShkaf.enabled = true;      
    }
}
