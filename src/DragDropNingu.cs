/*
 * Draggable ninja-tool entry in the UINingu list, built on NGUI's UIDragDropItem, which passes
 * taps and drag events to its manager and swaps its resting sprite for a separate moving sprite
 * while dragged. During a drag the manager hit-tests each move; a miss sets IsUse false, which
 * shows the notuse sprite and greys the moving sprite. On release the manager fires its drop event
 * only if IsUse is still true, and IsUse is then reset for the next drag. The tap and drag-start
 * handlers return early while the manager's IsLock is set.
 */
using UnityEngine;

public class DragDropNingu : UIDragDropItem
{
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Member
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    [SerializeField] private UINingu manager = null;

    [SerializeField] private UI2DSprite self = null;

    [SerializeField] private Sprite init_sprite = null;
    [SerializeField] private Color init_color;

    [SerializeField] private UI2DSprite move_sprite = null;
    [SerializeField] private UI2DSprite notuse = null;

    [SerializeField] private int index = 0;

    /// <summary>
    /// Starts true so a fresh entry counts as usable; the manager clears it when a drag position is
    /// over no ningu-tagged collider, and OnDragDropRelease sets it back.
    /// </summary>
    private bool isuse = true;

    public bool IsActive
    {
        get
        {
            return self != null && self.cachedGameObject.activeSelf;
        }
        set
        {
            if (self != null)
            {
                self.SetActive(value);
            }
        }
    }

    public bool IsUse
    {
        get
        {
            return isuse;
        }
        set
        {
            // The manager may set false on every drag move, so an unchanged value returns before
            // the sprites are touched again.
            if (isuse == value)
            {
                return;
            }

            isuse = value;
            
            if (notuse != null)
            {
                notuse.enabled = !isuse;
            }

            if (move_sprite != null)
            {
                // A usable entry shows the colour kept in init_color; an unusable one turns the
                // moving sprite gray.
                move_sprite.color = (isuse ? init_color : Color.gray);
            }
        }
    }

    public Vector3 LocalScale
    {
        get => mTrans.localScale;
        set => mTrans.localScale = value;
    }

    public int Index
    {
        get => index;
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Methodss
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// <summary>
    /// 引数のインデックスと合っているかチェックする
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool IsIndexCheck(UINingu.Index value)
    {
        return index == (int)value;
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Response
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// <summary>
    /// 忍具の画像をタップしたイベント
    /// </summary>
    private void OnItemClick()
    {
        // Taps are ignored while the manager is locked.
        if (manager.IsLock) return;

        manager.OnItemPress(this);
    }

    /// <summary>
    /// 忍具のドラッグアンドドロップ開始イベント
    /// </summary>
    protected override void OnDragDropStart()
    {
        if (manager.IsLock)
        {
            return;
        }

        // The moving sprite stands in for the list sprite during the drag; release reverses both.
        move_sprite.enabled = true;
        self.enabled = false;

        base.OnDragDropStart();
    }

    /// <summary>
    /// 忍具のドラッグアンドドロップ中のイベント
    /// </summary>
    /// <param name="delta"></param>
    protected override void OnDragDropMove(Vector2 delta)
    {
        // Each move sets the scale to twice normal, so the dragged entry is drawn at double size
        // until release restores Vector3.one.
        LocalScale = Vector3.one * 2.0f;

        base.OnDragDropMove(delta);

        manager.OnItemDragDropMove(this);
    }

    /// <summary>
    /// 忍具のドラッグアンドドロップ時のイベント
    /// </summary>
    /// <param name="surface"></param>
    protected override void OnDragDropRelease(GameObject surface)
    {
        LocalScale = Vector3.one;
        move_sprite.enabled = false;
        self.enabled = true;

        base.OnDragDropRelease(surface);

        // The manager reads IsUse inside this call, so the reset to true must come after it, not
        // before.
        manager.OnItemDragDropRelease(surface, this);

        IsUse = true;
    }
}
