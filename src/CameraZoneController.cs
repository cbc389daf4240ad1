/*
 * An empty MonoBehaviour with no fields or behaviour.
 */
using Unity.Cinemachine;
using UnityEngine;

public class CameraZoneController : MonoBehaviour { }
