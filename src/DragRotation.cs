/*
 * Turns a disc by following the drag angle around it, and counts how many times the drag passes
 * through every collider in a set. OnDown points a helper transform at the tap point and records
 * its angle and the disc's. Each OnDrag re-aims the helper and applies the angle change to the
 * disc. The same call marks colliders the tap point enters; once all are marked, it increments the
 * count, disables them, and waits for the point to leave the exit collider paired with the last
 * one marked before arming again. The count goes to OnRotationCheck on every drag frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using UnityEngine;

public class DragRotation : MonoBehaviour
{
    /// <summary>
    /// Bit flags, so ALL is 3, meaning Right and Left together.
    /// </summary>
    [Flags]
    public enum Direction
    {
        Right = 1,
        Left = 1 << 1,
        ALL = Right | Left
    }

    private enum ObjType
    {
        Bg,
        Up
    }

    [SerializeField]
    private ObjType objetype = ObjType.Up;

    #region SerializeField
    [SerializeField]
    private Transform dummypointer;
    [SerializeField]
    private Transform disc;
    [SerializeField]
    private List<CollObj> colls;
    #endregion

    private bool collcheck;
    private int lastcoll;

    [SerializeField]
    private List<Collider2D> exitcolls;

    private float dummyoffset;
    private float discoffset;

    private bool isdown;

    public onRotationCheck OnRotationCheck;

    private int count;

    private Direction _direction = Direction.Left;

    public Direction direction
    {
        get
        {
            return _direction;
        }
        set
        {
            _direction = value;
        }
    }

    [Serializable]
    class CollObj
    {
        [SerializeField]
        Collider2D coll;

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
        public bool IsHit { get; set; }
        public bool IsExit { get; set; }

        public Bounds GetBounds { get { return coll.bounds; } }
    }

    /// <summary>
    /// ドラッグ開始
    /// </summary>
    public void OnDown()
    {
        if (isdown) return;
        isdown = true;

        LookAtDummy();

        dummyoffset = dummypointer.eulerAngles.z;
        discoffset = disc.eulerAngles.z;
        // The count starts again at zero with each press, but collcheck and lastcoll are not reset
        // here.
        count = 0;
        for(int c=0;c<colls.Count;c++)
        {
            colls[c].IsHit = false;
        }
    }

    void LookAtDummy()
    {
        // Up and Bg choose which of InputEventTrigger's tap points the helper follows.
        Vector3 targetpoint = (objetype == ObjType.Up) ? InputEventTrigger.UpTapPoint : InputEventTrigger.BgTapPoint;
        dummypointer.LookAt(targetpoint, Vector3.forward);
    }

    /// <summary>
    /// ドラッグ中
    /// </summary>
    public void OnDrag()
    {
        if (!isdown) return;

        LookAtDummy();

        // The disc moves by the helper's angle change with the opposite sign. For example, with
        // the disc at 30 and the helper going from 90 to 70, the disc becomes 30 + 20 = 50.
        float z = discoffset + (dummyoffset - dummypointer.eulerAngles.z);

        var discangle = disc.eulerAngles;
        discangle.z = z;
        disc.eulerAngles = discangle;



        Vector3 targetpoint = (objetype == ObjType.Up) ? InputEventTrigger.UpTapPoint : InputEventTrigger.BgTapPoint;

        if (!collcheck)
        {
            for (int c = 0; c < colls.Count; c++)
            {
                var coll = colls[c];
                var collbounds = coll.GetBounds;
                // At most one collider is marked per frame: the first unmarked one in list order
                // that contains the point. Its index is kept for the exit check.
                if(collbounds.Point2DContains(targetpoint))
                {
                    if(!coll.IsHit)
                    {
                        coll.IsHit = true;
                        lastcoll = c;
                        break;
                    }
                }
            }
        }
        else
        {
            // exitcolls is indexed by the same position as colls, so it needs at least as many
            // entries.
            var exitbounds = exitcolls[lastcoll].bounds;
            if (!exitbounds.Point2DContains(targetpoint))
            {
                collcheck = false;

                for(int c=0;c<colls.Count;c++)
                {
                    colls[c].IsColl = true;
                }
            }
        }
        
        var hitcount = colls.Count(element =>element.IsHit);
        // This runs after the marking, so a lap is counted on the same frame the last collider is
        // hit.
        if (hitcount == colls.Count)
        {
            collcheck = true;

            count++;
            for (int c = 0; c < colls.Count; c++)
            {
                colls[c].IsHit = false;
                colls[c].IsColl = false;
            }
        }

        if (OnRotationCheck != null)
        {
            OnRotationCheck(count);
        }
    }

    /// <summary>
    /// ドラッグ終了
    /// </summary>
    public void OnRelease()
    {
        // collcheck and lastcoll survive a release, so a drag that starts while waiting on an exit
        // collider keeps waiting on it.
        isdown = false;
        for (int c = 0; c < colls.Count; c++)
        {
            colls[c].IsHit = false;
            colls[c].IsColl = true;
        }
    }
}
