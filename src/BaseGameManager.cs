using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using EscapeSystem;
using GameExtention;

/// <summary>
/// The stage director that each StageNN derives from: hands out the stage's managers, runs the
/// stage start (IInit, the fade-in hand-off, IFadeEnd), locks input, moves the background,
/// opens and closes close-ups and shows the dialogue.
/// </summary>
public class BaseGameManager : MonoBehaviour
{
    private const string CommonLevel = "共通";      //共通テキストのレベルタグ
    private const string UpLocation = "アップ";     //背景アップの場所

    public StageBehavior stagebehavior;             //ステージの移動・会話の補助

    [SerializeField] private BgObjManager bgobjmanager;          //背景管理
    [SerializeField] private UpScreenManager upscreenmanager;    //アイテムのアップ画面管理
    [SerializeField] private ItemManager itemmanager;            //所持アイテム管理
    [SerializeField] private UIManager uimanager;                //UI管理
    [SerializeField] private UITextWindow textwindow;            //会話ウィンドウ
    [SerializeField] private UIStageClear stageclear;            //クリア画面
    [SerializeField] private CameraController cameracontroller;  //カメラ管理
    [SerializeField] private InputEventTrigger inputevent;       //タップ位置

    [SerializeField] protected float fadetime;      //クリア画面のフェード時間（0ならフェード無し）
    [SerializeField] protected bool clearanima;     //クリア画面のフェード演出を使うか
    [SerializeField] private float fadeintime = 1f; //ステージ開始のフェードイン時間

    //開いている背景アップ（最後が表示中）
    private List<string> bguplist = new List<string>();

    /// <summary>
    /// Raised with the tag when a background close-up is shown, and when one is closed.
    /// </summary>
    public event Action<string> OnBgShowEvent;
    public event Action<string> OnBgCloseEvent;

    public BgObjManager GetBgObj { get { return bgobjmanager; } }
    public UpScreenManager GetUpScreen { get { return upscreenmanager; } }
    public ItemManager GetItem { get { return itemmanager; } }
    public UIManager GetUIManager { get { return uimanager; } }
    public UITextWindow GetTextWindow { get { return textwindow; } }
    public CameraController GetCameraCon { get { return cameracontroller; } }
    public InputEventTrigger GetInputEvent { get { return inputevent; } }
    protected UIStageClear GetClear { get { return stageclear; } }
    protected UIToolBar GetToolBar { get { return uimanager.ToolBar; } }

    public bool IsBgUp { get { return bguplist.Count > 0; } }

    private IEnumerator Start()
    {
        yield return IInit();
        yield return IFadeEnd();
    }

    #region ステージの開始
    /// <summary>
    /// Prepares the managers: the backgrounds first, because the tool bar reads them. The UI
    /// parts (tool bar, menu, clear screen ...) must sit under the UIManager.
    /// </summary>
    protected virtual IEnumerator IInit()
    {
        yield return GetBgObj.Init();

        if (GetCameraCon != null)
        {
            GetCameraCon.Init();
        }
        GetUpScreen.Init();
        GetItem.Init(GetUpScreen);
        GetTextWindow.Init();
        GetUIManager.Init(this);

        GetToolBar.SetBgUpCloseEvent(OnBgUpClose);
        GetToolBar.Bottombar.UpClose.SetEvent(GetUpScreen.Close);

        GetUpScreen.OnUpShow += (upobjtag, isevent) =>
        {
            UpScreenActive();
            if (isevent) ItemUpEvent(upobjtag);
        };
        GetUpScreen.OnUpClose += (upobjtag, isevent) =>
        {
            UpScreenActive();
            if (isevent) UpCloseEvent(upobjtag);
        };
    }

