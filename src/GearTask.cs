/*
 * Completes the gear task on one interaction: it reports to StoryManager, plays a sound, reveals
 * gearElement and deactivates itself so it can't repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearTask : Interactable
{
    [SerializeField] private GameObject gearElement;
    [SerializeField] private AudioSource audioS;

    public override void PerformAction()
    {
        Debug.Log("Завершили задание с шестерёнкой");
        StoryManager.Instance.GearDone();
        audioS.Play();
        gearElement.SetActive(true);
        gameObject.SetActive(false);
    }
}
