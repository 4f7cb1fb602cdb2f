/*
 * Scrolls the main texture of one of several renderers by one slot per tap and reports the tap
 * counts when each move ends. Awake collects the materials and works out the slot width from the
 * first material's texture. TexMove records which material to move and its target, and Update
 * interpolates the offset toward that target on later frames. The istap flag blocks new taps while
 * a move runs, and Finish freezes both input and animation through IsAnswer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Malee;

public class Cylinder : MonoBehaviour
{
    #region 型
    enum LoopType
    {
        ToptoBottom,
        BottomtoTop,
        LefttoRight,
        RighttoLeft
    }
    #endregion

    #region 変数
    List<Material> mats = new List<Material>();
    /// <summary>
    /// One tap count per renderer, each starting at 0; this same list object is handed to OnCheck.
    /// </summary>
    List<int> counts = new List<int>();
    [SerializeField]
    private LoopType looptype;
    [SerializeField]
    private int contents;
    [SerializeField]
    private float interval;
    [SerializeField]
    private List<Renderer> renders;
    Vector2 offset;
    Vector2 current;
    Vector2 target;
    int indexer;
    bool istap;
    float uv;
    float starttime;
    #endregion

    #region イベント
    /// <summary>ボタンが押されたとき</summary>
    public event Action OnPush;

    /// <summary>回転が終わったとき(現在の状態を返す)</summary>
    public event Action<List<int>> OnCheck;
    #endregion

    #region プロパティ
    public bool IsAnswer
    {
        get; private set;
    }
    #endregion

    #region メソッド
    /// <summary>代入処理</summary>
    void Awake()
    {
        for (int a = 0; a < renders.Count; a++)
        {
            counts.Add(0);
            if (renders[a] != null)
            {
                mats.Add(renders[a].material);
            }
        }

        if (mats[0] != null)
        {
            int bg = mats[0].mainTexture.width;
            float width = (float)bg / contents;
            // uv is one slot as a fraction of the texture width, which reduces to 1/contents: a
            // 512-pixel texture with contents 4 gives width 128 and uv 0.25.
            uv = width / bg;
        }

        // Only RighttoLeft gives offset a nonzero step; for the other loop types offset stays (0,
        // 0), so every target is zero.
        if(looptype == LoopType.RighttoLeft)
        {
            offset.x = -uv;
        }
    }

    /// <summary>指定したシリンダーのテクスチャを1つ分回す</summary>
    /// <param name="index">配列</param>
    public void TexMove(int index)
    {
        if(istap || IsAnswer)
        {
            return;
        }

        //押されたことを通知する
        if(OnPush != null)
        {
            OnPush();
        }

        AudioController.Play("btn");

        indexer = index;
        // Counts cycle through 1..contents and never return to 0: with contents 4 the sequence is
        // 0→1→2→3→4→1.
        counts[index] = counts[index] <= contents - 1 ? counts[index] + 1 : 1;
        current = mats[indexer].mainTextureOffset;
        target = offset * (counts[indexer]);
        starttime = Time.timeSinceLevelLoad;
        istap = true;
    }

    /// <summary>tapが入ってイベントが実行行動に入って、継続的なイベント処理を行う</summary>
    void Update()
    {
        if (!istap || IsAnswer)
        {
            return;
        }

        float progress = Time.timeSinceLevelLoad - starttime;
        Vector2 pos = Vector2.Lerp(current, target, (progress / interval));

        if(progress < interval)
        {
            mats[indexer].SetTextureOffset("_MainTex", pos);
        }
        else
        {
            // An offset of ±1 is a whole texture width, so it snaps to 0; after count 4 gives x =
            // -1, the next tap moves from 0 to -0.25.
            if (target.x <= -1f || target.x >= 1f)
            {
                target.x = 0f;
            }
            mats[indexer].SetTextureOffset("_MainTex", target);
            istap = false;

            if (OnCheck != null)
            {
                OnCheck(counts);
            }
        }
    }

    public void Finish()
    {
        IsAnswer = true;
    }

    #endregion
}
