/*
 * Runs one stage's background navigation and the shared actions its stage objects call. Init
 * caches the manager's subsystems, wires the toolbar's back and arrow buttons, and initializes
 * every child stage object, so it must run before the other methods. Each OnBgNNMove calls BgMove,
 * which starts the IMoveBg coroutine unless a move is already running. Inside the fade, that
 * coroutine calls BgShow to swap the background, location label, buttons and music; afterwards it
 * unlocks input and raises the move events. The other methods are helpers for one-time dialogue
 * guarded by Session flags, item pickup text, sounds, flags and saved data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using StageExtension;

public class StageBehavior : MonoBehaviour
{
    [SerializeField, MyRange(0, 1)] private float movetime; //画面暗転時間
    /// <summary>
    /// The color the screen fades through while IMoveBg changes the background.
    /// </summary>
    [SerializeField] private Color movecolor; //暗転色
    /// <summary>
    /// Subscribers added through OnBgMoveFinish and OnBgMoveNow. Both receive the destination tag:
    /// bgMoveNow inside the fade callback, and bgMoveFinish after events are unlocked.
    /// </summary>
    private Action<string> bgMoveFinish;
    private Action<string> bgMoveNow;

    private BaseGameManager manager; //ステージゲーム管理クラス
    private EscapeSystem.BgObjManager GetBg; //背景管理クラス
    private EscapeSystem.UpScreenManager GetUpScreen; //アップ画面管理クラス
    private EscapeSystem.ItemManager GetItem; //所持アイテム管理クラス
    private UIManager GetUI; //UI管理クラス
    private UIToolBar GetToolbar; //下部UI管理クラス

    /// <summary>
    /// Scene ID taken from SceneMerge in Init. GetItemSeif passes it as the text level whenever a
    /// call tag is given.
    /// </summary>
    private string st_leveltag;

    //背景移動完了時イベント
    public event Action<string> OnBgMoveFinish
    {
        add { bgMoveFinish += value; }
        remove { bgMoveFinish -= value; }
    }
    public event Action<string> OnBgMoveNow
    {
        add { bgMoveNow += value; }
        remove { bgMoveNow -= value; }
    }

    public UIButtonObj back { get; private set; } //戻るボタン
    public UIBottombar.ArrowObj leftarrow { get; private set; } //左ボタン
    public UIBottombar.ArrowObj rightarrow { get; private set; } //右ボタン
    /// <summary>
    /// A public table of named actions. EventExecute runs an entry by key and only logs a key that
    /// is missing.
    /// </summary>
    public Dictionary<string, Action> Events = new Dictionary<string, Action>();

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="_manager"></param>
    public void Init(BaseGameManager _manager)
    {
        // Every other method depends on the subsystem references cached here, so calling them
        // before Init throws.
        manager = _manager;
        GetBg = manager.GetBgObj;
        GetUpScreen = manager.GetUpScreen;
        GetItem = manager.GetItem;
        GetUI = manager.GetUIManager;
        GetToolbar = GetUI.ToolBar;
        back = GetUI.ToolBar.Bottombar.back;
        // Back is hidden first, then ArrowButtonCheck recomputes all three buttons for the
        // starting background.
        back.OnEvent += MoveBgBack;
        back.IsActive = false;
        leftarrow = GetUI.ToolBar.Bottombar.LeftArrow;
        leftarrow.SetEvent(OnLeft);
        rightarrow = GetUI.ToolBar.Bottombar.RightArrow;
        rightarrow.SetEvent(OnRight);

        ArrowButtonCheck();
        st_leveltag = SceneMerge.GetActiveSceneID("stage_");

        //イベント追加
        manager.OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        manager.OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

        //全てのステージオブジェクトを初期化する
        IStageObject[] stageobj = transform.GetComponentsInChildren<IStageObject>(true);
        foreach (IStageObject obj in stageobj)
        {
            obj.Init(manager);
        }

        // The starting label uses the current background tag mapped through GetLocationName.
        GetUI.ToolBar.SetLocation(GetLocationName(GetBg.GetBgTag));

        OnBgMoveFinish += HandleOnBgMoveFinish;
    }

    /// <summary>
    /// Each button is shown unless the manager reports it hidden for the current background.
    /// BgMovedEvent repeats this with a null check per button and reads the tag from the background
    /// manager, not from its own argument.
    /// </summary>
    public void ArrowButtonCheck()
    {
        back.IsActive = !manager.IsBackHide(GetBg.GetBgTag); //背景の移動ボタン
        leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag); //左ボタン
        rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag); //右ボタン
    }
    //背景が移動した時にステージ側で処理するメソッド群
    public void BgMovedEvent(string bgtag)
    {
        //ボタン表示管理
        if (back != null)
            back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);

        if (leftarrow != null)
            leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag);

        if (rightarrow != null)
            rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag);
    }

    //左ボタン押した時
    private void OnLeft(string bgtag)
    {
        // Left from 中華風(外) goes to 滝, and left from 洋風(外) goes to 和風(外). Any other tag does
        // nothing.
        if (bgtag == "中華風(外)")
            OnBg03Move();
        else if (bgtag == "洋風(外)")
            OnBg08Move();
    }
    //右ボタン押した時
    private void OnRight(string bgtag)
    {
        // Right only moves from 滝 to 中華風(外). Any other tag does nothing.
        if (bgtag == "滝")
            OnBg04Move();
    }
    //戻るボタン押した時
    private void MoveBgBack()
    {
        // Back reads the current tag itself. For example, 壊れた船 goes to 洞窟 and 洞窟 goes back to
        // 壊れた船, while an unlisted tag does nothing.
        if (GetBg.GetBgTag == "壊れた船")
            OnBg02Move();

        else if (GetBg.GetBgTag == "洞窟")
            OnBg01Move();

        else if (GetBg.GetBgTag == "中華風(中)")
            OnBg04Move();

        else if (GetBg.GetBgTag == "洋風(中)")
            OnBg06Move();

        else if (GetBg.GetBgTag == "和風(外)")
            OnBg06Move();

        else if (GetBg.GetBgTag == "和風(中)")
            OnBg08Move();

        else if (GetBg.GetBgTag == "間欠泉")
            OnBg09Move();
    }

    /// <summary>
    /// 背景上画面表示
    /// </summary>
    public void OnBgUpShow(string bgtag)
    {
        OnBgUpShow(bgtag, true);
    }
    /// <summary>
    /// 背景上画面表示
    /// </summary>
    public void OnBgUpShow(string bgtag, bool issound)
    {
        // When issound is true, the "up" sound plays before the manager shows the up screen.
        if (issound)
        {
            AudioController.Play("up");
        }
        manager.BgUp(bgtag);
    }
    /// <summary>
    /// 背景上画面表示(イベント無し)
    /// </summary>
    public void OnBgUpNoEventShow(string bgtag)
    {
        OnBgUpNoEventShow(bgtag, true);
    }
    /// <summary>
    /// 背景上画面表示(イベント無し)
    /// </summary>
    public void OnBgUpNoEventShow(string bgtag, bool issound)
    {
        if (issound)
        {
            // Unlike OnBgUpShow, the "up" sound is skipped while "get" is still playing.
            if (!AudioController.IsPlaying("get"))
            {
                AudioController.Play("up");
            }
        }
        manager.BgUp(bgtag, false);
    }

    private void OnBgShow(string bgtag)
    {
    }
    private void OnBgClose(string bgtag)
    {
    }

    private void HandleOnBgMoveFinish(string value)
    {
    }

    /// <summary>
    /// アイテム上画面表示
    /// </summary>
    public void OnItemUpShow(string uptag)
    {
        GetUpScreen.Show(uptag);
    }
    /// <summary>
    /// アイテムの入手が出来なかった際
    /// </summary>
    public void OnNoneGetItem()
    {
        // Random.Range with int bounds excludes the maximum, so the suffix is 1 or 2 and picks one
        // of two 共通 lines.
        string calltag = PublicMethod.StringBuild("入手不可_", UnityEngine.Random.Range(1, 3));
        manager.TextWindowShow("共通", calltag);
    }

    /// <summary>
    /// 背景移動コルーチン
    /// </summary>
    /// <param name="leveltag"></param>
    /// <param name="stagetag"></param>
    /// <returns></returns>
    public IEnumerator IMoveBg(string leveltag, string stagetag)
    {
        // The shorter overloads forward to the four-argument version, with null for each callback
        // they lack.
        yield return IMoveBg(leveltag, stagetag, null, null);
    }

    /// <summary>
    /// 背景移動コルーチン
    /// </summary>
    /// <param name="leveltag"></param>
    /// <param name="stagetag"></param>
    /// <returns></returns>
    public IEnumerator IMoveBg(string leveltag, string stagetag, Action fadeevent)
    {
        yield return IMoveBg(leveltag, stagetag, fadeevent, null);
    }

    /// <summary>
    /// 背景移動コルーチン
    /// </summary>
    /// <param name="leveltag"></param>
    /// <param name="stagetag"></param>
    /// <returns></returns>
    public IEnumerator IMoveBg(string leveltag, string stagetag, Action fadeevent, Action fadefinishevent)
    {
        //テキストウィンドウが開いてたら閉じる
        if (manager.GetTextWindow.IsActive)
        {
            manager.GetTextWindow.OnClose_NoSound();
        }
        //イベント処理もロック
        manager.EventLock(true, true);

        // A move sound that is still playing is stopped, so the clip length read below comes from
        // the new play.
        if (AudioController.IsPlaying("btn_move"))
            AudioController.Stop("btn_move");
        AudioObject audioclip = AudioController.Play("btn_move");
        float cliplength;
        // Half the clip length is passed to CameraFade.Trans. When no clip is returned, the 0.25
        // fallback gives 0.125.
        if (audioclip != null)
            cliplength = audioclip.clipLength;
        else cliplength = 0.25f;

        // The callback swaps the background, notifies bgMoveNow listeners, changes music and runs
        // fadeevent. BgShow comes first, so listeners see the new background.
        yield return CameraFade.Trans(cliplength / 2, 0, movecolor, () =>
        {
            BgShow(leveltag, stagetag);
            if (bgMoveNow != null)
                bgMoveNow(stagetag);
            BGMChange(stagetag);

            if (fadeevent != null)
                fadeevent();
        });

        // Waits one frame after the fade before unlocking events.
        yield return null;

        //イベントロック解除
        manager.EventLock(false, true);
        
        // Clearing ismove reopens BgMove; until this point, further move requests are dropped.
        ismove = false;

        // fadefinishevent runs before bgMoveFinish listeners are told the move has ended.
        if (fadefinishevent != null)
            fadefinishevent();

        //背景移動終了を知らせる
        if (bgMoveFinish != null)
            bgMoveFinish(stagetag);

        // Once the st8_clear flag is set, every completed move leaves background clicks locked.
        if (Session.GetBool("st8_clear"))
        {
            //背景移動クリック処理をロック
            GetBg.IsCollLock = true;
        }
    }

    /// <summary>
    /// BGM変更メソッド
    /// </summary>
    public void BGMChange(string stagetag)
    {
        // Tags containing "(中)" use the inside music, 滝 uses the waterfall music, and everything
        // else uses outside. A track that is already playing is not restarted, so moving between
        // two (中) backgrounds keeps the music going.
        if (stagetag.Contains("(中)"))
        {
            if (!AudioController.IsPlaying("inside"))
            {
                AudioController.StopMusic(0.2f);
                AudioController.PlayMusic("inside");
            }
        }
        else if (stagetag == "滝")
        {
            if (!AudioController.IsPlaying("waterfall"))
            {
                AudioController.StopMusic(0.2f);
                AudioController.PlayMusic("waterfall");
            }
        }
        else
        {
            if (!AudioController.IsPlaying("outside"))
            {
                AudioController.StopMusic(0.2f);
                AudioController.PlayMusic("outside");
            }
        }
    }

    //居場所の割り出し
    private string GetLocationName(string stagetag)
    {
        // Tags with no mapping, such as 滝 or 洞窟, are shown as they are.
        string locationname = stagetag;
        if (locationname == "中華風(外)")
            locationname = "アジア";
        else if (locationname == "中華風(中)")
            locationname = "アジアの建物";
        else if (locationname == "洋風(外)")
            locationname = "西洋";
        else if (locationname == "洋風(中)")
            locationname = "西洋の建物";
        else if (locationname == "和風(外)")
            locationname = "和風";
        else if (locationname == "和風(中)")
            locationname = "和風の建物";
        return locationname;
    }
    //居場所を設定する
    public void SetLocation(string stagetag)
    {
        GetUI.ToolBar.SetLocation(GetLocationName(stagetag));
    }

    /// <summary>
    /// 背景表示
    /// </summary>
    /// <param name="leveltag"></param>
    /// <param name="stagetag"></param>
    public void BgShow(string leveltag, string stagetag)
    {
        // BgMovedEvent and BGMVolume read the current tag from the background manager rather than
        // stagetag, so they run after manager.BgMove.
        manager.BgMove(leveltag, stagetag); //背景移動

        GetUI.ToolBar.SetLocation(GetLocationName(stagetag));

        BgMovedEvent(stagetag);
        //上画面を表示していたら閉じる
        if (manager.IsBgUp)
        {
            // Closing open up screens also hides the bottom toolbar.
            manager.AllBgUpClose();
            GetUI.ToolBar.IsToolBarActive(ToolBarType.Bottom, false);
        }

        // The manager's own BgMovedEvent runs after this class has updated its buttons and the up
        // screens are closed.
        manager.BgMovedEvent(stagetag);
        BGMVolume();
    }
    
    /// <summary>
    /// Set by BgMove and cleared near the end of IMoveBg, so a second move cannot start while one
    /// is running.
    /// </summary>
    private bool ismove;
    /// <summary>
    /// 背景移動
    /// </summary>
    /// <param name="bgtag"></param>
    private void BgMove(string leveltag, string bgtag)
    {
        //移動中は処理しない
        if (ismove) return;
        ismove = true;

        // BgMove passes no fade callbacks, so the two-argument IMoveBg overload is used.
        CoroutineCommon.Start(IMoveBg(leveltag, bgtag));
    }

    /// <summary>
    /// アイテム入手（リメイク版）
    /// </summary>
    public void GetItemSeif(string savetag, string calltag)
    {
        // Runs once per savetag. The flag is set before any UI work, so a second call with the
        // same tag does nothing.
        if (!Session.GetBool(savetag))
        {
            Session.SetBool(savetag, true);

            GetUpScreen.AllClose(false);
            // Both the item up screen and any background up screens close before the pickup text
            // shows.
            manager.AllBgUpClose(); //アイテム入手時上画面表示を消す

            string leveltag = string.Empty;
            // A null or empty calltag picks random 共通 pickup text ending in 1 or 2. Otherwise the
            // given tag is read from this scene's level.
            if (string.IsNullOrEmpty(calltag))
            {
                leveltag = "共通";
                calltag = PublicMethod.StringBuild("アイテム入手時_", UnityEngine.Random.Range(1, 3));
            }
            else
                leveltag = st_leveltag;
            manager.TextWindowShow(leveltag, calltag);
        }
    }

    /// <summary>
    /// 一度だけ再生するシーンサの表示（イベント関連だと上手く作動しないとのこと）
    /// </summary>
    /// <param name="calltag"></param>
    public void OnceStageSerif(string savetag, string calltag)
    {
        // Uses the same one-time Session rule as GetItemSeif. Per its summary,
        // OnceStageSerif_Event is the variant meant for event flows.
        if (!Session.GetBool(savetag))
        {
            Session.SetBool(savetag, true);
            manager.TextWindowShow_Stage(calltag);
        }
    }

    /// <summary>
    /// 一度だけ再生するシーンサの表示（イベント関連で使用する際はこっちを使用）
    /// </summary>
    /// <param name="savetag"></param>
    /// <param name="calltag"></param>
    /// <returns></returns>
    public IEnumerator OnceStageSerif_Event(string savetag, string calltag)
    {
        if (!Session.GetBool(savetag))
        {
            Session.SetBool(savetag, true);
            // The flag is set before yielding, so a second call made while the text is shown skips
            // it.
            yield return manager.TextWindowEventShow_Stage(calltag);
        }
    }

    public IEnumerator IInputSerif(bool issuccess)
    {
        // false picks 入力_間違う_ lines and true picks 入力_正解_ lines, each with a random suffix of 1 or
        // 2.
        string calltag = issuccess == false ? "入力_間違う_" : "入力_正解_";
        calltag = PublicMethod.StringBuild(calltag , UnityEngine.Random.Range(1, 3));

        yield return manager.TextWindowEventShow("共通", calltag);
    }
    public IEnumerator IInputSerif()
    {
        yield return manager.TextWindowEventShow_Common("開いた");
    }

    /// <summary>
    /// 入力失敗
    /// </summary>
    public void InputFailed()
    {
        string calltag = "入力_失敗";
        calltag = PublicMethod.StringBuild(calltag);
        manager.TextWindowShow("共通", calltag);
    }

    /// <summary>
    /// シーンテキスト表示
    /// </summary>
    /// <param name="calltag"></param>
    public void OnSerif_Stage(string calltag)
    {
        manager.TextWindowShow_Stage(calltag);
    }
    /// <summary>
    /// シーンテキストのワンス
    /// </summary>
    /// <param name="calltag"></param>
    public void OnOnceSerif_Stage(string calltag)
    {
        // The Session key joins the scene name, calltag and "_st". The same calltag therefore
        // shows once per scene, separately from OnOnceSerif_Common, which uses "_com".
        string leveltag = PublicMethod.StringBuild(SceneMerge.GetActiveSceneName(), "_", calltag, "_st");
        if (!Session.GetBool(leveltag))
        {
            Session.SetBool(leveltag, true);
            manager.TextWindowShow_Stage(calltag);
        }
    }

    /// <summary>
    /// 共通テキスト表示
    /// </summary>
    /// <param name="calltag"></param>
    public void OnSerif_Common(string calltag)
    {
        manager.TextWindowShow_Common(calltag);
    }
    /// <summary>
    ///  共通テキストのワンス
    /// </summary>
    /// <param name="calltag"></param>
    public void OnOnceSerif_Common(string calltag)
    {
        string leveltag = PublicMethod.StringBuild(SceneMerge.GetActiveSceneName(), "_", calltag, "_com");
        if (!Session.GetBool(leveltag))
        {
            Session.SetBool(leveltag, true);
            manager.TextWindowShow_Common(calltag);
        }
    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="audioid"></param>
    public void SoundPlay(string audioid)
    {
        AudioController.Play(audioid);
    }

    private AudioObject bgm;
    /// <summary>
    /// 居間 gets 0.6, トンネル gets 0.4 and any other background gets 1. The value is applied only when
    /// bgm holds an AudioObject.
    /// </summary>
    private void BGMVolume()
    {
        string stagetag = GetBg.GetBgTag;
        float volume = 1f;

        if (stagetag == "居間")
            volume = 0.6f;
        else if (stagetag == "トンネル")
            volume = 0.4f;

        if (bgm != null)
            bgm.volume = volume;
    }

    public void BGMStop()
    {
        AudioController.StopMusic(0.5f);
    }


    //SE時間待ち
    public IEnumerator IAudioLengthWait(string audiotag)
    {
        yield return IAudioLengthWait(audiotag, 0.5f);
    }
    /// <summary>
    /// オーディオの長さ待ち
    /// </summary>
    /// <param name="audiotag"></param>
    /// <returns></returns>
    public IEnumerator IAudioLengthWait(string audiotag, float waittime)
    {
        // Waits for the clip plus the margin. For example, a 1.2 s clip with the default 0.5 waits
        // 1.7 s; when Play returns null, the wait is 0.5 s whatever waittime is.
        float cliplength = waittime;

        AudioObject audio = AudioController.Play(audiotag);
        if (audio != null)
            cliplength = audio.clipLength + waittime;
        else
            cliplength = 0.5f;

        yield return CoroutineCommon.Wait(cliplength);
    }

    /// <summary>
    /// イベント起動
    /// </summary>
    public void EventExecute(string key)
    {
        // A missing key only logs a message. A null Events table skips both the lookup and the
        // log.
        if (Events != null)
        {
            if (Events.ContainsKey(key))
            {
                Events[key]();
            }
            else Debug.LogFormat("None Event: {0}", key);
        }
    }

    public void Clear()
    {
        // Deletes every Session flag, including the one-time text and item flags set by the
        // methods here.
        Session.AllDelete();
    }

    //セッションをオンにする
    public void SetOnFlag(string flagtag)
    {
        Session.SetBool(flagtag, true);
    }

    public void SetOffFlag(string flagtag)
    {
        Session.SetBool(flagtag, false);
    }

    //データ保存
    public void SetOnData(string flagtag)
    {
        // Unlike the Session flags, these values go to PlayerPrefs and are stored as 1 or 0.
        PlayerPrefs.SetInt(flagtag, 1);
    }

    public void SetOffData(string flagtag)
    {
        PlayerPrefs.SetInt(flagtag, 0);
    }

    /// <summary>
    /// タッピングしているアイテムが指定のアイテムで上画面が指定のアップ画面かのチェック
    /// </summary>
    /// <param name="selectitem"></param>
    /// <param name="upobj"></param>
    public bool IsItemtoUp(string selectitem, string upobj)
    {
        // True only when both the selected item and the open up screen's tag match.
        return GetItem.SelectedItem == selectitem &&
            GetUpScreen.GetUpObjTag == upobj;
    }
    /// <summary>
    /// 引き出しを棚の2択が出来る(旧)
    /// </summary>
    /// <param name="isshelf">trueなら棚</param>
    public void ShelfToDrawerSound(bool isshelf)
    {
        string audioid = string.Empty;

        if (isshelf)
            audioid = "shelf_box_open";
        else
            audioid = "drawer";

        AudioController.Play(audioid);
    }

    //背景移動
    public void OnBg01Move()
    {
        // Each move passes the same tag as level and stage. BgMove ignores the call while another
        // move is running.
        BgMove("壊れた船", "壊れた船");
    }
    public void OnBg02Move()
    {
        BgMove("洞窟", "洞窟");
    }
    public void OnBg03Move()
    {
        BgMove("滝", "滝");
    }
    public void OnBg04Move()
    {
        BgMove("中華風(外)", "中華風(外)");
    }
    public void OnBg05Move()
    {
        BgMove("中華風(中)", "中華風(中)");
    }
    public void OnBg06Move()
    {
        BgMove("洋風(外)", "洋風(外)");
    }
    public void OnBg07Move()
    {
        BgMove("洋風(中)", "洋風(中)");
    }
    public void OnBg08Move()
    {
        BgMove("和風(外)", "和風(外)");
    }
    public void OnBg09Move()
    {
        BgMove("和風(中)", "和風(中)");
    }
    public void OnBg10Move()
    {
        BgMove("間欠泉", "間欠泉");
    }

    public void VoidMethod() { }
}
