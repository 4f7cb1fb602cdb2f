/*
 * Upper camera variant of BaseCamera with a camera type tag and an optional Gauss blur, whose
 * enabled state IsGaussBlur reads as false when none is assigned.
 */
using UnityEngine;
using EscapeSystem;
using UnityStandardAssets.ImageEffects;

public class UpCamera : BaseCamera
{
    [HideInInspector]
    public CameraType cameratype;

    [SerializeField]
    private Gauss gauss;

    public bool IsGaussBlur
    {
        get
        {
            return (this.gauss != null) && this.gauss.enabled;
        }
		set
    	{
    	}
    }

    public void Init()
    {
        // Init leaves the camera inactive.
        if (this.IsActive)
        {
            this.IsActive = false;
        }
    }

    public enum CameraType
    {
        Camera2D,
        Camera3D,
    }
}
