/*
 * In-game menu panel. Init must run first, because every handler goes through the manager and
 * stage ID it stores. Opening the menu pauses the music, shows body, turns on the background and
 * raised-screen colliders, and swaps the banners for one rectangle ad. MenuClose_NoSE undoes each
 * of these and runs the back button's callback. The navigation buttons run the callbacks
 * registered through the Set*Event methods. Hint and answer close the menu silently and show text
 * from the downloaded hint data, or from the bundled data when the download has none.
 */
using System;

namespace UI
{
    public class UIMenu : UnityEngine.MonoBehaviour, IUIObject
    {
        /// <summary>
        /// Chooses which rectangle placement MenuShow and OptionHide request. A value outside these
        /// three cases requests no rectangle.
        /// </summary>
        public enum AdPoint
        {
            Center,
            Top,
            Bottom
        }

        //Menu内にある各ボタンを管理する
        [System.Serializable]
        public class Button
        {
            public ButtonObj home;           //ホームへ移動するボタン
            public ButtonObj stageselect;            //ステージセレクトに移動するボタン
            public ButtonObj back;         //メニューボタンを閉じるボタン
            public ButtonObj hint;               //ヒントを見る
            public ButtonObj answer;         //答えを見る
            public ButtonObj mail;               //不具合報告ボタン
            public ButtonObj escape;             //他のゲーム
        }

        [UnityEngine.SerializeField]
        private AdPoint adpoint;

        /// <summary>
        /// Turned on by OnSV while the sound-volume panel is open, and turned off again by
        /// OptionHide.
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.Collider2D coll;                //クリック判定

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject body;

        [UnityEngine.SerializeField]
        private Button button;

        /// <summary>
        /// Optional. When it is unassigned, Init skips the download setup and HintShow always uses
        /// the bundled hint data.
        /// </summary>
        [UnityEngine.SerializeField]
        private EscapeSystem.HintTextDL hinttext;           //ヒント・答えのダウンロード

        /// <summary>
        /// Stays 1 until Init reads the active scene ID, and HintShow uses it as the index into the
        /// hint data.
        /// </summary>
        private  int        stageid = 1;                     //現在ステージ
        private  BaseGameManager manager;                    //ゲーム全体の管理クラス

        /// <summary>
        /// While true, OnHome and OnSelect ignore taps.
        /// </summary>
        private  bool       istap   = false;                //ホームorステージセレクトボタンを押した
        private  bool       issv_close = false;

        /// <summary>
        /// Keys passed to hinttext.GetData. They are built once in Init.
        /// </summary>
        private  string     hinttag;
        private  string     answertag;
        /// <summary>
        /// Set by HintShow and cleared on the next MenuClose_NoSE.
        /// </summary>
        private  bool       istextwindow    = false;        //テキストウィンドウは閉じたか

        public System.Action showfinish = null;
        private GameAd          gamead;

        /// <summary>
        /// coll must be assigned. Unlike IsActive, this property has no null check.
        /// </summary>
        public bool IsColl
        {
            get{ return coll.enabled;}
            set{ coll.enabled = value;}
        }

        public bool IsActive
        {
            // A missing body reads as inactive, and setting the value then has no effect.
            get{ return body != null && body.activeSelf;}
            set{ if(body != null) body.SetActive(value);}
        }

        public Button GetButton{ get{ return button;} }

        //入れ初め設定時に呼び出し
        public void Init(BaseGameManager _manager)
        {
            // Every later handler dereferences manager, so Init has to run before any of them.
            this.manager = _manager;

            // Hides body if it was left active in the scene, so the menu starts closed.
            if (IsActive)
                IsActive = false;

            IsAnswer   = false;

            stageid     = SceneMerge.GetActiveSceneID();
            hinttag     = PublicMethod.StringBuild("hint");
            answertag   = PublicMethod.StringBuild("answer");

            if (hinttext != null)
                hinttext.Init(stageid, HintDataUtility.Data.Hint1.Path);
        }

