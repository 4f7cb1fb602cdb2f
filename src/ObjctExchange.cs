/*
 * Runs a swap puzzle over UpObjEvent objects: a first tap lifts one object, tapping it again
 * lowers it, and tapping another drops the first back, swaps the two sprites and the matching
 * entries of indexs, then passes indexs to the callback. Init must run before any tap to store the
 * callback and fill indexs with 0, 1, 2… and the sprite list. Every tap turns all colliders off;
 * IMove, IReturn or the swap turns them back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// 複数のオブジェクトを交換して正しい順番に並び替える
/// </summary>
public class ObjctExchange : MonoBehaviour {

    [SerializeField]
    List<UpObjEvent> exchangeobjs;
    List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    /// <summary>
    /// Slot i holds the starting index of the item now shown there; each Init call appends to this
    /// list and to sprites.
    /// </summary>
    List<int> indexs = new List<int>();
    StageExtension.PushedKeyCheck check;
    bool istap = false;
    int previndex = 0;
    /// <summary>
    /// Object moved by IMove and IReturn; set before either starts.
    /// </summary>
    int tapindex = 0;
    public bool IsAnswer { get; set; }

    public void Init(StageExtension.PushedKeyCheck callback) {
        check = callback;

        for (int i = 0; i < exchangeobjs.Count; i++) {
            indexs.Add(i);
            sprites.Add(exchangeobjs[i].GetComponent<SpriteRenderer>());
        }
    }


    public void OnObjTap(int index) {
        // Indices past the end and taps after solving are ignored.
        if (index >= exchangeobjs.Count || IsAnswer) return;
        tapindex = index;

        for (int i = 0; i < exchangeobjs.Count; i++) {
            exchangeobjs[i].IsColl = false;
        }
        if (!istap) {
            if(SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("btn");

            previndex = index;
            CoroutineCommon.Stop(IReturn());
            CoroutineCommon.Start(IMove());
            istap = true;
        } else {

            // Tapping the lifted object again lowers it over 0.2 seconds.
            if (previndex == index) {
                CoroutineCommon.Stop(IMove());
                CoroutineCommon.Start(IReturn());
            } else {

                //Position戻し
                var tmppos = exchangeobjs[previndex].LocalPosition;
                tmppos.y = 0;
                exchangeobjs[previndex].LocalPosition = tmppos;


                //int書き換え
                var tmp_int = indexs[previndex];
                indexs[previndex] = indexs[index];
                indexs[index] = tmp_int;

                //Sprite入れ替え
                var tmp_sprite = sprites[previndex].sprite;
                sprites[previndex].sprite = sprites[index].sprite;
                sprites[index].sprite = tmp_sprite;

                // No animation runs on a swap, so colliders come back here.
                CollInit();
                if (check != null) {
                    check(indexs);
                }
            }

            previndex = 0;
            istap = false;
        }
    }


    public void CollInit() {
        for (int i = 0; i < exchangeobjs.Count; i++) {
            exchangeobjs[i].IsColl = true;
        }
    }
    IEnumerator IMove() {
        float starttime = Time.realtimeSinceStartup;
        float diff = Time.realtimeSinceStartup - starttime;
        float interval = 0.2f;
        var target = Vector3.zero;
        target.x = exchangeobjs[tapindex].LocalPosition.x;
        // Lifts to local height 0.3 over 0.2 seconds, keeping x and z.
        target.y = 0.3f;
        target.z = exchangeobjs[tapindex].LocalPosition.z;

        while( diff <= interval) {
            // Eases from the current position toward target; the final assignment settles it there.
            exchangeobjs[tapindex].LocalPosition = Vector3.Lerp(exchangeobjs[tapindex].LocalPosition, target, diff /  interval);
            yield return null;
            diff = Time.realtimeSinceStartup - starttime;
        }
        exchangeobjs[tapindex].LocalPosition = target;
        yield return null;

        // Colliders return only after the lift ends, so no second tap lands mid-move.
        CollInit();
    }

    IEnumerator IReturn() {
        float starttime = Time.realtimeSinceStartup;
        float diff = Time.realtimeSinceStartup - starttime;
        float interval = 0.2f;
        var target = Vector3.zero;
        target.x = exchangeobjs[tapindex].LocalPosition.x;
        target.y = 0;
        target.z = exchangeobjs[tapindex].LocalPosition.z;

        while (diff <= interval) {
            exchangeobjs[tapindex].LocalPosition = Vector3.Lerp(exchangeobjs[tapindex].LocalPosition, target, diff / interval);
            yield return null;
            diff = Time.realtimeSinceStartup - starttime;
        }
        exchangeobjs[tapindex].LocalPosition = target;
        yield return null;

        CollInit();
    }

    /// <summary>Paztleを解いて、また戻ってきたときのため押した位置をリセットしとく</summary>
    public void TweenReset() {
        for ( var i = 0; i < exchangeobjs.Count; i++ ) {
            var tmppos = exchangeobjs[i].LocalPosition;
            tmppos.y = 0;
            exchangeobjs[i].LocalPosition = tmppos;
        }

        // Also drops any pending selection so the next tap counts as a first tap.
        previndex = 0;
        istap = false;
    }
}
