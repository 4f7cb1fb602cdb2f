/*
 * Runs a stage in which the player builds a raft beside a geyser: opening dialogue and ship memo,
 * the geyser intro, photo and rope ladder pickups, a bag combination lock, and five raft parts.
 * Each part pickup hides the scene object, shows its close-up copy, flies that copy into the item
 * box with IGetShipParts, then calls the Ship's matching Get method. The Ship's finish event for
 * that part either unlocks input and shows a message or, once the Ship reports complete, starts
 * the raft ending. One-time events are guarded by Session flags, and EventLock blocks input around
 * each scripted step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TweenExtension;
using CoroutineExtension;
using EscapeSystem;
using Malee;

public class Stage08 : BaseGameManager
{
    /// <summary>
    /// Scene objects the player can pick up; shipmemos and photos are groups that are all hidden
    /// together when collected.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        [Reorderable]
        public StageExtension.BgObjEventList shipmemos = null;
        [Reorderable]
        public StageExtension.BgObjEventList photos = null;
        public BgObjEvent oar = null;
        public BgObjEvent photo_2 = null;
        public BgObjEvent wood = null;
        public BgObjEvent support = null;
        public BgObjEvent rope = null;
        public BgObjEvent ropeladder = null;
        public BgObjEvent sail = null;
    }

    /// <summary>
    /// Background objects changed by the story: the geyser, the ladder placed at the waterfall, and
    /// the raft and second geyser faded in for the ending.
    /// </summary>
    [System.Serializable]
    public class Bg
    {
        public BgObjEvent geyser = null;
        public BgObjEvent ropeladder = null;
        public SpriteGroupTweenAlpha ikada = null;
        public SpriteGroupTweenAlpha geyser2 = null;
    }

    /// <summary>
    /// Objects inside close-up views: the Ship that collects parts, the bag lock and cover, and the
    /// close-up copies of parts that fly into the item box.
    /// </summary>
    [System.Serializable]
    public class BgUpObjects
    {
        public Ship ship = null;
        public SpriteLock baglock = null;
        public BagCover bag = null;
        public BgObjEvent oar = null;
        public BgObjEvent support = null;
        public BgObjEvent rope = null;
        public BgObjEvent wood = null;
        public BgObjEvent sail = null;
    }

    [SerializeField] private Item item = null;
    [SerializeField] private Bg bg = null;
    [SerializeField] private BgUpObjects bgup = null;

    // UI
    private UIShip uiship;

    // 時間差用
    private float starttime;

    /// <summary>
    /// Digit sequence the bag lock must match, compared with the lock's values in BagLockCheck.
    /// </summary>
    [SerializeField] private List<int> baglock_answer;

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("間欠泉", "間欠泉");

        stagebehavior.Init(this);

        // OnBgMoveFinish drops the photo the first time a background move finishes on the 和風(中)
        // tag.
        stagebehavior.SetLocation("和風(中)");
        stagebehavior.OnBgMoveFinish += OnBgMoveFinish;

        // With a fade time and clear animation, the clear screen is prepared to fade and then run
        // its EventStart.
        if (fadetime > 0.0f && clearanima)
        {
            GetClear.FadeInit
            (
                fadetime,
                GetClear.EventStart
            );
        }

        // IClean runs the dust-cleaning effect and calls the clear screen's callback only after it
        // ends.
        GetClear.OnShow += IClean;

        OnBgShowEvent += (string bgtag) => { OnBgShow(bgtag); };
        OnBgCloseEvent += (string bgtag) => { OnBgClose(bgtag); };

        uiship = GetToolBar.GetComponent<UIShip>();

        // BagLockCheck receives the lock's digits each time the lock checks them.
        bgup.baglock.OnCheck += BagLockCheck;
    }

    protected override IEnumerator IFadeEnd()
    {
        // Toolbar input stays locked through the whole opening; the lock is set again after each
        // step so it holds until the geyser intro ends.
        EventLock(UI.ToolBarType.All, true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("inside");
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("開始イベント1");
        EventLock(UI.ToolBarType.All, true);

        // メモげっと
        stagebehavior.OnBgUpNoEventShow("間欠泉のバッグ");
        EventLock(UI.ToolBarType.All, true);

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("開始イベント2");
        EventLock(UI.ToolBarType.All, true);

        // The opening ends by handing out the ship memo, whose coroutine then runs the geyser
        // intro.
        yield return OnGetShipMemo();
    }

    private IEnumerator IClean(System.Action action)
    {
        // お掃除演出
        yield return IDustClean();
        yield return null;

        if (null != action)
        {
            action();
        }
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Clear
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    private IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        AllBgUpClose();
        EventLock(UI.ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("クリア");
        EventLock(UI.ToolBarType.All, true);

        if (null != AdManager.Instance)
        {
            AdManager.Instance.BannerHide();
        }
        stagebehavior.BGMStop();

        // クリアアニメーション後半
        yield return null;
        if (fadetime > 0.0f && clearanima)
        {
            GetClear.FadeStart();
        }
        else
        {
            GetClear.EventStart();
        }
    }



    #region メソッド

    private void OnBgShow(string bgtag)
    {
        // On the first background show, whatever its tag, the flag is set and the memo close-up
        // removed; after that, showing the bag with a solved lock calls CoverClose(false) on its
        // cover.
        if (!Session.GetBool("st8_memos_up"))
        {
            Session.SetBool("st8_memos_up", true);
            BgUpRemove("メモと設計図");
        }
        else if (bgtag == "間欠泉のバッグ" && bgup.baglock.IsAnswer)
        {
            bgup.bag.CoverClose(false);
        }
    }

    private void OnBgClose(string bgtag)
    {

    }

    protected override void ItemUpEvent(string itemuptag)
    {
        base.ItemUpEvent(itemuptag);
    }

    protected override void UpCloseEvent(string upobjtag)
    {
        base.UpCloseEvent(upobjtag);
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    private void OnBgMoveFinish(string bgtag)
    {
        // 写真
        if (bgtag == "和風(中)" && !Session.GetBool("st8_bg09_photoget"))
        {
            Session.SetBool("st8_bg09_photoget", true);
            EventLock(true, true);
            item.photo_2.AnimaPlay("down", 0);
        }
    }

    public void OnGetPhoto()
    {
        // Any photo pickup from the group hides the whole group.
        for(int i = 0; i < item.photos.Count; i++)
        {
            item.photos[i].IsActive = false;
        }

        // photo_2 still in the scene means this is the first photo, giving 写真1; if it was already
        // taken, 写真2枚 is used up and replaced by 写真3枚.
        if (item.photo_2.IsActive)
        {
            GetItem.ItemGet("st8_item_photo_1", "写真1", true);
            stagebehavior.OnBgUpShow("写真1");
            TextWindowShow_Stage("写真1ゲット");
        }
        else
        {
            GetItem.ItemUsed(new string[] { "写真2枚" });
            GetItem.ItemGet("st8_item_photo_3", "写真3枚", true);
            stagebehavior.OnBgUpShow("写真3枚");
            TextWindowShow_Stage("写真3枚ゲット");
        }
    }

    public Coroutine OnGetShipMemo()
    {
        // メモを非表示にする
        for (int i = 0; i < item.shipmemos.Count; i++)
        {
            item.shipmemos[i].IsActive = false;
        }

        // メモをゲットした事にする
        GetItem.ItemGet("st8_item_memo", "メモ", true);
        // Shows the blueprint icon in place of the toolbar's item box.
        uiship.IsActive = true;

        stagebehavior.OnBgUpShow("メモと設計図");
        EventLock(UI.ToolBarType.All, true);

        // Returned so IFadeEnd can wait for the whole geyser intro.
        return StartCoroutine(IGetShipMemo());
    }

    private IEnumerator IGetShipMemo()
    {
        yield return TextWindowEventShow_Stage("メモと設計図ゲット後");

        // アップを閉じる
        AllBgUpClose();
        EventLock(UI.ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("間欠泉イベント前1");
        EventLock(UI.ToolBarType.All, true);

        AudioController.Play("bukubuku");
        // The geyser is first shown with a bubbling sound, then after the next dialogue switched
        // to animation and played from its first event.
        bg.geyser.IsRender = true;
        yield return CoroutineCommon.Wait(1);

        yield return TextWindowEventShow_Stage("間欠泉イベント前2");
        EventLock(UI.ToolBarType.All, true);

        bg.geyser.IsAnima = true;

        AudioController.Stop("bukubuku", 0.2f);
        AudioController.Play("geyser");

        bg.geyser.AnimaPlay("firstevent", 0);
    }

    public void GeyserAnimaFinish()
    {
        StartCoroutine(IGeyserAnimaFinish());
    }

    private IEnumerator IGeyserAnimaFinish()
    {
        // The oar thrown up by the geyser appears, and input is unlocked only after the dialogue
        // that follows.
        item.oar.IsActive = true;

        yield return null;
        EventLock(UI.ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("間欠泉アニメーション後");

        yield return null;
        EventLock(UI.ToolBarType.All, false);
    }

    /// <summary>
    /// Flies a close-up part to the last item box slot while shrinking it to nothing, then shows
    /// the raft blueprint and calls action, which the callers pass as the Ship's Get method for
    /// that part.
    /// </summary>
    private IEnumerator IGetShipParts(BgObjEvent parts, System.Action action)
    {
        AudioController.Play("get");
        yield return CoroutineCommon.Wait(0.75f);

        // diff counts from the pickup that set starttime, so rate rises from 0 to 1 over four
        // seconds; after the 0.75 s wait, rate is about 0.75 / 4 ≈ 0.19 per frame, and from 4 s on
        // it is 1 and the part jumps to the target.
        var diff = Time.timeSinceLevelLoad - starttime;
        const float interval = 4.0f;

        // Scale Position
        var ui_camera = GetUIManager.GetUICamera.cachedCamera;
        // The item box position goes from world to screen through the UI camera, then back to
        // world through the background camera, keeping the part's own z.
        var ui_screen = ui_camera.WorldToScreenPoint(GetItem.GetLastBoxTransform().position);
        var pos_target = GetCameraCon.GetBgCamera.ScreenToWorldPoint(ui_screen);
        pos_target.z = parts.Position.z;
        var scale_target = Vector3.zero;

        var rate = Mathf.Clamp01(diff / interval);

        var target_length = Mathf.Abs(Vector3.Distance(parts.Position, pos_target));

        // Stops within 0.2 units of the target or once the scale's x reaches zero; both are then
        // set exactly.
        while (target_length > 0.2f)
        {
            target_length = Mathf.Abs(Vector3.Distance(parts.Position, pos_target));
            rate = Mathf.Clamp01(diff / interval);

            parts.Position = Vector3.Lerp(parts.Position, pos_target, rate);
            parts.LocalScale = Vector3.Lerp(parts.LocalScale, scale_target, rate);

            diff = Time.timeSinceLevelLoad - starttime;
            yield return null;

            if (parts.LocalScale.x <= 0)
            {
                break;
            }
        }

        parts.Position = pos_target;
        parts.LocalScale = scale_target;

        // The close-up copy is hidden once it arrives.
        parts.IsActive = false;

        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnBgUpShow("イカダ設計図");
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        if (null != action)
        {
            action();
        }
    }

    public void OnGetOar()
    {
        // Every part pickup follows the same steps: hide the scene object, show the close-up copy,
        // record starttime for IGetShipParts, lock input and subscribe to the Ship's finish event
        // for that part.
        item.oar.AnimaStop();
        item.oar.IsActive = false;

        bgup.oar.IsActive = true;
        starttime = Time.timeSinceLevelLoad;

        EventLock(true, true);

        bgup.ship.OnOarFinish += ()
        => 
        {
            // Until the Ship reports complete, each finish unlocks input and shows that part's
            // message; the part that completes the raft runs PartsComplete instead.
            if (!bgup.ship.IsComplete)
            {
                EventLock(false, true);
                TextWindowShow_Stage("オールゲット");
            }
            else
            {
                PartsComplete();
            }
        };

        StartCoroutine(IGetShipParts(bgup.oar, bgup.ship.GetOar));
    }

    public void Photo2_AnimaFinish()
    {
        StartCoroutine(IPhoto2_AnimaFinish());
    }

    private IEnumerator IPhoto2_AnimaFinish()
    {
        // Half a second after the photo lands, input is unlocked and its message shown.
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);
        TextWindowShow_Stage("写真落ちてくる");
    }

    public void OnGetPhoto2()
    {
        item.photo_2.IsActive = false;

        // Mirrors OnGetPhoto: photos[0] still active means the group is still in the scene, so
        // this pickup gives 写真2枚; otherwise 写真1 is used up and 写真3枚 given.
        if (item.photos[0].IsActive)
        {
            GetItem.ItemGet("st8_item_photo_2", "写真2枚", true);
            stagebehavior.OnBgUpShow("写真2枚");

            TextWindowShow_Stage("写真2枚ゲット");
        }
        else
        {
            GetItem.ItemUsed(new string[] { "写真1" });
            GetItem.ItemGet("st8_item_photo_3", "写真3枚", true);
            stagebehavior.OnBgUpShow("写真3枚");

            TextWindowShow_Stage("写真3枚ゲット");
        }
    }

    public void OnGetWoodBase()
    {
        item.wood.IsActive = false;

        bgup.wood.IsActive = true;
        starttime = Time.timeSinceLevelLoad;

        EventLock(true, true);

        bgup.ship.OnWoodBaseFinish += ()
        =>
        {
            if (!bgup.ship.IsComplete)
            {
                EventLock(false, true);
                TextWindowShow_Stage("土台ゲット");
            }
            else
            {
                PartsComplete();
            }
        };
        StartCoroutine(IGetShipParts(bgup.wood, bgup.ship.GetWoodBase));
    }

    public void OnGetSupport()
    {
        item.support.IsActive = false;

        bgup.support.IsActive = true;
        starttime = Time.timeSinceLevelLoad;

        EventLock(true, true);

        bgup.ship.OnSupportFinish += ()
        =>
        {
            if (!bgup.ship.IsComplete)
            {
                EventLock(false, true);
                TextWindowShow_Stage("支柱ゲット");
            }
            else
            {
                PartsComplete();
            }
        };
        StartCoroutine(IGetShipParts(bgup.support, bgup.ship.GetSupport));
    }

    public void OnBagLock()
    {
        // An unsolved lock opens its close-up; a solved one opens the bag cover directly.
        if (!bgup.baglock.IsAnswer)
        {
            stagebehavior.OnBgUpShow("バッグのロック");
        }
        else
        {
            bgup.bag.CoverOpen();
        }
    }

    private void BagLockCheck(List<int> values)
    {
        // A matching sequence finishes the lock and runs the unlock sequence; a wrong one does
        // nothing.
        if (MyExtention.ListEqual(values, baglock_answer))
        {
            bgup.baglock.Finish();
            EventLock(true, true);
            StartCoroutine(IBagLockSuccess());
        }
    }

    private IEnumerator IBagLockSuccess()
    {
        // Waits for the length of the lock sound before closing the lock close-up and opening the
        // bag.
        yield return stagebehavior.IAudioLengthWait("lock_open");
        OnBgUpClose();
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);
        bgup.bag.CoverOpen();

        yield return CoroutineCommon.Wait(0.5f);

        EventLock(false, true);
        TextWindowShow_Stage("バッグ開ける");
    }

    public void OnGetRopeLadder()
    {
        item.ropeladder.IsActive = false;

        GetItem.ItemGet("st8_item_ladder", "縄梯子", true);
        stagebehavior.OnBgUpShow("縄梯子");

        TextWindowShow_Stage("縄梯子ゲット");
    }

    public void OnGetRope()
    {
        item.rope.IsActive = false;

        bgup.rope.IsActive = true;
        starttime = Time.timeSinceLevelLoad;

        EventLock(true, true);

        bgup.ship.OnRopeFinish += ()
        =>
        {
            if (!bgup.ship.IsComplete)
            {
                EventLock(false, true);
                TextWindowShow_Stage("ロープゲット");
            }
            else
            {
                PartsComplete();
            }
        };
        StartCoroutine(IGetShipParts(bgup.rope, bgup.ship.GetRope));
    }

    public void OnUseRopeLadder()
    {
        // With the ladder selected it is used up and placed; without it, a placed ladder leads to
        // the second background and an unplaced one shows the waterfall message.
        if (GetItem.SelectedItem == "縄梯子")
        {
            // テキストがタップされない状態だったら閉じる
            if (GetTextWindow.IsActive)
            {
                // An open text window is closed without sound before the ladder is used.
                GetTextWindow.OnClose_NoSound();
            }

            GetItem.ItemUsed(new string[] { "縄梯子" });
            BgUpRemove("縄梯子");
            bg.ropeladder.IsRender = true;
        }
        else
        {
            if (bg.ropeladder.IsRender)
            {
                stagebehavior.OnBg02Move();
            }
            else
            {
                TextWindowShow_Stage("滝");
            }
        }
    }

    public void OnBg02Move()
    {
        // Moving is allowed only once the ladder is placed.
        if (bg.ropeladder.IsRender)
        {
            stagebehavior.OnBg02Move();
        }
    }

    public void OnGetSail()
    {
        item.sail.IsActive = false;

        bgup.sail.IsActive = true;
        starttime = Time.timeSinceLevelLoad;

        EventLock(true, true);

        bgup.ship.OnSailFinish += ()
        =>
        {
            if (!bgup.ship.IsComplete)
            {
                EventLock(false, true);
                TextWindowShow_Stage("帆ゲット");
            }
            else
            {
                PartsComplete();
            }
        };
        StartCoroutine(IGetShipParts(bgup.sail, bgup.ship.GetSail));
    }

    private void PartsComplete()
    {
        // Clear data is set before the raft ending starts.
        GetClear.SetData();
        EventLock(UI.ToolBarType.All, true);
        StartCoroutine(IPartsComplete());
    }

    private IEnumerator IPartsComplete()
    {
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("イカダ完成");

        yield return CameraFade.Trans(1.0f, 1.0f, () => 
        {
            // Inside the fade the raft is shown, the view goes back to the geyser with its
            // location and arrows refreshed, and close-ups are closed.
            bg.ikada.IsRender = true;

            BgMove("間欠泉", "間欠泉");
            stagebehavior.SetLocation("間欠泉");
            stagebehavior.ArrowButtonCheck();

            AllBgUpClose();
            EventLock(UI.ToolBarType.All, true);
        });

        AudioController.Play("bukubuku");
        yield return CoroutineCommon.Wait(1.0f);

        yield return TextWindowEventShow_Stage("間欠泉前");
        
        yield return CoroutineCommon.Wait(2.0f);

        AudioController.Stop("bukubuku", 0.5f);
        AudioController.Play("geyser");
        bg.geyser2.Play();
        bg.ikada.GetComponent<TweenObject>().PlayForward();
        bg.ikada.Play();

        yield return new WaitWhile(()
        => 
        {
            // Waits while both the raft and second geyser run; the wait ends as soon as either
            // reports finished.
            return !bg.ikada.IsFinished && !bg.geyser2.IsFinished;
        });

        yield return TextWindowEventShow_Stage("間欠泉後");

        yield return CameraFade.Trans(1.0f, "ED", 2.0f);

        yield break;
    }

    #endregion

}
