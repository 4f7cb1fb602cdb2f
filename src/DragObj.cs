using UnityEngine;

/// <summary>
/// オブジェクトをドラッグする
/// </summary>
public class DragObj : MonoBehaviour {

    [SerializeField]
    private Transform cache;
    [SerializeField]
    private Camera viewcamera;

    Vector3 screenpoint;
    Vector3 offset;


    private void OnMouseDown() {
        // Keeps the depth of the dragged object so the mouse is projected onto its plane.
        screenpoint = viewcamera.WorldToScreenPoint(cache.position);

        var curscreenpoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenpoint.z);

        // The grab offset stops the object jumping to put its centre under the cursor.
        offset = transform.position - viewcamera.ScreenToWorldPoint(curscreenpoint);
    }

    private void OnMouseUp() {

    }

    private void OnMouseDrag() {

        Vector3 curscreenpoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenpoint.z);

        // Camera.main is used here while the press uses viewcamera, so the two must match for the
        // offset to hold.
        Vector3 curposition = Camera.main.ScreenToWorldPoint(curscreenpoint) + offset;

        transform.position = curposition;
    }
}
