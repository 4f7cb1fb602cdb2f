/*
 * Color buttons: each tap cycles one piece through the colors list, and every piece's color index
 * is reported to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Malee;
using StageExtension;

public class SpriteColorLock : MonoBehaviour {

    [Reorderable]
    public ColorList colors;
    [SerializeField]
    [Reorderable]
    private ButtonSpriteList buttons;
    StageExtension.PushedKeyCheck cb;

    private List<int> pushkeys = new List<int>();

    /// <summary>回答が正しいか否かをStageクラスからみる用</summary>
    public bool IsAnswer { get; set; }

    public event StageExtension.PushedKeyCheck OnCheck{
        add { cb += value; }
        remove { cb -= value; }
    }

    public event System.Func<bool> OnPush;

    public event System.Action OnSound;


    private void Awake() {
        if(buttons != null) {
            for (int i = 0; i < buttons.Count; i++) {
                pushkeys.Add(0);
            }
        }
    }

    public void OnPiece(int index) {


        if (IsAnswer) { return; }
        // OnPush can cancel a tap by returning false; OnSound, when set, replaces the default
        // click.
        if(OnPush != null) {
            if (!OnPush()) { return; }
        }

        if (OnSound == null) {
            AudioController.Play("lock_btn");
        }
        else {
            OnSound();
        }

        // Wraps to 0 after the last color, so with three colors the index runs 0, 1, 2, 0.
        pushkeys[index] = (pushkeys[index] < colors.Count -  1) ? pushkeys[index] + 1 : 0;

        buttons[index].color = colors[pushkeys[index]];

        if (cb != null) {
            cb(pushkeys);
        }
    }

    /// <summary>
    /// Joins each key in button order through PublicMethod.StringBuild.
    /// </summary>
    private string KeyinfoJoint() {
        string ret = string.Empty;
        for (int i = 0; i < pushkeys.Count; i++) {
            ret = PublicMethod.StringBuild(ret, pushkeys[i]);
        }
        return ret;
    }


}
