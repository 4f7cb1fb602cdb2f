/*
 * Runs stage 5: it sets the start location, plays the opening and butterfly sequences, handles
 * item pickups, and chains the shell, spatula and shelf-lock puzzle to the scroll that ends the
 * stage. IInit attaches handlers to background moves, show and close events, and the shelf lock.
 * Most puzzle steps lock input with EventLock, start a coroutine that waits on a sound or timer,
 * then unlock input and show a text window. Picking up the scroll runs IClear, which starts the
 * clear screen; IClean is hooked to GetClear.OnShow beforehand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using UI;
using AdExtension;
using Malee;
using TweenExtension;
using UnityEngine;
using UnityEngine.UI;

/// <summary>ステージ5の進行管理</summary>
public class Stage05 : BaseGameManager
{
    #region 各クラス用の変数・シリアライズ
    //--------------------------------クラス用変数------------------------------------
    [SerializeField] private Item item;
    [SerializeField] private Bg bg;
    [SerializeField] private BgUpObjects bgup;
    [SerializeField] private ItemUp itemup;
    /// <summary>
    /// Expected value list for the shelf lock, set in the inspector and compared in ShelfLockCheck.
    /// </summary>
    [SerializeField] private List<int> bg07_shelflock_answer;
    //--------------------------------------------------------------------------------

    #endregion

    #region Stage5独自処理
    protected override IEnumerator IInit()
    {
        // Base initialisation runs first, then the start background is set before stagebehavior is
        // initialised with this manager and given the same location.
        yield return base.IInit();
        BgMove("中華風(外)", "中華風(外)");
        stagebehavior.Init(this);
        stagebehavior.SetLocation("中華風(外)");

        //蝶のイベント
        stagebehavior.OnBgMoveNow += (bgtag) =>
        {
            // Locks input as soon as a move to 洋風(中) begins, but only while the session flag is
            // unset.
            if (bgtag == "洋風(中)" && !Session.GetBool("st5_butterfly_event"))
            {
                EventLock(true, true);
            }
        };
        stagebehavior.OnBgMoveFinish += (bgtag) =>
        {
            if (bgtag == "洋風(中)" && !Session.GetBool("st5_butterfly_event"))
            {
                // The flag is set before the event starts, so the butterfly event runs once per
                // session even if the room is entered again.
                Session.SetBool("st5_butterfly_event", true);
                ButterflyShowEvent();
            }
        };

        //ステージクリアアニメあり
        if (fadetime > 0f && clearanima)
        {
            // Prepared under the same condition that IClear checks before calling FadeStart;
            // otherwise IClear calls EventStart directly.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
        //ステージクリア演出前のメソッド実行
        GetClear.OnShow += IClean;

        //イベント処理
        //どのオブジェクトを表示したか
        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        //どのオブジェクトを消したか
        OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);
        //箱のロックの入力確認
        bgup.boxlock.OnCheck += (values) =>
        {
            
        };
        // Before the shelf lock handles a press, an open text window is closed without its sound;
        // the handler always returns true.
        bgup.bg07_shelflock.OnPush += () =>
        {
            //もし文章ウィンドウが出ていたら
            if (GetTextWindow.IsActive)
            {
                //文章を強制的に閉じる。
                GetTextWindow.OnClose_NoSound();
            }
            return true;
        };
        bgup.bg07_shelflock.OnCheck += ShelfLockCheck;
    }

    /// <summary>ステージ開始演出</summary>
    protected override IEnumerator IFadeEnd()
    {
        //ボタンのイベントロック
        EventLock(ToolBarType.All, true);

        //以下にフェードイン完了後に起こしたい処理を記述する
        yield return base.IFadeEnd();

        //BGMを再生する
        AudioController.PlayMusic("outside");

        yield return CoroutineCommon.Wait(0.5f);

        //開始イベント1を表示
        yield return TextWindowEventShow_Stage("開始イベント1");
        // Input is locked again after each awaited step and released only at the end, one frame
        // after the second text.
        EventLock(ToolBarType.All, true);

        //背景画像を違うものに変更
        yield return CameraFade.Trans(0.5f, 1f, () =>
         {
             // The background swap and location change run in the callback passed to
             // CameraFade.Trans.
             BgMove("洋風(外)", "洋風(外)");
             stagebehavior.SetLocation("洋風(外)");
             stagebehavior.ArrowButtonCheck();
             EventLock(ToolBarType.All, true);
         });

        yield return CoroutineCommon.Wait(1f);

        yield return TextWindowEventShow_Stage("開始イベント2");
        EventLock(ToolBarType.All, true);

        yield return null;

        EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// Stage専用 クリーンアップ(パーティクル再生終了後)
    /// </summary>
    IEnumerator IClean(Action action)
    {
        // Hooked to GetClear.OnShow: clears the dust, waits one more frame, then calls the given
        // callback if there is one.
        yield return IDustClean();

        yield return null;

        if (action != null) action();
    }

    /// <summary>ステージクリア演出</summary>
    IEnumerator IClear()
    {
        // After half a second it hides the open up screens, shows the clear text, hides the banner
        // ad and stops the BGM. It then starts the clear screen with or without the fade prepared
        // in IInit.
        yield return CoroutineCommon.Wait(0.5f);

        //開いてるバックのUIを全部隠す
        GetUpScreen.AllClose(false);

        //ボタンのイベントロック
        EventLock(ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("クリア");
        EventLock(ToolBarType.All, true);

        //広告消し
        if (AdManager.Instance != null) AdManager.Instance.BannerHide();

        stagebehavior.BGMStop();

        yield return null;

        //ステージクリアアニメあり
        if (fadetime > 0f && clearanima)
        {
            GetClear.FadeStart();
        }
        else //ステージクリアアニメなし
        {
            GetClear.EventStart();
        }
    }

    /// <summary>Bgに使われているオブジェクトを表示する</summary>
    void OnBgShow(string bgtag)
    {

    }

    /// <summary>
    /// Bgに使われているオブジェクトを非表示する
    /// </summary>
    void OnBgClose(string bgtag)
    {
        // Closing the shelf view after the lock is solved shuts its cover silently, so
        // OnShelfCover opens it again on the next touch.
        if (bgtag == "洋風(中)の棚" && bgup.bg07_shelflock.IsAnswer)
        {
            bgup.bg07_shelf.CoverClose(false);
        }
    }

    /// <summary>BG外のアイテムが出たときに使用</summary>
    /// <param name="itemuptag">アイテム名</param>
    protected override void ItemUpEvent(string itemuptag)
    {
        base.ItemUpEvent(itemuptag);
    }

    /// <summary>BG外のアイテムが消えたときに使用</summary>
    /// <param name="upobjtag">オブジェクト名</param>
    protected override void UpCloseEvent(string upobjtag)
    {
        base.UpCloseEvent(upobjtag);
    }

    #region 移動ボタンが押されたときのティパーとボタンのカラーチェンジ
    /// <summary>移動ボタンをTipperとButtonで切り替える</summary>
    protected override void MoveButtonSwitch()
    {
        //表示している画面のボタンを出せるか判定する。
        stagebehavior.ArrowButtonCheck();
    }
    #endregion

    #region Bg(画像)のイベント
    [Serializable]
    public class Bg
    {
        //「蝶」
        public Animator butterfly;
    }

    /// <summary>蝶を表示するイベント</summary>
    void ButterflyShowEvent()
    {
        //ボタンのイベントロック
        EventLock(true, true);

        StartCoroutine(IButterflyShowEvent());
    }

    
    IEnumerator IButterflyShowEvent()
    {
        // The sequence is text, the zoomed 光る蝶 view, more text, closing the view, then the st5_fly
        // animation with layer 1 at full weight. Input stays locked until ButterflyEventFinish
        // runs.
        yield return CoroutineCommon.Wait(1f);
        yield return TextWindowEventShow_Stage("光る蝶イベント前");
        EventLock(true, true);

        stagebehavior.OnBgUpShow("光る蝶");
        EventLock(true, true);

        yield return TextWindowEventShow_Stage("光る蝶イベント");
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        bg.butterfly.Play("st5_fly");
        bg.butterfly.SetLayerWeight(1, 1f);
    }

    /// <summary>アニメーションのキーフレームから実行</summary>
    public void ButterflyEventFinish()
    {
        StartCoroutine(IButterflyEventFinish());
    }

    IEnumerator IButterflyEventFinish()
    {
        // Waits one frame before releasing the lock and showing the closing text.
        yield return null;

        EventLock(false, true);
        TextWindowShow_Stage("光る蝶イベント終了");
    }

    #endregion

    #region アイテムのイベント
    //--------------------------------アイテム用変数----------------------------------
    [Serializable]
    public class Item
    {
        public BgObjEvent dictionary;
        public BgObjEvent spatula;
        public BgObjEvent scroll;
    }

    //--------------------------------------------------------------------------------

    /// <summary>辞書を入手</summary>
    public void OnGetDictionary()
    {
        //表示をオフにして
        item.dictionary.IsActive = false;

        GetItem.ItemGet("st5_item_dictionary", "辞書", true);
        GetUpScreen.NoEventShow("辞書");
        TextWindowShow_Stage("辞書ゲット");
    }

    /// <summary>へらを入手</summary>
    public void OnGetSpatula()
    {
        //表示をオフにして
        item.spatula.IsActive = false;

        GetItem.ItemGet("st5_item_hera", "へら", true);
        GetUpScreen.NoEventShow("へら");
        TextWindowShow_Stage("へらゲット");
    }

    /// <summary>棚の蓋のタッチ判定</summary>
    public void OnShelfCover()
    {
        //貝が貼り付いてたら
        if (bgup.shells[0].IsRender)
        {
            //そこの棚の拡大を出す
            stagebehavior.OnBgUpShow("棚のロック");
        }
        else if (!bgup.bg07_shelflock.IsAnswer)
        {
            //そこの棚の拡大を出す
            stagebehavior.OnBgUpShow("棚のロックアップ");
        }
        else
        {
            //棚の蓋を開ける
            bgup.bg07_shelf.CoverOpen();
        }
    }

    /// <summary>棚の蓋の拡大のタッチ判定</summary>
    public void OnShelfUpCover()
    {
        //選択しているアイテムがへらなら
        if(GetItem.SelectedItem == "へら")
        {
            //へらを使用済みにする。
            GetItem.ItemUsed("へら");
            //アップ画面内のアイテムを削除する。
            GetUpScreen.RemoveUpObj("へら");

            EventLock(true, true);

            StartCoroutine(IUseSpatula());
        }
        else if(!bgup.shells[0].IsRender)
        {
            //そこの棚の拡大を出す
            stagebehavior.OnBgUpShow("棚のロックアップ");
        }
        else
        {
            TextWindowShow_Stage("貝が引っ付いてる");
        }
    }

    IEnumerator IUseSpatula()
    {
        // Waits for the length of the scrape sound, then hides every shell and unlocks input.
        yield return stagebehavior.IAudioLengthWait("scrape");

        for (int a = 0; a < bgup.shells.Count; a++)
        {
            bgup.shells[a].IsRender = false;
        }

        EventLock(false, true);
        TextWindowShow_Common("貝とる");
    }

    /// <summary>棚のロックの入力回数の確認(成功を「Listで判定」)</summary>
    void ShelfLockCheck(List<int> values)
    {
        //値が一致していたら
        if (MyExtention.ListEqual(values, bg07_shelflock_answer))
        {
            for (int a = 0; a < bgup.shells.Count; a++)
            {
                bgup.shells[a].IsActive = false;
            }
            bgup.bg07_shelflock.Finish();

            //ボタンのイベントロック
            EventLock(true, true);

            StartCoroutine(IShelfLockSuccess());
        }
    }

    IEnumerator IShelfLockSuccess()
    {
        //ボタンのイベントロック
        EventLock(true, true);

        // After the unlock sound, all up views close and the shelf view appears without event; the
        // cover opens half a second later.
        yield return stagebehavior.IAudioLengthWait("lock_open");

        AllBgUpClose();

        stagebehavior.OnBgUpNoEventShow("洋風(中)の棚");

        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        //棚の蓋を開ける
        bgup.bg07_shelf.CoverOpen();
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);

        TextWindowShow_Stage("引き出し開ける");
    }

    /// <summary>巻物を入手</summary>
    public void OnGetScroll()
    {
        //表示をオフにして
        item.scroll.IsActive = false;

        //ボタンのイベントロック
        EventLock(true, true);

        StartCoroutine(IGetScroll());
    }

    IEnumerator IGetScroll()
    {
        AudioController.Play("paper");
        // The scroll view is shown, with false as the second argument, and the clear sequence
        // follows directly.
        stagebehavior.OnBgUpShow("巻物", false);

        EventLock(true, true);

        yield return IClear();
    }

    #endregion

    #region Bgの拡大表示オブジェクトを格納した変数
    /// <summary>
    /// Inspector-serialised group of zoomed-view objects; shells needs the Reorderable list.
    /// </summary>
    [Serializable]
    public class BgUpObjects
    {
        //棚のロック
        public SpriteLock bg07_shelflock;

        //「貝」
        [Reorderable]  //複数個必要なので、必須
        public StageExtension.BgObjEventList shells;

        //棚のロック成功後の棚の蓋オブジェクト
        public ShelfCover bg07_shelf;

        //箱のロック
        public ShelfLock boxlock;
    }
    #endregion

    #region BG拡大の表記オブジェクトを格納した変数
    [Serializable]
    public class ItemUp
    {
    }
    #endregion

    #endregion
}
