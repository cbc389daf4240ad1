/*
 * Completes the pipe task on one interaction: it reports to StoryManager, reveals pipeElement,
 * plays a sound and deactivates itself so it can't repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipeTask : Interactable
{
    [SerializeField] private GameObject pipeElement;
    [SerializeField] private AudioSource audioS;

    public override void PerformAction()
    {
        Debug.Log("Завершили задание с трубой");
        StoryManager.Instance.PipeDone();
        pipeElement.SetActive(true);
        audioS.Play();
        gameObject.SetActive(false);
    }
}
