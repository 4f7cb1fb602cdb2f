/*
 * Twelve-position dials: each tap moves a button's needle one 30° step clockwise and reports every
 * step to the callback. The tapped button shrinks and is disabled until Update finishes turning
 * its needle.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeSystem;

public class RoteLock : MonoBehaviour {

    [SerializeField]
    private List<Transform> needles;
    [SerializeField]
    private List<BgObjEvent> buttons;
    StageExtension.PushedKeyCheck cb;
    [SerializeField]
    private float interval;

    [SerializeField]
    private List<int> pushkeys = new List<int>();
    private List<float> starttimes = new List<float>();


    public bool IsAnswer { get; set; }

    public event StageExtension.PushedKeyCheck OnCheck{
        add { cb += value; }
        remove { cb -= value; }
    }

    private void Awake() {
        for (int i = 0; i < buttons.Count; i++) {
            starttimes.Add(0);
        }
    }

    public void OnButtonTap(int index) {

        if(IsAnswer) { return; }

        AudioController.Play("lock_btn");

        buttons[index].IsColl = false;
        buttons[index].LocalScale = Vector3.one * 0.9f;
        starttimes[index] = Time.realtimeSinceStartup;

        // Step 11 is the last of twelve, so the next tap after it wraps to 0.
        pushkeys[index] = (pushkeys[index] < 11) ? pushkeys[index] + 1 : 0;

        if (cb != null)
        {
            cb(pushkeys);
        }
    }



    private void Update() {
        for(int i=0; i<buttons.Count; i++) {

            if (!buttons[i].IsColl) {

                float diff = Time.realtimeSinceStartup - starttimes[i];
                // Step 4 gives -120°. The needle lerps by elapsed/interval and then snaps, and the
                // button gets its full scale and input back.
                Quaternion q = Quaternion.Euler(0, 0, pushkeys[i] * -30f);

                if (diff >= interval) {
                    buttons[i].LocalScale = Vector3.one;
                    buttons[i].IsColl = true;
                    needles[i].localRotation = q;
                }
                else {
                    needles[i].localRotation = Quaternion.Lerp(needles[i].localRotation, q, diff / interval);
                }
            }
        }

    }
}
