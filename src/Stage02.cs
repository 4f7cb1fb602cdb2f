/*
 * Drives the second stage. It starts with the diary already in the inventory and an opening
 * sequence that shows the diary's content. Handlers cover a statue that moves, a rope cut with the
 * knife, a ship cover, a treasure box code lock, a coin that fades, and a wall read with the
 * translation book. The wall starts a rumble-and-water sequence that ends in the clear screen.
 * Several steps start an animation with input locked and leave the rest to a public method
 * (StatueMoveFinish, CoinAlphaFinish, FadeInFinish) that continues the flow when it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TweenExtension;
using UI;
using StageExtension;
using EscapeSystem;

/// <summary>
/// Stage02の進行
/// </summary>
public class Stage02 : BaseGameManager
{
    [System.Serializable]
    public class Item
    {
        /// <summary> ナイフ </summary>
        [SerializeField]
        public BgObjEventList knifes;
        /// <summary> コイン本 </summary>
        public BgObjEvent coinbook;
        /// <summary> 翻訳本 </summary>
        public BgObjEvent translatebook;
    }

    [SerializeField]
    private Item item;

    [SerializeField]
    private SpriteGroupTweenAlpha bg_statue;
    [SerializeField]
    private TweenObject up_statue;
    [SerializeField]
    private SpriteRenderer rope;
    [SerializeField]
    private BgObjEvent shipcover;
    [SerializeField]
    private CountLock boxlock;
    [SerializeField]
    private List<int> boxlock_answer;
    [SerializeField]
    private Collider2D boxcover;
    [SerializeField]
    private SpriteGroupTweenAlpha coin;
    [SerializeField]
    private BoxCover boxcover_obj;
    [SerializeField]
    private Animator camera_anima;
    [SerializeField]
    private SpriteGroupTweenAlpha fadein;
    [SerializeField]
    private GameObject dust;


    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("壊れた船", "壊れた船");
        stagebehavior.Init(this);
        stagebehavior.SetLocation("壊れた船");
        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime,GetClear.EventStart);
        }

        GetClear.OnShow += IClean;

        OnBgShowEvent += (string bgtag) =>
        {
            OnBgShow(bgtag);
        };

        OnBgCloseEvent += (string bgtag) =>
        {
            OnBgClose(bgtag);
        };

        // The diary is granted during setup with false as the last argument, whereas pickups pass
        // true.
        GetItem.ItemGet("st1_item_diary", "日記", false);
        boxlock.OnCheck += BoxLockCheck;
        // Any push on the box lock first closes an open text window without sound.
        boxlock.OnPushButton += () =>
        {
            if (GetTextWindow.IsActive)
            {
                GetTextWindow.OnClose_NoSound();
            }
        };
    }

    protected override IEnumerator IFadeEnd()
    {
        EventLock(ToolBarType.All, true);
        yield return base.IFadeEnd();
        AudioController.PlayMusic("outside");
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("開始イベント1");
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        // The diary view is shown between the two opening texts, and it is closed again after its
        // content text.
        GetUpScreen.NoEventShow("日記開く");
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Common("日記内容");
        GetUpScreen.Close();
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("開始イベント2");
        EventLock(ToolBarType.All, true);


        yield return null;

        EventLock(ToolBarType.All, false);
    }

    IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();
        yield return null;
        if(action != null)
        {
            action();
        }
        
    }

    IEnumerator IClear()
    {
        // A looping water sound plays under the clear text and is stopped afterwards with a 0.2 s
        // argument. The banner is hidden only when an AdManager instance exists, and the choice
        // between the fade and a direct clear start follows the same check as setup.
        AllBgUpClose();
        GetUpScreen.AllClose(false);
        EventLock(ToolBarType.All, true);
        AudioController.Play("water1_loop");
        yield return TextWindowEventShow_Stage("クリア");
        EventLock(ToolBarType.All, true);
        AudioController.Stop("water1_loop", 0.2f);
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerHide();
        }
        stagebehavior.BGMStop();
        yield return null;
        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeStart();
        }
        else
        {
            GetClear.EventStart();
        }
    }


    void OnBgShow(string bgtag)
    {
        
    }

    void OnBgClose(string bgtag)
    {
        // Leaving the treasure box view resets the lock while it is unsolved. Once solved, the
        // view instead closes the cover silently, so the box is closed on the next visit and
        // OnBoxCover opens it again.
        if (bgtag == "洞窟の宝箱" && !boxlock.IsAnswer)
        {
            boxlock.Init();
        }
        else if(bgtag == "洞窟の宝箱" && boxlock.IsAnswer)
        {
            boxcover_obj.CoverClose(false);
        }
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

    /// <summary>
    /// 像
    /// </summary>
    public void OnStatue()
    {
        // Input stays locked from here, through the text and both statue tweens, until
        // StatueMoveFinish waits 0.5 s and unlocks it. IsColl is set false on the up-view statue
        // before the tweens start.
        EventLock(true);
        StartCoroutine(IOnStatue());
    }

    IEnumerator IOnStatue()
    {
        yield return TextWindowEventShow_Stage("像移動前");
        EventLock(true);
        AudioController.Play("statue");
        up_statue.IsColl = false;
        bg_statue.Play();
        up_statue.PlayForward();
    }

    public void StatueMoveFinish()
    {
        StartCoroutine(IStatueMoveFinish());
    }

    IEnumerator IStatueMoveFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false);
        TextWindowShow_Stage("像移動後");
    }

    /// <summary>
    /// ナイフ
    /// </summary>
    public void OnGetKnife()
    {
        // Taking the knife enables the box cover's collider, deactivates every object in the knife
        // list, grants the knife and resets the box lock.
        boxcover.enabled = true;

        for (int i = 0; i < item.knifes.Count; i++)
        {
            item.knifes[i].IsActive = false;
        }
        GetItem.ItemGet("st2_item_knife", "小刀", true);
        GetUpScreen.NoEventShow("小刀");
        TextWindowShow_Stage("小刀ゲット");
        boxlock.Init();
    }

    /// <summary>
    /// ロープ
    /// </summary>
    public void OnRope()
    {
        // This handler has two states. While the rope sprite is shown, only a selected "小刀" cuts
        // it, and the knife is consumed. Once the rope is gone, a later call plays "box" and hides
        // the ship cover, as long as that component is still enabled.
        if (rope.enabled)
        {
            if (GetItem.SelectedItem == "小刀")
            {
                AudioController.Play("swish");
                rope.enabled = false;
                GetItem.ItemUsed("小刀");
                GetUpScreen.RemoveUpObj("小刀");
                TextWindowShow_Stage("ロープ切る");
            }
            else
            {
                TextWindowShow_Common("紐など");
            }
        }
        else if(shipcover.enabled)
        {
            if (GetTextWindow.IsActive)
            {
                GetTextWindow.OnClose_NoSound();
            }

            AudioController.Play("box");
            rope.enabled = false;
            shipcover.IsActive = false;
        }
    }

    public void OnGetCoinBook()
    {
        item.coinbook.IsActive = false;
        GetItem.ItemGet("st2_item_coin_zukan", "コイン本", true);
        GetUpScreen.NoEventShow("コイン本");
        TextWindowShow_Stage("コイン本ゲット");
    }

    public void OnBoxCover()
    {
        // Before the lock is solved, tapping the box opens the lock view instead of the cover.
        if (boxlock.IsAnswer)
        {
            boxcover_obj.CoverOpen();
        }
        else
        {
            stagebehavior.OnBgUpShow("洞窟の宝箱ロック");
        }
    }

    void BoxLockCheck(List<int> values)
    {
        if (GetTextWindow.IsActive)
        {
            GetTextWindow.OnClose_NoSound();
        }

        // There is no length check here, so every push is compared with the answer. A match
        // finishes the lock and enables the cover collider. Any other result calls Error and shows
        // the "不正解" text.
        if (values.ListEqual(boxlock_answer))
        {
            boxlock.Finish();
            boxcover.enabled = true;
            StartCoroutine(IBoxLockSuccess());
        }
        else
        {
            boxlock.Error();
            TextWindowShow_Common("不正解");
        }
    }

    IEnumerator IBoxLockSuccess()
    {
        EventLock(true);
        // The lock view closes after the unlock sound and a 0.5 s pause. The cover opens with its
        // sound 0.5 s later, and input is locked throughout.
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return CoroutineCommon.Wait(0.5f);
        OnBgUpClose();
        yield return CoroutineCommon.Wait(0.5f);
        boxcover_obj.CoverOpen();
        EventLock(false);
        TextWindowShow_Common("開いた");
    }

    public void OnCoin()
    {
        AudioController.Play("coin");
        // IsColl is set false and input stays locked until CoinAlphaFinish runs. That method waits
        // 0.5 s, unlocks input and shows its text one frame later.
        coin.IsColl = false;
        coin.Play();
        EventLock(true);
    }

    public void CoinAlphaFinish()
    {
        StartCoroutine(ICoinAlphaFinish());
    }

    IEnumerator ICoinAlphaFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false);
        yield return null;
        TextWindowShow_Stage("コイン透過後");
    }

    public void OnGetTranslateBook()
    {
        item.translatebook.IsActive = false;
        GetItem.ItemGet("st2_item_translation_book", "翻訳本", true);
        GetUpScreen.NoEventShow("翻訳本");
        TextWindowShow_Stage("翻訳本ゲット");
    }

    public void OnWall()
    {
        // Only a selected "翻訳本" works here. It is consumed, any open text is closed silently, and
        // input is locked for the water event.
        if(GetItem.SelectedItem == "翻訳本")
        {
            if (GetTextWindow.IsActive)
            {
                GetTextWindow.OnClose_NoSound();
            }

            GetItem.ItemUsed("翻訳本");
            GetUpScreen.RemoveUpObj("翻訳本");
            EventLock(true);
            StartCoroutine(IWaterEvent());
        }
        else
        {
            TextWindowShow_Common("洞窟の文字");
        }
    }
    
    IEnumerator IWaterEvent()
    {
        // Each awaited text is followed by a full toolbar lock. Then the dust object appears and
        // the camera animator is enabled for the rumble. After 1 s the rumble sound stops, the
        // water sound plays and the fade-in starts; FadeInFinish then starts IClear.
        yield return TextWindowEventShow_Stage("解読");
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(1f);
        AllBgUpClose();
        GetUpScreen.AllClose(false);
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        dust.SetActive(true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("地響き前");
        EventLock(ToolBarType.All, true);
        AudioController.Play("gogogo");
        camera_anima.enabled = true;
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("地響き");
        EventLock(ToolBarType.All, true);
        yield return CoroutineCommon.Wait(1f);
        AudioController.Stop("gogogo", 0.2f);
        AudioController.Play("water1");
        fadein.Play();
    }

    public void FadeInFinish()
    {
        StartCoroutine(IClear());
    }
}
