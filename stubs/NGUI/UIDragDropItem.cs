// Stand-in for NGUI's UIDragDropItem: the drag callbacks a subclass overrides; the item follows the drag and goes back when dropped.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    Vector3 mStart;

    protected virtual void Awake() { mTrans = transform; }

    protected virtual void OnDragDropStart() { mStart = mTrans.localPosition; }

    protected virtual void OnDragDropMove(Vector2 delta) { mTrans.localPosition += (Vector3)delta; }

    protected virtual void OnDragDropRelease(GameObject surface) { mTrans.localPosition = mStart; }
}
