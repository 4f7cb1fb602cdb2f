/*
 * Rotating buttons that turn 360/rotecount degrees per tap and report each button's step.
 * OnButtonTap advances a button's step and disables it. Update turns each disabled button toward
 * its step angle over interval seconds and then enables it again. With OKType.NONE every tap is
 * reported; with ON only OnOK reports.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeSystem;
using Malee;
using StageExtension;

public class RotationLock : MonoBehaviour {

    public enum OKType { NONE,ON }
    [SerializeField]
    private OKType oktype;
    [Reorderable]
    [SerializeField]
    private BgObjEventList buttons;
    StageExtension.PushedKeyCheck cb;
    [SerializeField]
    private int rotecount = 4;
    [SerializeField]
    private float interval = 0.1f;

    private List<float> starttimes = new List<float>();
    private List<int> pushkeys = new List<int>();
    public bool IsRotation { get; private set; }
    public bool IsAnswer { get; set; }

    public event StageExtension.PushedKeyCheck OnCheck{
        add { cb += value; }
        remove { cb -= value; }
    }


    private void Awake()
    {
        // ボタンの数分用意する
        for(int i=0; i<buttons.Count; i++) {
            starttimes.Add(0);
            pushkeys.Add(0);
        }
    }

    public void OnButtonTap(int index) {

        if(IsAnswer) { return; }

        IsRotation = true;

        buttons[index].IsColl = false;
        starttimes[index] = Time.realtimeSinceStartup;

        if (SingletonMonoBehaviour<AudioController>.Instance != null) {
            AudioController.Play("lock_btn");
        }

        pushkeys[index] = (pushkeys[index] < rotecount - 1) ? pushkeys[index] + 1 : 0;

        if (cb != null && oktype == OKType.NONE )
        {
            cb(pushkeys);
        }
    }

    public void OnOK() {
        if (IsAnswer) { return; }

        if (cb != null && oktype == OKType.ON ) {
            cb(pushkeys);
        }
    }

    private void Update() {

        for (int i = 0; i < buttons.Count; i++) {
            if (!buttons[i].IsColl) {

                float diff = Time.realtimeSinceStartup - starttimes[i];
                // The angle is step*(-360/rotecount) with integer division, so rotecount 4 and
                // step 3 give -270°.
                Quaternion q = Quaternion.Euler(0, 0, pushkeys[i] * (-360 / rotecount));

                if (diff >= interval) {
                    buttons[i].LocalRotation = q;
                    buttons[i].IsColl = true;
                    // IsRotation ends up reflecting whichever rotating button was handled last in
                    // the frame.
                    IsRotation = false;
                }
                else {
                    buttons[i].LocalRotation = Quaternion.Lerp(buttons[i].LocalRotation, q, diff / interval);
                    IsRotation = true;
                }

            }
        }

    }
}