        //メニューボタンを押したときのリアクション
        public void OnMenu()
        {
            // Taps are ignored while a camera fade is running.
            if (CameraFade.IsActive)
                return;

            MenuSound("up");
            MenuShow();
        }

        public void MenuShow()
        {
            // A zero fade pauses the music at once. MenuClose_NoSE resumes it the same way.
            AudioController.PauseMusic(0.0f);
            IsActive = true;

            // These colliders stay on while the menu is open, and MenuClose_NoSE releases them.
            manager.GetBgObj.IsColl = true;
            
            if(manager.GetUpScreen.IsUp)
            {
                manager.GetUpScreen.IsColl = true;
            }

            if(manager.GetTextWindow.IsActive)
            {
            }

            // AdManager may be absent, so each ad call is guarded. The banner is hidden first, and
            // then only the rectangle chosen by adpoint is shown.
            if (AdExtension.Singleton<AdManager>.Instance != null)
            {
                AdExtension.Singleton<AdManager>.Instance.BannerHide();
                if (adpoint == AdPoint.Top)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("上段レクタングル");
                }
                else if (adpoint == AdPoint.Center)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("レクタングル");
                }
                else if (adpoint == AdPoint.Bottom)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("下段レクタングル");
                }
            }
        }

        public void OnBack()
        {
            if(CameraFade.IsActive)
                return;

            // Only plays the close sound. Closing happens through MenuClose.
            MenuSound("btn_close");
        }

        //メニューを閉じるときのリアクション
        public void MenuClose()
        {
            // Plays the close sound and then runs the shared teardown in MenuClose_NoSE.
            AudioController.UnpauseMusic(0.0f);
            MenuSound("btn_close");
            IsActive = false;
            MenuClose_NoSE();
        }

        public void MenuClose_NoSE()
        {
            AudioController.UnpauseMusic(0.0f);
            IsActive = false;
            // When the up screen is raised, only its collider is released and the background
            // collider stays on. Otherwise the background collider is released.
            if (!manager.GetUpScreen.IsUp)
            {
                manager.GetBgObj.IsColl = false;
            }

            if (manager.GetUpScreen.IsUp)
            {
                manager.GetUpScreen.IsColl = false;
            }

            // Runs the callback stored with SetBackEvent, so it fires on every close, including
            // the silent closes from OnHint and OnAnswer.
            if (button.back != null)
                button.back.EventExecute();

            if (istextwindow)
            {
                istextwindow = false;
            }

            // Hides the rectangle and shows both banners again, reversing MenuShow.
            if (AdExtension.Singleton<AdManager>.Instance != null)
            {
                AdExtension.Singleton<AdManager>.Instance.RectangleHide();
                AdExtension.Singleton<AdManager>.Instance.BannerShow("上段バナー");
                AdExtension.Singleton<AdManager>.Instance.BannerShow("下段バナー");
            }
        }

        public delegate bool onGameClose();

        public onGameClose OnGameClose      { get; set; }
        private bool GameClose()
        {
            // Returns false when no handler is set. Otherwise it returns the handler's result.
            return ( (OnGameClose != null) && (OnGameClose()) );
        }

        //ホームボタンを押した際のリアクション
        public void OnHome()
        {
            if(CameraFade.IsActive || istap)
                return;

            // Session data is cleared before the home callback runs.
            Session.AllDelete();

            if(button.home != null)
                button.home.EventExecute();         
        }

        //ステージセレクトボタンを押すときのリアクション
        public void OnSelect()
        {
            if(CameraFade.IsActive || istap)
                return;

            if(button.stageselect != null)
                button.stageselect.EventExecute();
        }

        public void OnMail()
        {
            if(CameraFade.IsActive)
                return;

            if(button.mail != null)
                button.mail.EventExecute();
        }
        
        //ヒントボタンを押したときのリアクション
        public void OnHint()
        {
            if(CameraFade.IsActive)
                return;

            // The menu is closed with the silent variant, so only the button sound plays before
            // the hint window opens.
            MenuSound("btn");
            MenuClose_NoSE();
            HintShow(hinttag, HintDataUtility.Data.Hint1);
        }

        //答えボタンを押したときのリアクション
        public void OnAnswer()
        {
            if(CameraFade.IsActive)
                return;

            MenuSound("btn");
            MenuClose_NoSE();
            // IsAnswer is set before the answer text is shown.
            IsAnswer = true;
            HintShow(answertag, HintDataUtility.Data.Answer);
        }

        /// <summary>
        /// Shows the stage's downloaded line in the text window; while the download lacks it
        /// ("None"), the bundled one of the hint data.
        /// </summary>
        private void HintShow(string tag, HintData.HintObject hint)
        {
            // The bundled text is indexed by stageid as it is. For example, stage 3 reads hint[3].
            string text = hinttext != null ? hinttext.GetData(tag) : "None";
            if (text == "None")
                text = hint[stageid];

            manager.GetTextWindow.Show(text);
            istextwindow = true;
        }

        public void SetBackEvent(EventDelegate.Callback callback)
        {
            // Replaces any earlier back callback through ButtonObj.SetEvent. An unassigned back
            // button is ignored, which is also how the other Set*Event methods behave.
            if(button.back != null)
                button.back.SetEvent(callback);
        }
        
        public void SetHomeEvent(EventDelegate.Callback callback)
        {
            if(button.home != null)
                button.home.SetEvent(callback);
        }
        
        public void SetSelectEvent(EventDelegate.Callback callback)
        {
            if(button.stageselect != null)
                button.stageselect.SetEvent(callback);
        }
        
        public void SetMailEvent(EventDelegate.Callback callback)
        {
        if(button.mail != null)
            button.mail.SetEvent(callback);
        }

        public void OnOtherEscape()
        {
            // The escape callback runs first, and then Application.OpenURL opens a fixed web page.
            if(button.escape != null)
                button.escape.EventExecute();
            
            string url = string.Empty;

            url = "https://links.example/other-escape";

            UnityEngine.Application.OpenURL(url);
        }

        public void SetOtherEscapeEvent(EventDelegate.Callback callback)
        {
            if(button.escape != null)
                button.escape.SetEvent(callback);
        }

        public void MenuOKSound()
        {
        }

        public void MenuBackSound()
        {
        }

        private void MenuSound(string soundname)
        {
            // Sounds are skipped when no AudioController instance exists.
            if (SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play(soundname);
            }
        }

        public event System.Action OnTutorial;

        //メニューボタンを押したときのリアクション
        public void OnTutorialButton()
        {
            MenuSound("btn");

            // Plays the button sound even when no subscriber is attached.
            if (OnTutorial != null)
                OnTutorial.Invoke();
        }

        public void OnSV()
        {
            // Only works when the sound-volume panel exists. It enables the menu collider, hides
            // the rectangle ad and shows the panel. OptionHide reverses the collider and ad steps.
            if(Singleton<UGUISoundVolume>.Instance != null)
            {
                IsColl = true;

                if(AdExtension.Singleton<AdManager>.Instance != null)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectanHide();
                }

                Singleton<UGUISoundVolume>.Instance.Show();
            }
        }
        
        public void OptionHide()
        {
            // Shows the same adpoint rectangle that MenuShow requests. The banner state is left
            // unchanged.
            IsColl = false;
            if(AdExtension.Singleton<AdManager>.Instance != null)
            {
                if (adpoint == AdPoint.Top)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("上段レクタングル");
                }
                else if (adpoint == AdPoint.Center)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("レクタングル");
                }
                else if (adpoint == AdPoint.Bottom)
                {
                    AdExtension.Singleton<AdManager>.Instance.RectangleShow("下段レクタングル");
                }
            }
        }

        /// <summary>
        /// This is set to false in Init and to true when the answer is shown.
        /// </summary>
        public bool IsAnswer   { get;private set; }
    }
}
