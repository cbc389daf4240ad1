/*
 * When the player enters the trigger, this swaps to windowClose, plays a sound and disables the
 * BoxCollider2D so it can't retrigger. Sixty seconds later it restores windowOpen and re-enables
 * the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowDude : MonoBehaviour
{
    [SerializeField] private Sprite windowClose;
    [SerializeField] private Sprite windowOpen;
    [SerializeField] private AudioSource audioS;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Needs a SpriteRenderer and a BoxCollider2D on this same object.
            GetComponent<SpriteRenderer>().sprite = windowClose;
            audioS.Play();
            GetComponent<BoxCollider2D>().enabled = false;
            StartCoroutine(OpenWindow());

        }
    }
    IEnumerator OpenWindow()
    {
        yield return new WaitForSeconds(60f);
        GetComponent<SpriteRenderer>().sprite = windowOpen;
        GetComponent<BoxCollider2D>().enabled = true;
    }
}
