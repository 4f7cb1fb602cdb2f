/*
 * Lets the user drag a 2D object with the mouse through Unity's collider mouse callbacks,
 * optionally keeping it inside another collider's bounds. Awake stores the starting local position
 * and marks the component ready. OnMouseDown records the grab offset, OnMouseDrag moves and clamps
 * the object, and OnMouseUp clears the drag state. In PARENT mode a subscriber to OnMouseDownEvent
 * must return true for a drag to start, and OnMouseUpEvent is raised on release; SELF mode uses
 * neither event. PositionInit puts the object back where Awake found it.
 */
using System;
using UnityEngine;

public class DragMoveObject : MonoBehaviour
{
    
    private enum ObjectType
    {
        PARENT,
        SELF
    }

    #region SerialzeField   
    [SerializeField]
    private ObjectType objecttype;
    [SerializeField]
    private bool limit_on = true;
    [SerializeField]
    private Camera viewcamera;
    [SerializeField]
    private Transform self;
    [SerializeField]
    private Collider2D coll;
    [SerializeField]
    private Collider2D rage;
    #endregion

    private Vector3 screen_point;
    private Vector3 offset;

    private bool istap;
    private bool isinit;

    /// <summary>
    /// In PARENT mode, a press is ignored when this returns false or has no subscriber.
    /// </summary>
    public event Func<bool> OnMouseDownEvent;
    public event Action<DragMoveObject> OnMouseUpEvent;
    private readonly Vector3 VECTOR_ZERO = new Vector3(0f, 0f, 0f);

    Vector3 initpos;

    /// <summary>
    /// Turning the collider off also stops Unity from sending the mouse callbacks that start a
    /// drag.
    /// </summary>
    public bool IsColl
    {
        get
        {
            return coll.enabled;
        }
        set
        {
            coll.enabled = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            return self.position;
        }
        set
        {
            self.position = value;
        }
    }
    public Vector3 LocalPosition
    {
        get
        {
            return self.localPosition;
        }
        set
        {
            self.localPosition = value;
        }
    }
    private void Awake()
    {
        initpos = LocalPosition;
        isinit = true;
    }

    /// <summary>
    /// Also cancels any drag in progress, so later OnMouseDrag and OnMouseUp calls return early.
    /// </summary>
    public void PositionInit()
    {
        istap = false;
        LocalPosition = initpos;
    }

    private void OnMouseDown()
    {
        if (!isinit) return;
        if (objecttype == ObjectType.PARENT)
        {
            if (OnMouseDownEvent == null) return;
            if (!OnMouseDownEvent()) return;
        }
        istap = true;
        var view_mousepos = Input.mousePosition;
        // Keeps the object's screen depth, so the cursor is projected onto the same plane the
        // object sits on.
        screen_point = viewcamera.WorldToScreenPoint(self.position);
        var c = viewcamera.ScreenToWorldPoint(
                new Vector3(view_mousepos.x, view_mousepos.y, screen_point.z)
                );
        // The object position minus the cursor point keeps the grabbed spot under the cursor,
        // instead of the centre snapping to it.
        offset = self.position - c;
    }

    void OnMouseUp()
    {
        if (!istap || !isinit) return;
        istap = false;
        screen_point = VECTOR_ZERO;
        offset = VECTOR_ZERO;
        if (objecttype == ObjectType.PARENT)
        {
            if (OnMouseUpEvent != null)
            {
                OnMouseUpEvent(this);
            }
        }
    }

    void OnMouseDrag()
    {
        if (!istap || !isinit) return;

        var view_mousepos = Input.mousePosition;
        var c = new Vector3(view_mousepos.x, view_mousepos.y, screen_point.z);
        var cursorpos = viewcamera.ScreenToWorldPoint(c);

        //カメラ座標を変換
        cursorpos.x += offset.x;
        cursorpos.y += offset.y;
        var originpos = self.position;
        // Only x and y follow the cursor; z is kept from before the move.
        cursorpos.z = originpos.z;
        self.position = cursorpos;

        if (limit_on)
        {

            // Half extents of this object's collider. For example, if rage spans x 0 to 10 and the
            // half width is 1, a position of 9.5 is clamped to 9. Because of the else-if, the max
            // side wins when the object is wider than rage.
            var size_x = coll.bounds.size.x / 2f;
            var size_y = coll.bounds.size.y / 2f;
            var clampedpos = self.position;
            var pos = self.position;

            if (pos.x + size_x > rage.bounds.max.x)
            {
                clampedpos.x = rage.bounds.max.x - size_x;
            }
            else if (pos.x - size_x < rage.bounds.min.x)
            {
                clampedpos.x = rage.bounds.min.x + size_x;
            }

            if (pos.y + size_y > rage.bounds.max.y)
            {
                clampedpos.y = rage.bounds.max.y - size_y;
            }
            else if (pos.y - size_y < rage.bounds.min.y)
            {
                clampedpos.y = rage.bounds.min.y + size_y;
            }

            self.position = clampedpos;
        }
    }
}
