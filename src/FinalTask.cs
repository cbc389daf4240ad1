/*
 * On interaction, sets the shared win flag and starts the cutscene's final video coroutine.
 */
using UnityEngine;

public class FinalTask : Interactable
{
    [SerializeField] private Cutscene cutscene;

    public override void PerformAction()
    {
        StaticClass.isWeWin = true;

        StartCoroutine(cutscene.FinalVideo());
    }
}
