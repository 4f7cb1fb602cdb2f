/*
 * Cycles label sprites on a set of ButtonLabel children: Init must run first to store the callback
 * and gather the buttons, their BgObjEvent components and a zeroed count per button. Each tap
 * advances one button's count through labelsprites and passes all counts to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EscapeSystem;

/// <summary>
/// 画像選択するものをラベルにしてはみたものの・・・ボツ
/// </summary>
public class Labellock : MonoBehaviour {


    public bool IsAnswer { get; set; }
    StageExtension.PushedKeyCheck OnPushedKeyCheck;
    [SerializeField]
    List<Sprite> labelsprites = new List<Sprite>();
    List<ButtonLabel> buttons = new List<ButtonLabel>();
    List<BgObjEvent> upevents = new List<BgObjEvent>();
    List<int> pushkeys = new List<int>();

    public void Init(StageExtension.PushedKeyCheck callback) {
        OnPushedKeyCheck = callback;
        buttons = transform.GetAllChildren<ButtonLabel>(true);
        upevents.Clear();
        for (int i = 0; i < buttons.Count; i++) {
            upevents.Add(buttons[i].GetComponent<BgObjEvent>());
        }
        pushkeys.Clear();
        for (int i = 0; i < buttons.Count; i++) {
            pushkeys.Add(0);
        }
    }

    /// <summary>
    /// objname must be the button's index as text; anything that fails to parse, and "-1", ends the
    /// tap.
    /// </summary>
    public void OnButtonTap(string objname) {
        if (IsAnswer) return;
        if (SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("btn");
        int index = -1;
        if (!int.TryParse(objname, out index)) index = -1;
        if (index == -1) return;

        // With three sprites the count goes 0, 1, 2, 0.
        pushkeys[index] = pushkeys[index] < labelsprites.Count -1 ? pushkeys[index] + 1 : 0;
        buttons[index].LabelSprite = labelsprites[pushkeys[index]];

        if (OnPushedKeyCheck != null) {
            OnPushedKeyCheck(pushkeys);
        }
    }

    /// <summary>
    /// Zeroes the counts without changing the shown sprites.
    /// </summary>
    public void PushkeyInit() {
        for (int i = 0; i < pushkeys.Count; i++) {
            pushkeys[i] = 0;
        }
    }

    public void CollDisable() {
        for (int i = 0; i < upevents.Count; i++) {
            upevents[i].IsColl = false;
        }
    }
}
