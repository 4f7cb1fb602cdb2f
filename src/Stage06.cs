/*
 * Runs stage 6: it sets the start location, plays a shaking intro and then moves to another
 * background. It also handles the seal, box lock, shovel, wooden box lock and poker puzzles,
 * ending with the letter and the clear screen. IInit attaches the show and close handlers and both
 * lock checks. Each puzzle step locks input with EventLock, and a coroutine, or a tween or
 * animation callback such as SealTopTweenFinish, releases it after a sound or timer and shows
 * text. Two dig spots, bgup.soil and bgup.bg07_soil, share the shovel, and their finished states
 * decide when it is used up and what touches do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using UnityEngine;
using UnityEngine.UI;
using Malee;
using TweenExtension;
using UI;
using AdExtension;

/// <summary>ステージ6の進行管理</summary>
public class Stage06 : BaseGameManager
{
    #region 各クラス用の変数・シリアライズ
    //--------------------------------クラス用変数------------------------------------
    [SerializeField] private Item item;
    [SerializeField] private Bg bg;
    [SerializeField] private BgUpObjects bgup;
    [SerializeField] private ItemUp itemup;
    /// <summary>
    /// Expected value lists for the two locks, set in the inspector and compared in BoxLockCheck
    /// and WoodBoxLockCheck.
    /// </summary>
    [SerializeField] private List<int> boxlock_answer;
    [SerializeField] private List<int> woodboxlock_answer;
    //--------------------------------------------------------------------------------
    #endregion

    #region Stage6独自処理
    protected override IEnumerator IInit()
    {
        yield return base.IInit();
        BgMove("洋風(中)", "洋風(中)");
        stagebehavior.Init(this);
        stagebehavior.SetLocation("洋風(中)");

        //ステージクリアアニメあり
        if (fadetime > 0f && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
        //ステージクリア演出前のメソッド実行
        GetClear.OnShow += IClean;

        //イベント処理
        //どのオブジェクトを表示したか
        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        //どのオブジェクトを消したか
        OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);
        //箱のロックボタンが押されたときの演出
        bgup.boxlock.OnPushButton += () =>
        {
            
        };
        //ロックの入力回数一致で
        bgup.boxlock.OnCheck += BoxLockCheck;
        //木箱のロックの入力確認
        bgup.woodboxlock.OnCheck += WoodBoxLockCheck;
    }

    /// <summary>ステージ開始演出</summary>
    protected override IEnumerator IFadeEnd()
    {
        // The dust is turned on before the fade ends; ShakeAnimaFinish stops it, and it is hidden
        // during the later background change.
        MyExtention.SetActive(bg.dust, true, false);
        //ボタンのイベントロック
        EventLock(ToolBarType.All, true);

        //以下にフェードイン完了後に起こしたい処理を記述する
        yield return base.IFadeEnd();

        //BGMを再生する
        AudioController.PlayMusic("inside");
        AudioController.Play("gogogo");

        yield return CoroutineCommon.Wait(0.5f);

        //開始イベント1を表示
        yield return TextWindowEventShow_Stage("開始イベント1");
        EventLock(ToolBarType.All, true);

        yield return CoroutineCommon.Wait(0.5f);

        // Enabling the Animator starts the shake. Input stays locked after this method ends and is
        // only released at the end of IShakeAnimaFinish.
        bg.shake.enabled = true;

        //開始イベント2を表示
        yield return TextWindowEventShow_Stage("開始イベント2");
        EventLock(ToolBarType.All, true);

        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Stop("gogogo", 0.2f);
        bg.shake.Play("stop");
    }

    /// <summary>
    /// Stage専用 クリーンアップ(パーティクル再生終了後)
    /// </summary>
    IEnumerator IClean(Action action)
    {
        yield return IDustClean();

        yield return null;

        if (action != null) action();
    }

    /// <summary>ステージクリア演出</summary>
    IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        //開いてるバックのUIを全部隠す
        AllBgUpClose();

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
        // Only the first matching tag acts. Closing a solved box view shuts its cover silently,
        // closing an unsolved lock view calls that lock's Init, and closing the soil view after
        // digging shuts the wooden box cover.
        if (bgtag == "中華風(内)の箱" && bgup.boxlock.IsAnswer)
        {
            bgup.boxcover.CoverClose(false);
        }
        else if (bgtag == "中華風(内)の箱のロック" && !bgup.boxlock.IsAnswer)
        {
            bgup.boxlock.Init();
        }
        else if (bgtag == "木箱ロック" && !bgup.woodboxlock.IsAnswer)
        {
            bgup.woodboxlock.Init();
        }
        else if (bgtag == "洋風(中)の土" && bgup.bg07_soil.IsFinished)
        {
            bgup.woodbox.CoverClose(false);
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

    /// <summary>アニメーションのキーフレームから実行</summary>
    public void ShakeAnimaFinish()
    {
        bg.dust.Stop();
        StartCoroutine(IShakeAnimaFinish());
    }

    IEnumerator IShakeAnimaFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("開始イベント3");
        EventLock(ToolBarType.All, true);

        //背景画像を違うものに変更
        yield return CameraFade.Trans(1f, 1f, () =>
         {
             // The dust is hidden and the location changed inside the fade callback; the toolbar
             // stays locked until the final EventLock(false).
             MyExtention.SetActive(bg.dust, false, false);
             BgMove("洋風(外)", "洋風(外)");
             stagebehavior.SetLocation("洋風(外)");
             stagebehavior.ArrowButtonCheck();
             EventLock(ToolBarType.All, true);
         });

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("開始イベント4");
        EventLock(ToolBarType.All, true);

        yield return null;

        EventLock(ToolBarType.All, false);
    }

    #region Bg(画像)のイベント
    [Serializable]
    public class Bg
    {
        //ステージ開始直後の砂埃
        public ParticleSystem dust;
        //揺れるアニメーション
        public Animator shake;
        //「洋風(中)の土」
        public BgObjEvent bg07_soil;
    }

    #endregion

    #region アイテムのイベント
    //--------------------------------アイテム用変数----------------------------------
    [Serializable]
    public class Item
    {
        public BgObjEvent seal;
        public BgObjEvent scop;
        public BgObjEvent poker;
        public BgObjEvent box;
        [Reorderable]  //複数個必要なので、必須
        public StageExtension.BgObjEventList clocks;
    }

    //--------------------------------------------------------------------------------

    /// <summary>印鑑を入手</summary>
    public void OnGetSeal()
    {
        //表示をオフにして
        item.seal.IsActive = false;

        GetItem.ItemGet("st6_item_inkankey", "印鑑", true);
        GetUpScreen.NoEventShow("印鑑");
        TextWindowShow_Stage("印鑑ゲット");
    }

    /// <summary>分解印鑑を入手</summary>
    public void OnSeal()
    {
        GetItem.ItemUsed("印鑑");

        // The seal is split into two items, and only the top half passes true as the third
        // argument.
        GetItem.ItemGet("st6_item_inkan_key", "印鑑上", true);
        GetItem.ItemGet("st6_item_inkan_inkan", "印鑑下", false);
        GetUpScreen.NoEventShow("印鑑分解");

        GetUpScreen.RemoveUpObj("印鑑");

        TextWindowShow_Stage("印鑑分解ゲット");
    }

    /// <summary>上印鑑使用判定</summary>
    public void OnUseSealTop()
    {
        if(GetItem.SelectedItem == "印鑑上")
        {
            GetItem.ItemUsed("印鑑上");
            GetUpScreen.RemoveUpObj("印鑑上");

            EventLock(true, true);

            // The key is shown with its collider off and its tween played forward;
            // SealTopTweenFinish releases the lock afterwards.
            bgup.boxkey.IsRender = true;
            bgup.boxkey.IsColl = false;
            AudioController.Play("lock_open");
            bgup.boxkey.PlayForward();
        }
    }

    /// <summary>印鑑を差し込むアニメーションの終了後に呼び出されるメソッド</summary>
    public void SealTopTweenFinish()
    {
        StartCoroutine(ISealTopTweenFinish());
    }

    IEnumerator ISealTopTweenFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);
        TextWindowShow_Stage("箱に鍵使用");
    }

    /// <summary>箱のロックの入力回数の確認(成功を「Listで判定」)</summary>
    void BoxLockCheck(List<int> values)
    {
        //印鑑の上を装着していないとロック画面は開けない
        if (values.Count < boxlock_answer.Count || !bgup.boxkey.IsRender)
        {
            return;
        }

        //値が一致していたら
        if (MyExtention.ListEqual(values, boxlock_answer))
        {
            bgup.box_lockcover.IsActive = false;
            bgup.boxlock.Finish();

            //ボタンのイベントロック
            EventLock(true, true);

            StartCoroutine(IBoxLockSuccess());
        }
        else
        {
            bgup.boxlock.Error();
            TextWindowShow_Common("不正解");
        }
    }

    IEnumerator IBoxLockSuccess()
    {
        // Waits for the unlock sound, closes the up view, then opens the box cover after half a
        // second.
        yield return stagebehavior.IAudioLengthWait("lock_open");

        OnBgUpClose();

        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        //箱の蓋を開ける
        bgup.boxcover.CoverOpen();
        EventLock(false, true);

        TextWindowShow_Common("開いた");
    }

    /// <summary>スコップを入手</summary>
    public void OnGetScop()
    {
        //表示をオフにして
        item.scop.IsActive = false;

        GetItem.ItemGet("st6_item_scoop", "スコップ", true);
        GetUpScreen.NoEventShow("スコップ");
        TextWindowShow_Stage("スコップゲット");
    }

    /// <summary>スコップの判定部分</summary>
    public void OnUseScop()
    {
        // If this spot is already dug, touching it picks up the clock.
        if(bgup.soil.IsFinished)
        {
            OnGetClock();
        }
        else if (GetItem.SelectedItem == "スコップ")
        {
            // The shovel is fully used only when bg.bg07_soil is no longer rendered, meaning the
            // other spot is dug; otherwise ItemUsedToFrame is called.
            if (!bg.bg07_soil.IsRender)
            {
                GetItem.ItemUsed("スコップ");
                GetUpScreen.RemoveUpObj("スコップ");
            }
            else
            {
                GetItem.ItemUsedToFrame("スコップ");
            }

            EventLock(true, true);

            AudioObject au = AudioController.Play("shovel");
            // The dig tween lasts as long as the shovel sound, or 0.5 s when Play returns null.
            bgup.soil.interval = au == null ? 0.5f : au.clipLength;
            bgup.soil.Play();
        }
        else if(bgup.soil.IsFinished)
        {
            OnGetClock();
        }
        else
        {
            TextWindowShow_Common("埋まってる");
        }
    }

    /// <summary>スコップ使用後用</summary>
    public void SoilTweenFinish()
    {
        StartCoroutine(ISoilTweenFinish());
    }

    IEnumerator ISoilTweenFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);
        TextWindowShow_Stage("スコップ使用後");
    }

    void OnGetClock()
    {
        // Every entry in clocks is deactivated together for the single clock item.
        for (int a = 0; a < item.clocks.Count; a++)
        {
            item.clocks[a].IsActive = false;
        }

        GetItem.ItemGet("st6_item_clock", "時計", true);
        GetUpScreen.NoEventShow("時計");
        TextWindowShow_Stage("時計ゲット");
    }

    /// <summary>「木箱の本体」タッチ判定</summary>
    public void OnWoodBox()
    {
        //木箱のロックが開いていたら
        if(bgup.woodboxlock.IsAnswer)
        {
            //ふたを開く
            bgup.woodbox.CoverOpen();
        }
        else
        {
            //木箱のロック
            stagebehavior.OnBgUpShow("木箱ロック");
        }
    }

    /// <summary>「洋風(中)の土」タッチ判定</summary>
    public void OnBg07_Soil()
    {
        if(GetItem.SelectedItem == "スコップ")
        {
            // Mirrors OnUseScop for the spot outside the background. It hides bg.bg07_soil, turns
            // off the collider of bgup.bg07_soil, closes the wooden box cover silently and digs;
            // the shovel is fully used only if bgup.soil is already finished.
            bg.bg07_soil.IsRender = false;

            if(bgup.soil.IsFinished)
            {
                GetItem.ItemUsed("スコップ");
                GetUpScreen.RemoveUpObj("スコップ");
            }
            else
            {
                GetItem.ItemUsedToFrame("スコップ");
            }

            EventLock(true, true);

            bgup.bg07_soil.IsColl = false;
            bgup.woodbox.CoverClose(false);

            AudioObject au = AudioController.Play("shovel");
            bgup.bg07_soil.interval = au == null ? 0.5f : au.clipLength;
            bgup.bg07_soil.Play();
        }
        else if(bg.bg07_soil.IsRender)
        {
            // Without the shovel, the text appears only while the soil is still rendered.
            TextWindowShow_Common("埋まってる");
        }
    }

    public void Bg07_SoliTweenFinish()
    {
        StartCoroutine(IBg07_SoliTweenFinish());
    }

    IEnumerator IBg07_SoliTweenFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);
        TextWindowShow_Stage("bg7土消える");
    }

    /// <summary>木箱のロック確認メソッド</summary>
    void WoodBoxLockCheck(List<int> values)
    {
        //木箱のロックの値が一致したら
        if(MyExtention.ListEqual(values, woodboxlock_answer))
        {
            bgup.woodboxlock.Finish();

            //ボタンのイベントロック
            EventLock(true, true);

            StartCoroutine(IWoodBoxLockSuccess());
        }
        else
        {
            bgup.woodboxlock.Error();
            TextWindowShow_Common("不正解");
        }
    }

    IEnumerator IWoodBoxLockSuccess()
    {
        // Waits for the unlock sound, closes the up view, and opens the wooden box half a second
        // later before unlocking input.
        yield return stagebehavior.IAudioLengthWait("lock_open");

        OnBgUpClose();

        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        bgup.woodbox.CoverOpen();
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);

        TextWindowShow_Stage("木箱開ける");
    }

    /// <summary>焚火に使われている炭</summary>
    public void OnCharcoal()
    {
        AudioController.Play("wood");
        // The charcoal plays a sound and disappears; no item is given.
        bgup.charcoal.IsActive = false;
    }

    /// <summary>火かき棒を入手</summary>
    public void OnGetPoker()
    {
        //表示をオフにして
        item.poker.IsActive = false;

        GetItem.ItemGet("st6_item_hikakibou", "火かき棒", true);
        GetUpScreen.NoEventShow("火かき棒");
        TextWindowShow_Stage("火かき棒ゲット");
    }

    /// <summary>火かき棒使用</summary>
    public void OnUsePoker()
    {
        if(GetItem.SelectedItem == "火かき棒")
        {
            // The box object is hidden and the poker used up; IUsePoker then gives つづら, opens its
            // cover in the item view and continues into IGetLetter.
            item.box.IsActive = false;

            GetItem.ItemUsed("火かき棒");
            GetUpScreen.RemoveUpObj("火かき棒");

            EventLock(true, true);

            StartCoroutine(IUsePoker());
        }
        else
        {
            TextWindowShow_Common("届かない");
        }
    }

    /// <summary>火かき棒使用演出</summary>
    IEnumerator IUsePoker()
    {
        yield return stagebehavior.IAudioLengthWait("box_put");

        GetItem.ItemGet("st6_item_box", "つづら", true);
        GetUpScreen.NoEventShow("つづら");
        EventLock(true, true);
        yield return TextWindowEventShow_Stage("つづらゲット");
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        //つづらの蓋を開ける
        itemup.box.CoverOpen();
        yield return CoroutineCommon.Wait(0.5f);
        yield return IGetLetter();
    }

    /// <summary>手紙を入手</summary>
    public void OnGetLetter()
    {
        // Both this method and IUsePoker reach IGetLetter, which shows the letter and runs IClear.
        StartCoroutine(IGetLetter());
    }

    IEnumerator IGetLetter()
    {
        GetUpScreen.NoEventShow("手紙");
        //イベントのロック
        EventLock(true, true);

        yield return IClear();
    }

    /// <summary>土を掘る前に調べるテキストウィンドウの表示</summary>
    public void Bg07_SoilTextShowEvent()
    {
        if(!bgup.bg07_soil.IsFinished)
        {
            // The examine text shows only before the outside soil has been dug.
            TextWindowShow_Stage("洋風(中)の土");
        }
    }

    /// <summary>ローマ字のある看板を調べる</summary>
    public void SignTextWindow()
    {
        // The sign text shows only while the first clock object is still active, that is, before
        // the clock is taken.
        if (item.clocks[0].IsActive)
        {
            TextWindowShow_Common("洋風(外)のローマ字表");
        }
    }

    #endregion

    #region Bgの拡大表示オブジェクトを格納した変数
    [Serializable]
    public class BgUpObjects
    {
        //箱の鍵
        public TweenObject boxkey;
        //箱のロックボタン
        public ShelfLock boxlock;
        //箱のロックのカバー
        public BgObjEvent box_lockcover;
        //箱の蓋
        public BoxCover boxcover;
        //掘る部分
        public SpriteGroupTweenAlpha soil;
        //BGの外にある掘ったところ
        public SpriteGroupTweenAlpha bg07_soil;
        //木箱のロック
        public SpriteLock woodboxlock;
        //木箱の蓋
        public BoxCover woodbox;
        /// <summary>
        /// Its IsActive is turned off by OnCharcoal.
        /// </summary>
        public BgObjEvent charcoal;
    }
    #endregion

    #region BG拡大の表記オブジェクトを格納した変数
    [Serializable]
    public class ItemUp
    {
        /// <summary>
        /// Lid of the つづら in the item view, opened by IUsePoker.
        /// </summary>
        public BoxCover box;
    }
    #endregion

    #endregion
}
