/*
 * Drives the first stage. Setup places the player, wires the clear-screen cleanup and the diary
 * lock check, and then an opening sequence plays with input locked. A broken rod and a string
 * combine into a rod that reaches the flag. The diary opens a lock view, and a correct entry runs
 * the success sequence and then the clear sequence. Most steps grant or consume inventory entries
 * by name and then show a matching up view and text window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TweenExtension;
using UI;
using StageExtension;
using EscapeSystem;
using System.Linq;
using Malee;

public class Stage01 : BaseGameManager
{
    [System.Serializable]
    public class Item
    {
        /// <summary> 日記 </summary>
        public BgObjEvent diary;

        /// <summary> 糸 </summary>
        public BgObjEvent erhustring;

        /// <summary> 枝 </summary>
        public BgObjEvent breakrod;

        /// <summary> 海賊旗 </summary>
        public BgObjEvent flag;
    }

    [SerializeField]
    private Item item;

    [SerializeField]
    private CountLock diarylock;
    [SerializeField]
    private List<int> diarylock_answer;
    [Reorderable]
    [SerializeField]
    private SpriteRenderList diarylocks;

    [SerializeField]
    private SpriteGroupTweenAlpha blackfade;

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("壊れた船", "壊れた船");
        stagebehavior.Init(this);
        stagebehavior.SetLocation("壊れた船");
        // The clear fade is set up only when fadetime is positive and clearanima is on, and
        // EventStart is passed as its callback. IClear makes the same check to choose between
        // FadeStart and a direct EventStart.
        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        // IClean runs the dust cleanup, waits one frame and then calls the callback it was given,
        // if there is one.
        GetClear.OnShow += IClean;

        OnBgShowEvent += (string bgtag) =>
        {
            OnBgShow(bgtag);
        };

        OnBgCloseEvent += (string bgtag) =>
        {
            OnBgClose(bgtag);
        };

        diarylock.OnCheck += DiaryLockCheck;
    }

    protected override IEnumerator IFadeEnd()
    {
        EventLock(ToolBarType.All, true);
        // The tear_drop sound's length is waited out first. The black overlay is made visible
        // before the base fade and played only after it. Music starts once the overlay has
        // finished.
        yield return stagebehavior.IAudioLengthWait("tear_drop");

        blackfade.IsRender = true;
        yield return base.IFadeEnd();
        yield return CoroutineCommon.Wait(1f);
        blackfade.Play();
        yield return new WaitWhile(() => { return !blackfade.IsFinished; });
        AudioController.PlayMusic("outside");
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("開始イベント1");
        EventLock(ToolBarType.All, true);

        // One frame passes after the last opening text before the toolbar lock is lifted.
        yield return null;
        EventLock(ToolBarType.All, false);
    }

    IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();
        yield return null;
        if (action != null)
        {
            action();
        }
    }

    IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        EventLock(ToolBarType.All, true);
        yield return TextWindowEventShow_Stage("クリア");
        EventLock(ToolBarType.All, true);

        if(AdManager.Instance != null)
        {
            AdManager.Instance.BannerHide();
        }

        stagebehavior.BGMStop();
        yield return null;
        // With no fade (fadetime zero or clearanima off), the clear event starts at once;
        // otherwise FadeStart runs the fade prepared in IInit.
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
        
    }

    protected override void ItemUpEvent(string itemuptag)
    {
        base.ItemUpEvent(itemuptag);
        // Init runs on the lock each time the "日記ロック" view is shown while it is unsolved, and
        // never after it is solved.
        if(itemuptag == "日記ロック" && !diarylock.IsAnswer)
        {
            diarylock.Init();
        }
    }

    protected override void UpCloseEvent(string upobjtag)
    {
        base.UpCloseEvent(upobjtag);

    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();

    }

    public void OnGetBreakeRod()
    {
        item.breakrod.IsActive = false;
        GetItem.ItemGet("st1_item_br_eda", "折れた木の棒", true);
        GetUpScreen.NoEventShow("折れた木の棒");
        TextWindowShow_Stage("折れた木の棒ゲット");
    }

    public void OnGetErhuString()
    {
        item.erhustring.IsActive = false;
        BgUpRemove("洞窟の二胡");
        GetItem.ItemGet("st1_item_ito", "弦", true);
        GetUpScreen.NoEventShow("弦");
        TextWindowShow_Stage("弦ゲット");
    }

    public void OnBreakRodAndErhuString()
    {
        // IsItemSynthesis is asked with the two names in both orders, so the repair is accepted
        // whichever item comes first. Both items are then consumed and replaced by "木の棒".
        bool itemuse = IsItemSynthesis("折れた木の棒", "弦");
        bool itemuse2 = IsItemSynthesis("弦", "折れた木の棒");

        if (!itemuse && !itemuse2)
        {
            return;
        }
        
        GetItem.ItemUsed("折れた木の棒", "弦");
        GetItem.ItemGet("st1_item_re_eda", "木の棒", true);
        GetUpScreen.NoEventShow("木の棒");
        GetUpScreen.RemoveUpObj("折れた木の棒", "弦");
        TextWindowShow_Stage("木の棒修理");
    }

    public void OnGetDiary()
    {
        item.diary.IsActive = false;
        GetItem.ItemGet("st1_item_diary", "日記", true);
        GetUpScreen.NoEventShow("日記");
        TextWindowShow_Stage("日記ゲット");
    }

    public void OnDiary()
    {
        
        // Once the lock is solved, the diary no longer opens the lock view.
        if (!diarylock.IsAnswer)
        {
            GetUpScreen.Show("日記ロック");
        }
        
    }

    void DiaryLockCheck(List<int> values)
    {
        if (GetTextWindow.IsActive)
        {
            GetTextWindow.OnClose_NoSound();
        }

        // Entries are judged only once there are as many as the answer holds. For example, with a
        // four-entry answer the first three calls return here and the fourth is compared.
        if (values.Count < diarylock_answer.Count)
        {
            return;
        }

        if (values.ListEqual(diarylock_answer))
        {
            // IsAnswer is set before the coroutine starts, so OnDiary and ItemUpEvent treat the
            // lock as solved from this point on.
            diarylock.IsAnswer = true;
            EventLock(true);
            StartCoroutine(IDiaryLockSuccess());
        }
        else
        {
            diarylock.Error();
            TextWindowShow_Common("不正解");
        }
    }

    IEnumerator IDiaryLockSuccess()
    {
        for(int i = 0; i < diarylocks.Count; i++)
        {
            // Of the lock sprites, only the one at index 1 stays enabled.
            diarylocks[i].enabled = i == 1;
        }
        yield return stagebehavior.IAudioLengthWait("lock_open");
        GetUpScreen.Close();
        // EventLock is set again after each view change and awaited text, so the lock holds
        // through the whole sequence into IClear.
        EventLock(true);
        yield return TextWindowEventShow_Common("開いた");
        EventLock(true);
        AudioController.Play("diary_open");
        GetUpScreen.Show("日記開く");
        EventLock(true);
        yield return IClear();
    }


    public void OnGetFlag()
    {
        // The flag can be taken only while "木の棒" is selected, and that item is consumed. Any other
        // selection shows the "届かない" text.
        if(GetItem.SelectedItem == "木の棒")
        {
            item.flag.IsActive = false;
            GetItem.ItemUsed("木の棒");

            GetItem.ItemGet("st1_item_flag1", "海賊旗(閉)", true);
            GetUpScreen.NoEventShow("海賊旗(閉)");
            TextWindowShow_Stage("海賊旗ゲット");
        }
        else
        {
            TextWindowShow_Common("届かない");
        }
        
    }

    public void OnFlag()
    {
        AudioController.Play("clothes");
        // Opening the flag swaps the closed entry for the open one and reuses the same sprite key.
        GetItem.ItemUsed("海賊旗(閉)");
        GetItem.ItemGet("st1_item_flag1", "海賊旗(開)", true);
        GetUpScreen.NoEventShow("海賊旗(開)");
        GetUpScreen.RemoveUpObj("海賊旗(閉)");
        TextWindowShow_Stage("海賊旗開く");
    }
}
