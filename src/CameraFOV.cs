/*
 * Scales a Camera's field of view with screen height, using 115 degrees for a 960-pixel-high
 * screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFOV : MonoBehaviour {
    [SerializeField]
    [HideInInspector]
    private Camera viewcamera;

    private float def_fov = 115f;

    void OnEnable()
    {
        if (this.viewcamera == null)
        {
            this.viewcamera = this.gameObject.GetComponent<Camera>();
        }
    }

	// Use this for initialization
	void Start () {
		this.UpdateFOV();
	}

    private void UpdateFOV()
    {
        if (this.viewcamera == null)
        {
            return;
        }
        // Equal to 115 * Screen.height / 960, so 480 pixels gives 57.5; it is computed once in
        // Start, not on resize.
        this.viewcamera.fieldOfView = def_fov / (960f / Screen.height);
    }
}
