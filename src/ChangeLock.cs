/*
 * Runs a swap puzzle: a first tap raises one object, a second tap lowers it and, when a different
 * object was tapped, swaps the two sprites and the matching entries of an order list, then passes
 * that list to OnCheck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Malee;

/// <summary>
/// フリックすると入れ替わる
/// </summary>
public class ChangeLock : MonoBehaviour {

    public event Action<List<int>> OnCheck;

    [SerializeField, Reorderable]
    StageExtension.BgObjEventList contents;
    /// <summary>
    /// Slot i holds the starting index of the item now shown there; OnCheck receives this list
    /// itself.
    /// </summary>
    List<int> orders = new List<int>();
    public bool IsAnswer { get; set; }
    int pre_index = 0;
    bool iscontent_up = false;
    float init_ypos = 0;

    void Awake() {
        IsAnswer = false;
        for (int i = 0; i < contents.Count; i++) {
            orders.Add(i);
        }
        if (contents.Count > 0) {
            // PointReset puts every content back to this height.
            init_ypos = contents[0].LocalPosition.y;
        }
    }


    public void ContentsShow() {
        for (int i = 0; i < contents.Count; i++) {
            contents[i].IsRender = true;
        }
    }

    public void PointReset() {
        for (int i = 0; i < contents.Count; i++) {
            contents[i].LocalPosition = contents[i].LocalPosition.SetY(init_ypos);
        }
    }

    public void OnContents(int index) {

        if (IsAnswer) return;

        if (!iscontent_up) {
            iscontent_up = true;
            pre_index = index;
            contents[pre_index].LocalPosition += Vector3.up * 0.2f;
        } else {
            iscontent_up = false;
            contents[pre_index].LocalPosition += Vector3.down * 0.2f;

            // A second tap on the raised object only lowers it. Example: orders 0,1,2 with taps on
            // 1 then 2 become 0,2,1.
            if(pre_index != index) {
                var tmp = contents[pre_index].sprite;
                contents[pre_index].sprite = contents[index].sprite;
                contents[index].sprite = tmp;

                var tmp_int = orders[pre_index];
                orders[pre_index] = orders[index];
                orders[index] = tmp_int;

                if (this.OnCheck != null)
                    OnCheck(orders);
            }
        }
    }
}
