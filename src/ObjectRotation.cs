/*
 * Turns dials in fixed steps on each tap and reports every dial's step to a callback. Init reads
 * each child dial's starting step from its angle. OnObjTap starts a coroutine that advances that
 * dial, animates the turn and then passes the full step list to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>回転２種目</summary>
public class ObjectRotation : MonoBehaviour {
    [SerializeField]
    private Transform rotationobj;
    [SerializeField]
    private int rate = 8;

    private StageExtension.PushedKeyCheck check;

    private List<BgObjEvent> roteobjs;
    private List<int> counts = new List<int>();

    #region PublicMethod
    /// <summary>回答が正しいか否かをStageクラスからみる用</summary>
    public bool IsAnswer { get; set; }

    #endregion

    /// <summary>
    /// Each dial's starting step is read from its z angle, turned clockwise as the taps turn it. For
    /// example, with rate 8, (360 - 270°) / 45 gives step 2.
    /// </summary>
    public void Init(StageExtension.PushedKeyCheck callback) {
        check = callback;
        counts.Clear();
        roteobjs = rotationobj.GetAllChildren<BgObjEvent>(true);

        //初期値の検出
        for (int i = 0; i < roteobjs.Count; i++) {
            int valueper = (int)((360 - roteobjs[i].LocalRotation.eulerAngles.z) / (360 / rate)) % rate; //360/8=45度
            counts.Add(valueper);
        }
    }

    public void OnObjTap(int index) {

        if (IsAnswer) {
            return;
        }

        StartCoroutine(IRotation(index));
    }

    private IEnumerator IRotation(int index) {

        // The dial ignores taps while it turns, and it is enabled again a frame after the callback
        // unless that callback marked the puzzle answered.
        roteobjs[index].IsColl = false;

        if (SingletonMonoBehaviour<AudioController>.Instance != null) {
            AudioController.Play("Key_btn");
        }

        float starttime = Time.realtimeSinceStartup;
        float diff = (Time.realtimeSinceStartup - starttime);
        float interval = 0.1f;
        //回転の初期角度
        counts[index] = counts[index] < (rate - 1) ? counts[index] + 1 : 0;
        float euler_z = roteobjs[index].LocalRotation.eulerAngles.z;

        Quaternion target = Quaternion.Euler(0, 0, -counts[index] * (360 / rate));

        // Each frame lerps from the current rotation by elapsed/0.1 s of real time, then snaps to
        // the exact target.
        while (diff <= interval) {
            roteobjs[index].LocalRotation = Quaternion.Lerp(roteobjs[index].LocalRotation, target, diff / interval);
            yield return null;
            diff = (Time.realtimeSinceStartup - starttime);
        }
        roteobjs[index].LocalRotation = target;


        //親に渡す
        if (check != null) {
            check(counts);
        }

        yield return null;

        if (!IsAnswer) {
            roteobjs[index].IsColl = true;
        }
    }
}
