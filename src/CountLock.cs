/*
 * Records a sequence of button presses in pushkeys and checks it through OnCheck, either after
 * every press or only when the OK button is pressed, depending on inputtype. buttontype picks how
 * pressed buttons look and when they unlock: Update watches a timer started by a press, Clear or
 * Error, and after interval seconds re-enables buttons or calls Init, which clears the sequence
 * and restores the look. Finish sets IsAnswer, which stops all taps and the Update timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Malee;

public class CountLock : MonoBehaviour {

    enum ButtonType {
        NONE,
        SPRITE,
        COLOR,
        ANIMA, //色がかわり、変わったのか変わってないのかわからなくなる
    }

    enum InputType {
        NONE,
        OK,
    }


    public event Action OnPushButton;
    public event StageExtension.PushedKeyCheck OnCheck;

    [SerializeField]
    ButtonType buttontype;
    [SerializeField]
    InputType inputtype;

    [SerializeField]
    float interval = 1f;

    [SerializeField]
    Collider2D okbutton;

    [SerializeField, Reorderable]
    StageExtension.Collider2DList buttons;
    [SerializeField, Reorderable]
    StageExtension.SpriteRenderList normals;

    List<SpriteRenderer> renders = new List<SpriteRenderer>();
    List<Color> initcolors = new List<Color>();
    SpriteRenderer ok_render;
    Color ok_initcolor;

    public bool IsAnswer { get; set; }

    float starttime = 0;

    List<int> pushkeys = new List<int>();

    public bool IsClear { get; private set; }
    public bool IsError { get; private set; }

    /// <summary> answer用 </summary>
    int index = 0;

    private void Awake() {

        starttime = 0;

        // renders and initcolors stay parallel to each other but skip buttons without a
        // SpriteRenderer, so their indices can drift from button indices.
        for (int i = 0; i < buttons.Count; i++) {
            SpriteRenderer render = buttons[i].GetComponent<SpriteRenderer>();
            if(render != null) {
                renders.Add(render);
                initcolors.Add(render.color);
            }
        }

        // The OK button needs a SpriteRenderer here, since its color is read at once.
        if(inputtype == InputType.OK && okbutton != null) {
            ok_render = okbutton.GetComponent<SpriteRenderer>();
            ok_initcolor = ok_render.color;
        }
    }


    /// <summary>
    /// Returns the lock to its ready state: empties the press sequence, clears IsClear and IsError
    /// and sets the timer to zero, then restores the look for the current buttontype.
    /// </summary>
    public void Init() {
        if (IsAnswer) return;
        pushkeys.Clear();
        starttime = 0;
        IsClear = false;
        IsError = false;

        // In ANIMA mode Update calls this every frame once interval has passed, so it also
        // re-enables the buttons that Update has just disabled.
        if (buttontype == ButtonType.ANIMA) {

            for (int i = 0; i < renders.Count && i < initcolors.Count; i++) {
                renders[i].color = initcolors[i];
            }
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = true;
            }
            if (ok_render != null) {
                ok_render.color = ok_initcolor;
            }
            if (okbutton != null) {
                okbutton.enabled = true;
            }

        } else
        if (buttontype == ButtonType.SPRITE) {
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = true;
            }
            for (int i = 0; i < normals.Count; i++) {
                normals[i].enabled = false;
            }
        } else
        if (buttontype == ButtonType.COLOR) {
            if (inputtype == InputType.OK) {
                okbutton.enabled = true;
            }
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = true;
            }
            for (int i = 0; i < normals.Count; i++) {
                normals[i].color = Color.white;
            }
        }
    }


    /// <summary>
    /// Locks every button and grays the normals; the timer set here lets Update undo it after
    /// interval seconds in COLOR mode and re-enable buttons in NONE mode.
    /// </summary>
    public void Error() {
        IsError = true;
        starttime = Time.timeSinceLevelLoad;

        if (inputtype == InputType.OK) {
            okbutton.enabled = false;
        }

        for (int i = 0; i < buttons.Count; i++) {
            buttons[i].enabled = false;
        }
        for (int i = 0; i < normals.Count; i++) {
            if (normals[i] != null) {
                normals[i].color = Color.gray;
            }
        }
    }
    /// <summary>
    /// Always empties the sequence, but sets IsClear and the timer only in ANIMA mode, where
    /// everything stays gray until Update calls Init.
    /// </summary>
    public void Clear() {
        pushkeys.Clear();
        if (buttontype == ButtonType.ANIMA) {

            starttime = Time.timeSinceLevelLoad;
            IsClear = true;

            for (int i = 0; i < renders.Count; i++) {
                renders[i].color = Color.gray;
            }
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = false;
            }
            if (ok_render != null) {
                ok_render.color = Color.gray;
            }
            if (okbutton != null) {
                okbutton.enabled = false;
            }

        } else
        if (buttontype == ButtonType.SPRITE) {
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = true;
            }
            for (int i = 0; i < normals.Count; i++) {
                normals[i].enabled = false;
            }
        } else
        if (buttontype == ButtonType.COLOR) {
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = true;
            }
            for (int i = 0; i < normals.Count; i++) {
                normals[i].color = Color.white;
            }
        }
    }


    /// <summary>
    /// Ignored while answered, cleared or in error. index must be a valid position in buttons, and
    /// in ANIMA mode in normals too.
    /// </summary>
    public void OnButtonTap(int index) {
        if (IsAnswer || IsClear || IsError) return;

        if (buttontype == ButtonType.ANIMA) {
            buttons[index].enabled = false;
            normals[index].color = Color.gray;
            starttime = Time.timeSinceLevelLoad;

        } else
        if (buttontype == ButtonType.COLOR) {

            // In COLOR mode a button can be pressed only once until Init runs again.
            buttons[index].enabled = false;

        } else
        if (buttontype == ButtonType.NONE && normals.Count > 0) {

            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = false;
            }
            if (normals[index] != null) {
                normals[index].enabled = true;
            }

            starttime = Time.timeSinceLevelLoad;
        }

        AudioController.Play("lock_btn");

        // Duplicates are kept, so pushkeys is the full press order; taps on 2, 0, 2 give 2,0,2.
        pushkeys.Add(index);
        if (this.OnPushButton != null)
            OnPushButton();
        // With OK input, presses only collect; OnCheck waits for OnOK.
        if(this.OnCheck != null && inputtype == InputType.NONE) {
            OnCheck(pushkeys);
        }
    }

    /// <summary>
    /// Fires OnPushButton like a press but records nothing; OnCheck gets the sequence only in OK
    /// mode.
    /// </summary>
    public void OnOK() {
        if (IsAnswer || IsClear || IsError) return;

        if (this.OnPushButton != null)
            OnPushButton();
        if (this.OnCheck != null && inputtype == InputType.OK) {
            OnCheck(pushkeys);
        }
    }

    public void Finish() {
        IsAnswer = true;
        for (int i = 0; i < buttons.Count; i++) {
            buttons[i].enabled = false;
        }
        if (okbutton != null) okbutton.enabled = false;
    }


    private void Update() {

        // After Finish nothing is re-enabled or reset by the timer.
        if (IsAnswer) return;


        // While the timer runs every button stays off; once interval passes Init clears the
        // sequence, so each press is followed by a forced wait and a reset.
        if (buttontype == ButtonType.ANIMA) {
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].enabled = false;
            }
            float diff = Time.timeSinceLevelLoad - starttime;
            if(diff >= interval) {
                Init();
            }
        } else
        if(buttontype == ButtonType.SPRITE) {
            // Acts only while IsClear is set, restoring buttons and hiding normals after interval.
            if (IsClear) {
                float diff = Time.timeSinceLevelLoad - starttime;
                if (diff >= interval) {
                    for (int i = 0; i < buttons.Count; i++) {
                        buttons[i].enabled = true;
                    }
                    for (int i = 0; i < normals.Count; i++) {
                        normals[i].enabled = false;
                    }
                }
            }
        } else
        if(buttontype == ButtonType.COLOR) {
            // Keeps the OK and other buttons off during the error pause, then Init clears IsError
            // after interval.
            if (IsError) {
                if(inputtype == InputType.OK)
                okbutton.enabled = false;

                for (int i = 0; i < buttons.Count; i++) {
                    buttons[i].enabled = false;
                }

                float diff = Time.timeSinceLevelLoad - starttime;
                if(diff >= interval) {
                    Init();
                }
            }
        } else
        if(buttontype == ButtonType.NONE) {
            // A press or an error turns the buttons off; interval seconds later they come back on
            // and the pressed normal hides.
            float diff = Time.timeSinceLevelLoad - starttime;
            if (diff >= interval) {
                for (int i = 0; i < buttons.Count; i++) {
                    buttons[i].enabled = true;
                }
                for (int i = 0; i < normals.Count; i++) {
                    if (normals[i] != null) normals[i].enabled = false;
                }
            }
        }
    }
}
