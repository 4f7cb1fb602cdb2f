/*
 * Buttons that cycle through a shared set of sprites and report each button's sprite index. With
 * InputType.NONE every tap is reported; with OK only OnOK reports. Error greys and disables all
 * buttons, and Update lifts that after errtime seconds. Finish marks the puzzle answered and
 * disables the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

using Malee;

using StageExtension;

public class SpriteLock : MonoBehaviour {

    // 入力のタイプ
    private enum InputType { NONE, OK }

    // 入力するときのタイプ
    [SerializeField]
    private InputType inputtype;

    [Reorderable]
    public SpriteList sprites;     // 貼るスプライトの画像
    [SerializeField]
    [Reorderable]
    private ButtonSpriteList buttons;   // ボタンの画像
    StageExtension.PushedKeyCheck cb;

    private List<int> pushkeys = new List<int>();
    private List<SpriteRenderer> renders = new List<SpriteRenderer>();
    private float starttime;
    [SerializeField]
    private float errtime = 1f;

    public event System.Func<bool> OnPush;

    public event System.Action OnSound;
    

    #region PublicMethod
    /// <summary>回答が正しいか否かをStageクラスからみる用</summary>
    public bool IsAnswer { get; set; }
    public bool IsError { get; private set; }

    public event StageExtension.PushedKeyCheck OnCheck{
        add { cb += value; }
        remove { cb -= value; }
    }


    #endregion

    private void Awake()
    {
        // ボタンの数分用意する
        for(int i=0; i< buttons.Count; i++) {
            // A button named "ok" gets no key slot, so key indexes match button indexes only for
            // buttons placed before it.
            if (buttons[i].name != "ok") {
                pushkeys.Add(0);
            }
        }
        
        for (int i = 0; i < buttons.Count; i++)
        {
            // Keeps every button's SpriteRenderer so SwitchError can tint them as well.
            SpriteRenderer sr = buttons[i].GetComponent<SpriteRenderer>();
            if (sr != null) {
                renders.Add(sr);
            }
            
        }

    }

    public void OnButtonKey(int index) {

        if (IsAnswer) { return; }
        if (OnPush != null) {
            // OnPush can cancel the tap by returning false; OnSound, if set, replaces the default
            // click.
            if (!OnPush()) { return; }
        }

        if(OnSound == null) {
            AudioController.Play("lock_btn");
        }
        else {
            OnSound();
        }

        // Wraps to 0 after the last sprite, and the button then shows sprites[key].
        pushkeys[index] = (pushkeys[index] < (sprites.Count - 1)) ? pushkeys[index] + 1 : 0;

        buttons[index].GetSprite = sprites[pushkeys[index]];

        if (cb != null && inputtype == InputType.NONE)
        {
            cb(pushkeys);
        }
    }

    public void OnOK() {
        // Only reports in OK mode; in NONE mode a call does nothing.
        if(inputtype == InputType.OK) {
            AudioController.Play("lock_btn");
            if (cb != null) {
                cb(pushkeys);
            }
        }
    }

    public void Finish() {
        IsAnswer = true;
        for (int i = 0; i < buttons.Count; i++) {
            if (buttons[i] != null) {
                buttons[i].IsColl = false;
            }
        }
    }

    public void Init() {
        SwitchError(false);
    }


    private void SwitchError(bool iserror) {
        IsError = iserror;
       

        if (iserror) {
            // Marks when the error began, measured in timeSinceLevelLoad; Update compares errtime
            // against this.
            starttime = Time.timeSinceLevelLoad;
        }
        else {
            starttime = 0;
        }

        for(int i=0; i<buttons.Count; i++) {
            if (buttons[i] != null) {
                // The error state disables input and tints grey; clearing it enables input and
                // restores white.
                buttons[i].IsColl = !iserror;
                buttons[i].color = (!iserror) ? Color.white : Color.gray;
            }
        }
        for(int i=0; i<renders.Count; i++) {
            renders[i].color = (!iserror) ? Color.white : Color.gray;
        }
    }

    public void Error() {
        SwitchError(true);
    }


    private void Update() {
        
        if (IsError) {
            float diff = Time.timeSinceLevelLoad - starttime;
            // With errtime 1, the buttons come back one second after Error.
            if (diff >= errtime) {
                SwitchError(false);
            }
        }
    }
}
