/*
 * Cycles each button's color through a shared color list on every tap and passes the per-button
 * color indices to OnCheck.
 */
using System.Collections.Generic;
using UnityEngine;
using Malee;

/// <summary>
/// 色指定の南京錠
/// </summary>
public class ColorLock : MonoBehaviour {

    public event StageExtension.PushedKeyCheck OnCheck;
    [SerializeField, Reorderable]
    private StageExtension.ColorList colors;
    [SerializeField, Reorderable]
    private StageExtension.ButtonSpriteList buttons;


    private List<int> pushkeys = new List<int>();
    public bool IsAnswer { get; set; }


    private void Awake() {
        for (int i = 0; i < buttons.Count; i++) {
            pushkeys.Add(0);
        }
    }


    public void OnButtonTap(int index) {
        if (IsAnswer) return;
        if (SingletonMonoBehaviour<AudioController>.Instance != null) AudioController.Play("Key_btn");

        // With three colors a button's index goes 0, 1, 2, 0; every index starts at 0 from Awake.
        pushkeys[index] = pushkeys[index] < colors.Count - 1 ? pushkeys[index] + 1 : 0;
        buttons[index].color = colors[pushkeys[index]];

        if (this.OnCheck != null)
            OnCheck(pushkeys);
    }
}
