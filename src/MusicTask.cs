/*
 * Completes the music task in one interaction: it reports to StoryManager, swaps theThing to
 * spriteNew, plays a sound and disables the tr collider.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicTask : Interactable
{
    [SerializeField] private SpriteRenderer theThing;
    [SerializeField] private Sprite spriteNew;
    [SerializeField] private AudioSource audioS;

    [SerializeField] private BoxCollider2D tr;

    public override void PerformAction()
    {
        StoryManager.Instance.MusicDone();
        theThing.sprite = spriteNew;
        audioS.Play();
        tr.enabled = false;
    }

}
