using UnityEngine;

/// <summary>
/// The pointer's position in the world, seen through the background camera and through the
/// close-up camera, refreshed every frame.
/// </summary>
public class InputEventTrigger : MonoBehaviour
{
    [SerializeField]
    private Camera bgcamera;

    [SerializeField]
    private Camera upcamera;

    /// <summary>
    /// The pointer on the background.
    /// </summary>
    public static Vector3 BgTapPoint { get; private set; }

    /// <summary>
    /// The pointer on the close-up.
    /// </summary>
    public static Vector3 UpTapPoint { get; private set; }

    private void Update()
    {
        InputUpdate();
    }

    /// <summary>
    /// Reads the pointer now, for a handler that runs before this frame's Update.
    /// </summary>
    public void InputUpdate()
    {
        Vector3 point = Input.mousePosition;
        if (bgcamera != null)
        {
            BgTapPoint = bgcamera.ScreenToWorldPoint(point);
        }
        if (upcamera != null)
        {
            UpTapPoint = upcamera.ScreenToWorldPoint(point);
        }
    }
}