    /// <summary>
    /// Waits for the fade-in, so a stage that overrides this sets the scene up first and plays
    /// its intro after base.IFadeEnd(). The previous scene's fade is waited out when it set
    /// CameraFade.IsFadeLock; otherwise the stage fades in by itself.
    /// </summary>
    protected virtual IEnumerator IFadeEnd()
    {
        if (CameraFade.IsFadeLock)
        {
            CameraFade.IsFadeLock = false;
            yield return new WaitWhile(() => CameraFade.IsActive);
        }
        else
        {
            CameraFade.SetCameraActive(true);
            yield return CameraFade.Start(CameraFade.Mode.Out, fadeintime);
        }
    }

    /// <summary>
    /// お掃除演出：クリア画面の裏で片付ける背景を消す
    /// </summary>
    protected IEnumerator IDustClean()
    {
        yield return GetBgObj.IClean();
    }
    #endregion

    #region 入力のロック
    /// <summary>
    /// Locks taps on the backgrounds, the close-ups and the item slots.
    /// </summary>
    public void EventLock(bool islock)
    {
        GetBgObj.IsColl = islock;
        GetUpScreen.IsColl = islock;
        GetItem.IsCollActive(!islock);
    }

    /// <summary>
    /// With istoolbar, both tool bars are locked too.
    /// </summary>
    public void EventLock(bool islock, bool istoolbar)
    {
        if (istoolbar)
            EventLock(ToolBarType.All, islock);
        else
            EventLock(islock);
    }

    /// <summary>
    /// Locks the stage and the buttons of the given tool bars.
    /// </summary>
    public void EventLock(ToolBarType type, bool islock)
    {
        EventLock(islock);
        GetToolBar.IsToolBarCollActive(type, !islock);
    }
    #endregion

    #region 背景
    /// <summary>
    /// 背景を移動する（矢印の位置も移動先に合わせる）
    /// </summary>
    public void BgMove(string leveltag, string stagetag)
    {
        GetBgObj.ActiveStage(leveltag, stagetag);
        GetToolBar.MovedLocation(stagetag);
    }

    /// <summary>
    /// 背景の移動が終わった時（StageBehavior.BgShowから）：閉じたアップと共に隠れた下のバーを戻す
    /// </summary>
    public void BgMovedEvent(string stagetag)
    {
        GetToolBar.IsToolBarActive(ToolBarType.Bottom, true);
        MoveButtonSwitch();
    }

    //移動ボタンの表示切替（ステージ側で決める）
    protected virtual void MoveButtonSwitch()
    {
    }

    public void BgUp(string bgtag)
    {
        BgUp(bgtag, true);
    }

    /// <summary>
    /// Opens a background close-up over the current view (isevent false skips the close-up's own
    /// show event); the close button brings back the one before it.
    /// </summary>
    public void BgUp(string bgtag, bool isevent)
    {
        bguplist.Remove(bgtag);
        bguplist.Add(bgtag);
        GetBgObj.Show(bgtag, isevent);
        GetToolBar.SetBgUpActive(true);

        if (OnBgShowEvent != null)
            OnBgShowEvent(bgtag);
    }

    /// <summary>
    /// Closes the close-up shown now (the tool bar's close button).
    /// </summary>
    protected void OnBgUpClose()
    {
        if (!IsBgUp) return;

        string bgtag = bguplist[bguplist.Count - 1];
        BgUpHide(bgtag);

        if (OnBgCloseEvent != null)
            OnBgCloseEvent(bgtag);
    }

    public void AllBgUpClose()
    {
        while (IsBgUp)
        {
            OnBgUpClose();
        }
    }

    /// <summary>
    /// Takes a close-up out of the open ones without its close event (its item was taken); if
    /// it is the one shown, the one before it comes back.
    /// </summary>
    protected void BgUpRemove(string bgtag)
    {
        if (bguplist.Contains(bgtag))
        {
            BgUpHide(bgtag);
        }
    }

    private void BgUpHide(string bgtag)
    {
        bool isshown = bguplist[bguplist.Count - 1] == bgtag;
        bguplist.Remove(bgtag);
        if (!isshown) return;

        GetBgObj.LocationHide(UpLocation, bgtag);
        if (IsBgUp)
            GetBgObj.Show(bguplist[bguplist.Count - 1], false);
        else
            GetToolBar.SetBgUpActive(false);
    }
    #endregion

