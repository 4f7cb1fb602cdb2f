/*
 * Records the order of button taps: each tap appends the button's index, so taps 2, 0, 2 report
 * the list [2, 0, 2]. Clear empties it to start a new sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using StageExtension;

public class SpriteCountLock : MonoBehaviour {

    PushedKeyCheck cb;

    private List<int> pushkeys = new List<int>();

    /// <summary>回答が正しいか否かをStageクラスからみる用</summary>
    public bool IsAnswer { get; set; }
    public event PushedKeyCheck OnCheck{
        add { cb += value; }
        remove { cb -= value; }
    }

    public void OnButtonTap(int index) {

        if (IsAnswer) { return; }

        AudioController.Play("lock_btn");

        pushkeys.Add(index);

        if (cb != null) {
            cb(pushkeys);
        }
    }

    public void Clear() {
        pushkeys.Clear();
    }

}
