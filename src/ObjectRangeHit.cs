/*
 * Lets the player drag objects and drop them onto polygon areas, then reports which area each
 * object sits in. Init gathers the objects and areas from their parents, records start positions
 * and sizes the index list. OnAnimalDown picks an object, and each call of UpDate moves it to the
 * tap point, kept inside the sprite's bounds. OnAnimalRelease parents it to the first listed area
 * under it, skipping areas that hold one child. OnOK hands the area indexes to the callback, and
 * Reset locks events through the manager and tweens everything back.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeSystem;

public class ObjectRangeHit : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer rangesprite;
    [SerializeField]
    private Transform objpareent;
    [SerializeField]
    private Transform rangeparent;

    private StageExtension.PushedKeyCheck check;

    private List<UpObjEvent> objects;
    private List<TweenPosition> tweenobjs = new List<TweenPosition>();
    private List<Vector3> initposs = new List<Vector3>();

    private List<PolygonCollider2D> ranges;
    /// <summary>
    /// Indexed by object and holds the index of the range that object was dropped in, or -1; Init
    /// adds one slot per range.
    /// </summary>
    private List<int> rangeindexs = new List<int>();

    private bool ismove;
    private int moveindex;
    private Bounds pointrange;

    private BaseGameManager manager;

    #region PublicMethod
    public bool IsMove { get; set; }
    public bool IsAnswer { get; set; }
    #endregion

    public void Init(BaseGameManager _manager, StageExtension.PushedKeyCheck callback) {
        manager = _manager;
        check = callback;
        objects = objpareent.GetAllChildren<UpObjEvent>(true);
        ranges = rangeparent.GetAllChildren<PolygonCollider2D>(true);

        for (int i = 0; i < objects.Count; i++) {
            initposs.Add(objects[i].GetTransform.localPosition);
            TweenPosition tween = objects[i].GetComponent<TweenPosition>();
            if (tween != null) {
                tween.duration = 0.5f;
                // Only object 0's tween gets ObjectTweenFinish as its finish handler, and that
                // handler is what lifts the lock Reset sets.
                if (i == 0) {
                    tween.SetOnFinished(ObjectTweenFinish);
                }
                tweenobjs.Add(tween);
            }
        }

        for (int i = 0; i < ranges.Count; i++) {
            rangeindexs.Add(-1);
        }

        pointrange = rangesprite.bounds;
    }

    public void OnAnimalDown(int index) {

        // A drag starts only while IsMove is on, nothing is answered yet and no other drag is
        // running.
        if (IsAnswer || ismove || !IsMove) {
            return;
        }

        ismove = true;
        
        moveindex = index;
        objects[moveindex].Parent = objpareent;
        // Picking an object up takes it out of its range, so it counts as unplaced until it is
        // dropped again.
        rangeindexs[moveindex] = -1;
    }

    public void UpDate() {

        if(IsAnswer || !ismove || !IsMove) {
            return;
        }


        Vector3 tap = InputEventTrigger.UpTapPoint;
        Vector3 current = objects[moveindex].Position;
        tap.z = current.z;
          
        float xsize = 0;
        float ysize = 0;


        // Clamps the tap into the sprite bounds: with bounds from -2 to 2 on x, a tap at 3 becomes
        // 2. xsize and ysize are margins, zero here.
        if (tap.x - xsize <= pointrange.min.x) {
            tap.x = pointrange.min.x + xsize;
        }
        else if (tap.x + xsize >= pointrange.max.x) {
            tap.x = pointrange.max.x - xsize;
        }

        if (tap.y - ysize <= pointrange.min.y) {
            tap.y = pointrange.min.y + ysize;
        }
        else if (tap.y + ysize >= pointrange.max.y) {
            tap.y = pointrange.max.y - ysize;
        }


        objects[moveindex].Position = tap;
    }

    public void OnAnimalRelease() {

        for (int i = 0; i < ranges.Count; i++) {
            //　投げられたオブジェクトが何かのオブジェクトの上にドロップした時の処理 

            Transform content = ranges[i].transform;
            // A range that holds one child is skipped, so a drop there leaves the object at its
            // release point under objpareent.
            if (content.childCount == 1) { continue; }

            bool hit = ranges[i].OverlapPoint(objects[moveindex].Position);

            if (!hit) { continue; }

            objects[moveindex].Parent = content;
            // Sits at the range's origin, 0.11 toward the camera on z, so it draws in front of the
            // range.
            objects[moveindex].LocalPosition = Vector3.back * 0.11f;
            rangeindexs[moveindex] = i;

            ismove = false;
            break;
        }
        ismove = false;
        // 動かすのをやめる
    }

    public void OnAnimalDragEnd() {
    }

    public void OnOK() {
        if (check != null && !IsAnswer) {
            check(rangeindexs);
        }
    }

    /// <summary>Resetボタンを押したときの処理</summary>
    public void Reset() {
        manager.EventLock(true, true);

        // Stops at the shorter of the two lists; each object goes back under objpareent and tweens
        // over 0.5 s to the local position recorded in Init.
        for (int i = 0; i < tweenobjs.Count && i < objects.Count; i++) {
            objects[i].Parent = objpareent;
            GameObject obj = objects[i].gameObject;
            tweenobjs[i] = TweenPosition.Begin(obj, 0.5f, initposs[i]);
        }
        for (int i = 0; i < rangeindexs.Count; i++) {
            rangeindexs[i] = -1;
        }
    }

    private void ObjectTweenFinish() {
        manager.EventLock(false, true);
    }
}
