/*
 * Moves the player to teleportPoint and switches to targetLocationName behind ScreenFader's shared
 * fade-out-and-in, doing the move inside the fade callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportZone : Interactable
{
    [SerializeField] private string targetLocationName; 
    [SerializeField] private Transform teleportPoint; // Точка телепортации
    [SerializeField] private bool isGoStreet;

    public override void PerformAction()
    {
        if (currentPlayer != null && teleportPoint != null)
        {
            ScreenFader.FadeOutAndIn(TeleportPlayer,ScreenFader.Instance.defaultFadeDuration);           
        }
    }
    private void TeleportPlayer()
    {
        // Checked again because this runs as the fade callback after the fade out, not at
        // interaction time.
        if (currentPlayer != null && teleportPoint != null)
        {
            currentPlayer.transform.position = teleportPoint.position;

            LocationManager.Instance.TeleportToLocation(targetLocationName);
        }
        else
            Debug.LogWarning("currentPlayer = null, телепортация невозможна");
    }
}
