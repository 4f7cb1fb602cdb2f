/*
 * Drags an object with the pointer, keeping the offset between object and pointer taken at the
 * press so the object does not jump onto the pointer.
 */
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
        // The screen depth comes from cache, and every later pointer point is projected at that
        // depth.
        screenpoint = viewcamera.WorldToScreenPoint(cache.position);

        var curscreenpoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenpoint.z);

        offset = transform.position - viewcamera.ScreenToWorldPoint(curscreenpoint);
    }

    private void OnMouseUp() {

    }

    private void OnMouseDrag() {

        Vector3 curscreenpoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenpoint.z);

        // The same camera as the press, so the offset holds.
        Vector3 curposition = viewcamera.ScreenToWorldPoint(curscreenpoint) + offset;

        transform.position = curposition;
    }
}
