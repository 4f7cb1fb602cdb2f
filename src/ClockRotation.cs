/*
 * Turns several clock handles: each tap advances one handle's value by a twelfth of a turn and
 * reports all values through OnCheck once the 0.1-second turn ends. While a handle turns, the game
 * manager's event lock is held and that handle's collider is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Malee;

/// <summary>
/// 複数の時計を回す
/// </summary>
public class ClockRotation : MonoBehaviour {

    public event StageExtension.PushedKeyCheck OnCheck;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList handles;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList buttons;
    [SerializeField]
    private List<int> values;
    public bool IsAnswer { get; set; }


    public void OnHandlesTap(int index) {
        if (IsAnswer) return;
        AudioController.Play("lock_btn");
        CoroutineCommon.Start(IRotation(index));
    }

    IEnumerator IRotation(int index) {


        Singleton<BaseGameManager>.Instance.EventLock(true);

        handles[index].IsColl = false;
        float starttime = Time.realtimeSinceStartup;
        float diff = Time.realtimeSinceStartup - starttime;
        float interval = 0.1f;
        // Values wrap from 11 to 0, and each step is -30 degrees, so value 3 gives a z angle of
        // -90 degrees.
        values[index] = values[index] < 11 ? values[index] + 1 : 0;
        var target = Quaternion.Euler(0, 0, -30 * values[index]);

        while( diff <= interval) {
            handles[index].LocalRotation = Quaternion.Lerp(handles[index].LocalRotation, target, diff / interval);
            yield return null;
            diff = Time.realtimeSinceStartup - starttime;
        }
        yield return null;

        if (this.OnCheck != null)
            OnCheck(values);
        handles[index].LocalRotation = target;
        // OnCheck runs first and may set IsAnswer, in which case the handle stays untouchable.
        if (!IsAnswer)
            handles[index].IsColl = true;


        Singleton<BaseGameManager>.Instance.EventLock(false);
    }

    public void CollDisable() {
        for (int i = 0; i < buttons.Count; i++) {
            buttons[i].IsColl = false;
        }
    }
}