    #region アイテムのアップ画面
    //アイテムのアップ画面が開いた時
    protected virtual void ItemUpEvent(string itemuptag)
    {
    }

    //アイテムのアップ画面が閉じた時
    protected virtual void UpCloseEvent(string upobjtag)
    {
    }

    /// <summary>
    /// The close button and the close-up camera are on while an item close-up is shown.
    /// </summary>
    private void UpScreenActive()
    {
        bool isup = GetUpScreen.IsUp;
        GetToolBar.Bottombar.UpClose.SetActive(false, isup);
        if (GetCameraCon != null)
        {
            GetCameraCon.IsUpCamera = isup;
            GetCameraCon.GetBgCamera.IsUpEffect = isup;
        }
    }

    /// <summary>
    /// 選択中のアイテムと表示中のアップ画面の組み合わせ（StageBehavior.IsItemtoUpと同じ判定）
    /// </summary>
    protected bool IsItemSynthesis(string selecteditem, string upobjtag)
    {
        return stagebehavior.IsItemtoUp(selecteditem, upobjtag);
    }
    #endregion

    #region テキストウィンドウ
    public void TextWindowShow(string leveltag, string calltag)
    {
        GetTextWindow.Show(leveltag, calltag);
    }

    public void TextWindowShow_Stage(string calltag)
    {
        TextWindowShow(SceneMerge.GetActiveSceneID("stage_"), calltag);
    }

    public void TextWindowShow_Common(string calltag)
    {
        TextWindowShow(CommonLevel, calltag);
    }

    /// <summary>
    /// Shows the lines and ends once the window is closed. Input and both tool bars are locked
    /// meanwhile, and closing releases them.
    /// </summary>
    public IEnumerator TextWindowEventShow(string leveltag, string calltag)
    {
        EventLock(true, true);
        yield return GetTextWindow.OnGameOutShow(leveltag, calltag);
        EventLock(false, true);
    }

    public IEnumerator TextWindowEventShow_Stage(string calltag)
    {
        yield return TextWindowEventShow(SceneMerge.GetActiveSceneID("stage_"), calltag);
    }

    public IEnumerator TextWindowEventShow_Common(string calltag)
    {
        yield return TextWindowEventShow(CommonLevel, calltag);
    }
    #endregion

    #region 移動ボタンの表示
    //背景ごとの戻る・左・右の行き先（StageBehaviorの移動と同じ）
    private static readonly Dictionary<string, string> backmoves = new Dictionary<string, string>
    {
        { "壊れた船", "洞窟" }, { "洞窟", "壊れた船" }, { "中華風(中)", "中華風(外)" }, { "洋風(中)", "洋風(外)" },
        { "和風(外)", "洋風(外)" }, { "和風(中)", "和風(外)" }, { "間欠泉", "和風(中)" },
    };
    private static readonly Dictionary<string, string> leftmoves = new Dictionary<string, string>
    {
        { "中華風(外)", "滝" }, { "洋風(外)", "和風(外)" },
    };
    private static readonly Dictionary<string, string> rightmoves = new Dictionary<string, string>
    {
        { "滝", "中華風(外)" },
    };

    public virtual bool IsBackHide(string bgtag)
    {
        return !IsMoveTo(backmoves, bgtag);
    }

    public virtual bool IsLeftArrowHide(string bgtag)
    {
        return !IsMoveTo(leftmoves, bgtag);
    }

    public virtual bool IsRightArrowHide(string bgtag)
    {
        return !IsMoveTo(rightmoves, bgtag);
    }

    /// <summary>
    /// A button is shown only where it leads to a background this stage has.
    /// </summary>
    private bool IsMoveTo(Dictionary<string, string> moves, string bgtag)
    {
        string movetag;
        return bgtag != null && moves.TryGetValue(bgtag, out movetag) && GetBgObj.GetBg(movetag, movetag) != null;
    }
    #endregion
}
