/*
 * Stage-clear screen. Init caches parts and adds two alpha tweens to fadesprite, and FadeInit
 * configures them. FadeStart saves progress and plays the first tween, which dims the screen and
 * then reveals the clear button. OnClearButton fades the button out and plays the second tween to
 * full opacity, which hides the fade screen and runs the action given to FadeInit. EventStart is a
 * separate path that saves progress and shows clearobj. The Home, Select, Retry and Next buttons
 * each start one scene transition through OnButton.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using ActTransmission;

namespace UI
{
    public class UIStageClear : UnityEngine.MonoBehaviour, IUIObject
    {
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject panel;       //クリアスクリーン

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject clearfade;       //クリアスクリーンのフェード

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject fadesprite;       //クリアスクリーンのフェード

        [UnityEngine.SerializeField]
        private TweenAlpha     clearbutton;     //クリアボタン 

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject clearobj;      //クリア時に表示する演出用オブジェクト

        /// <summary>
        /// End alpha of the dimming tween and start alpha of the final one. For example, 0.3 dims
        /// the screen to 30% before the button appears.
        /// </summary>
        [UnityEngine.SerializeField]    
        [MyRange(0.0f, 1.0f)]
        private float fadealpha = 0.3f;

        public event System.Action OnClearShow;

        public event StageExtension.DelayProcessing OnShow;

        private  BaseGameManager   manager;             //ゲーム全体の管理クラス
        
        /// <summary>
        /// Filled by Init with exactly two tweens: index 0 dims the screen and index 1 finishes the
        /// fade.
        /// </summary>
        private List<TweenAlpha>    clearfades = new List<TweenAlpha>();

        /// <summary>
        /// Created by FadeInit. OnClearButton plays it, so FadeInit must run before any tap.
        /// </summary>
        private TweenAlpha          re_clearbutton;

        private  UnityEngine.Collider2D coll_clearbutton;      //クリアボタンのCollider2D

        private  int                stageid;                //ステージ番号

        /// <summary>
        /// Set by the first of OnHome, OnSelect, OnRetry or OnNext and never reset in this class,
        /// so only one transition can start.
        /// </summary>
        private  bool               istap               = false;    //ホームorステージセレクトorリトライボタンを押した
        /// <summary>
        /// Makes OnClearButton act only once.
        /// </summary>
        private  bool               isclearbutton       = false;    //クリアボタンを押した
        /// <summary>
        /// Set by FadeStart. EventStart then skips the clear sound, because FadeStart has already
        /// played it.
        /// </summary>
        private  bool               isfade              = false;    //フェード動作中

        public bool IsActive { get{return panel.activeSelf;} set{panel.SetActive(value);} }
        /// <summary>
        /// Turning a sub-screen on also activates panel. Turning it off leaves an active panel as
        /// it is.
        /// </summary>
        public bool IsFadeScreen { get{return clearfade.activeSelf;} set{ if(!IsActive)IsActive = value; clearfade.SetActive(value);} }
        public bool IsClearScreen { get{return clearobj.activeSelf;} set{ if(!IsActive)IsActive = value; clearobj.SetActive(value); } }

        public void Init(BaseGameManager _manager)
        {
            // Requires fadesprite, and a clearbutton that has a Collider2D.
            manager = _manager;
            stageid = SceneMerge.GetActiveSceneID();
            
            for (int i = 0; i < 2; i++)
            {
                // The tweens are disabled so they don't play by themselves. They only run through
                // PlayForward.
                clearfades.Add(fadesprite.AddComponent<TweenAlpha>());
                clearfades[i].enabled = false;
            }

            coll_clearbutton = clearbutton.GetComponent<UnityEngine.Collider2D>();
            // The button stays untappable until the dimming tween finishes.
            coll_clearbutton.enabled = false;
        }

        public void FadeInit(float fadetime, System.Action action)
        { 
            // The dimming step is fixed at 0.5 seconds. fadetime only sets the button fade-out and
            // the final fade.
            clearfades[0].duration = 0.5f;
            clearfades[0].from = 0.0f;
            clearfades[0].to = fadealpha;
            clearfades[0].SetOnFinished(()=>
            {
                // When the dim ends, the reveal goes through CoroutineCommon.Wait, which fades the
                // button in and enables its collider.
                CoroutineCommon.Wait(()=>
                {
                    clearbutton.PlayForward();
                    coll_clearbutton.enabled = true;
                });
            });

            re_clearbutton           = clearbutton.gameObject.AddComponent<TweenAlpha>();
            re_clearbutton.enabled   = false;
            re_clearbutton.duration  = fadetime;
            // The fade-out starts from the button's shown alpha, so there is no jump.
            re_clearbutton.from      = clearbutton.to;
            re_clearbutton.to        = 0.0f;

            clearfades[1].duration = fadetime;
            // Continues from the dimmed level. With fadealpha 0.3, this fades from 0.3 to 1.
            clearfades[1].from = clearfades[0].to;
            clearfades[1].to = 1.0f;
            clearfades[1].SetOnFinished(()=>
            {
                // The fade screen is hidden before the caller's action runs.
                IsFadeScreen = false;
                action();
            });
        }

        public void FadeStart()
        {
            // Progress is saved before any animation starts.
            isfade = true;
            SetData();
            AudioController.Play("clear");
            IsFadeScreen = true;
            clearfades[0].PlayForward();
        }

        //クリアボタンを押した際に呼び出す関数
        public void OnClearButton()
        { 
            if(isclearbutton)
                return;

            if (SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play("btn");
            }
            
            // The collider is disabled and the flag set before the tweens start, so repeated taps
            // during the fade are ignored.
            coll_clearbutton.enabled = false;
            isclearbutton = true;
            re_clearbutton.PlayForward();
            clearfades[1].PlayForward();
        }

        //ステージクリア情報の保存
        public void SetData()
        {
            // Marks the next stage as released and the current stage as cleared in PlayerPrefs.
            // For example, on stage 3 it sets the release key for 4 and the clear key for 3 to 1.
            // Only the first clear sends a log to the server, so calling it again from EventStart
            // changes nothing.
            stageid = SceneMerge.GetActiveSceneID();
            string releasestagename = PublicMethod.StringBuild("stage", (stageid + 1), "_release");
            if (PlayerPrefs.GetInt(releasestagename, 0) == 0)
            {
                PlayerPrefs.SetInt( releasestagename, 1);
            }

            string nowstagename = PublicMethod.StringBuild("stage", stageid, "_clear");
            if(PlayerPrefs.GetInt(nowstagename, 0) == 0)
            {
                PlayerPrefs.SetInt( nowstagename, 1);

                PostData logdata = new PostData("clearstage", stageid);
                CoroutineCommon.Start( DataTransmission.LogToServer(logdata) );
            }
        }

        public void EventStart() 
        {
            if(!isfade)
            {
                AudioController.Play("clear");
            }

            // OnClearShow subscribers run before the progress is saved.
            if(OnClearShow != null)
                OnClearShow.Invoke();

            SetData();
            IsClearScreen = true;
            
            if(AdExtension.Singleton<AdManager>.Instance != null)
            {
                 AdExtension.Singleton<AdManager>.Instance.RectangleShow("レクタングル");
            }

            if(OnShow != null)
            { 
                // The OnShow coroutine is given an empty completion callback and run through
                // CoroutineCommon.
                CoroutineCommon.Start(OnShow(()=>
                {
                }));
            }
        }

        //-- ボタン系-------------------------------------------------->>>
        //ホームボタンを押した際のリアクション
        public void OnHome()
        {
            if(CameraFade.IsActive || istap)
                return;

            // The flag is set before the coroutine starts, so a second tap in the same frame is
            // ignored.
            istap = true;
            StartCoroutine(OnButton("Home", "home"));
        }

        //ステージセレクトボタンを押すときのリアクション
        public void OnSelect()
        { 
            if(CameraFade.IsActive || istap)
                return;

            istap = true;
            StartCoroutine(OnButton("Select", "select"));
        }

        public void OnRetry()
        {
            if(CameraFade.IsActive || istap)
                return;

            istap = true;
            StartCoroutine(OnButton(SceneMerge.GetActiveSceneName(), "retry"));
        }

        public void OnNext()
        {
            if(CameraFade.IsActive || istap)
                return;

            istap = true;
            string scenename = "Home";
            // Stages below 8 go to the next stage. For example, stageid 7 builds the name from
            // "Stage" and "08". Stage 8 and above return to Home.
            if(stageid < 8)
            {
                scenename = PublicMethod.StringBuild("Stage", (stageid + 1).ToString("d2"));
            }
            StartCoroutine(OnButton(scenename, "next"));
        }

        public void OnMail()
        {
            // The exclusion flag is set before leaving the app for the mail client.
            AdInterstitial.IsExclusion = true;

            if (SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play("btn");
            }
            
            //メール送信先
            string mail = "support@studio.example";
            //subject
            string subject = PublicMethod.StringBuild("android", " ", "1.0.1", " ", "伝説の虹", "：不具合報告");
            // The subject is escaped before it goes into the mailto link.
            subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));

            string url =
                PublicMethod.StringBuild("mailto:", mail, "?subject=", subject);
            
            Application.OpenURL(url);
        }

        public void OnSNS()
        {  
        }

        /// <summary>
        /// Hides both ads, fades the music out over 0.5 seconds, plays the button sound, shows the
        /// loading text and locks the fade. It then waits on CameraFade.Trans to load scenename.
        /// </summary>
        private IEnumerator OnButton(string scenename, string btn_type, IEnumerator ienumerator = null)
        {
            if(AdExtension.Singleton<AdManager>.Instance != null)
            {
                AdExtension.Singleton<AdManager>.Instance.BannerHide();                
                AdExtension.Singleton<AdManager>.Instance.RectangleHide();
            }

            //BGMのフェードアウトを開始
            AudioController.StopMusic(0.5f);

            AudioObject audio =
                AudioController.Play("btn");

            CameraFade.IsLoadingTextShow = true;
            
            CameraFade.IsFadeLock = true;

            yield return CameraFade.Trans(0.5f, scenename);                 //0.5
        }
        //<<<---------------------------------------------------------
    }
}
