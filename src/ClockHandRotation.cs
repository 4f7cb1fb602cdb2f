/*
 * Drives a three-hand clock for setting a time: hour, minute and second taps each advance a count
 * in pushcounts, play a sound and start a short animation, and the animation reports pushcounts
 * through OnCheck when it ends. The isrotation flag blocks every tap until the running animation
 * finishes, so only one hand moves at a time. Adding minutes or seconds also nudges the next
 * larger hand a little, and whole hours or minutes carry into its count once 60 have built up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Malee;

/// <summary>
/// 時計式時刻合わせ用
/// </summary>
public class ClockHandRotation : MonoBehaviour {

    public event StageExtension.PushedKeyCheck OnCheck;

    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList hands;

    /// <summary>
    /// Counts for hour (0 to 11), minute and second (0 to 59); each step turns the hand 30 degrees
    /// for the hour and 6 degrees for the others.
    /// </summary>
    List<int> pushcounts = new List<int>() { 0, 0, 0 };

    int mincount = 0;
    int secocount = 0;

    public bool IsAnswer { get; set; }

    bool isrotation = false;

    private void Awake() {
        mincount = pushcounts[1];
    }


    public void OnHourTap() {
        if (IsAnswer || isrotation) return;
        isrotation = true;
        pushcounts[0] = pushcounts[0] < 11 ? pushcounts[0] + 1 : 0;
        if (SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("btn");
        StartCoroutine(IRote(0, 0));
    }
    public void OnMinuteTap(int addmin) {
        if (IsAnswer || isrotation) return;
        isrotation = true;
        var newcount = pushcounts[1] + addmin;
        // Wraps by subtracting 60 once, so 55 plus 10 gives 5; this keeps the count in range for
        // addmin from 0 to 60.
        pushcounts[1] = newcount < 60 ? newcount : newcount - 60 ;
        mincount += addmin;
        if (SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("btn");
        StartCoroutine(IRote(1, addmin));
    }
    public void OnSecondTap(int addsecond) {
        if (IsAnswer || isrotation) return;
        isrotation = true;
        var newcount = pushcounts[2] + addsecond;
        pushcounts[2] = newcount < 60 ? newcount : newcount - 60;
        if (SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("btn");
        secocount += addsecond;
        StartCoroutine(IRote(2, addsecond));
    }


    IEnumerator IRote(int index, int addclock) {

        float starttime = Time.realtimeSinceStartup;
        float diff = Time.realtimeSinceStartup - starttime;
        float interval = 0.1f;
        float rote = (index == 0) ? 30 : 6;
        var target = Quaternion.Euler(0, 0, rote * -pushcounts[index]);

        var houreuler = hands[0].LocalRotation.eulerAngles;
        // The hour hand creeps 0.5 degrees per minute added, so 60 minutes move it one 30-degree
        // step.
        var hourtarget = Quaternion.Euler(0, 0, houreuler.z - (0.5f * addclock));

        var mineuler = hands[1].LocalRotation.eulerAngles;
        // The minute hand creeps 0.1 degrees per second added, so 60 seconds move it one minute.
        var mintarget = Quaternion.Euler(0, 0, mineuler.z - (0.1f * addclock));

        while (diff <= interval) {

            // An hour tap also eases the minute hand back to the top.
            if (index == 1)
                hands[0].LocalRotation = Quaternion.Lerp(hands[0].LocalRotation, hourtarget, diff / interval);
            else
            if (index == 0)
                hands[1].LocalRotation = Quaternion.Lerp(hands[1].LocalRotation, Quaternion.identity, diff / interval);

            hands[index].LocalRotation = Quaternion.Lerp(hands[index].LocalRotation, target, diff / interval);
            yield return null;

            diff = Time.realtimeSinceStartup - starttime;
        }

        hands[index].LocalRotation = target;

        // Only one carry happens per animation, and a minute carry is checked before a second
        // carry.
        if(mincount >= 60) {
            mincount = 0;
            pushcounts[0] = pushcounts[0] < 11 ? pushcounts[0] + 1 : 0;
        }
        else
        if (secocount >= 60) {
            secocount = 0;
            pushcounts[1] = pushcounts[1] < 59 ? pushcounts[1] + 1 : 0;
        }

        if (index == 1)
            hands[0].LocalRotation = hourtarget;
        else
        if (index == 2)
            hands[1].LocalRotation = mintarget;

        if (this.OnCheck != null)
            OnCheck(pushcounts);
        isrotation = false;
    }
}
