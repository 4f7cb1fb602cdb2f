// Stand-in for 2D Toolkit's tk2dCamera and its camera settings: plain holders of the values the game reads and sets.
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraSettings
{
    public float orthographicPixelsPerMeter = 100f;
    public float fieldOfView = 60f;
}

public class tk2dCamera : MonoBehaviour
{
    [SerializeField]
    tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

    public tk2dCameraSettings CameraSettings { get { return cameraSettings; } }
    public float ZoomFactor { get; set; } = 1f;

    /// <summary>The camera that draws the screen: the Camera on the same object.</summary>
    public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}
