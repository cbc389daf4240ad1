using Unity.Cinemachine;
using UnityEngine;

/// <summary>
/// Singleton that switches the camera to a location: each location has its own camera object,
/// named after the location.
/// </summary>
public class LocationManager : MonoBehaviour
{
    public static LocationManager Instance { get; private set; }

    [SerializeField] private CinemachineCamera[] locationCameras;

    public string currentLocation;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void TeleportToLocation(string locationName)
    {
        foreach (CinemachineCamera locationCamera in locationCameras)
        {
            locationCamera.gameObject.SetActive(locationCamera.name == locationName);
        }
        currentLocation = locationName;
    }
}
