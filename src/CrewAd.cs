/*
 * Shows a web page ad in a WebViewObject added to this GameObject, loading the URL from a
 * CrewData. Init builds and loads the view once. The view's load and error callbacks both go
 * through Loaded, which records whether the page loaded and raises OnLoaded. Show and Hide need
 * both a successful Init and a successful load, then switch visibility through IsShow and raise
 * OnShow or OnHide. JS messages from the page are passed on to OnJSEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using AdData;
using AdExtension;

/// <summary>
/// WebView 広告
/// </summary>
public class CrewAd : MonoBehaviour {
    /// <summary> 広告読み込み時処理  </summary> 
    public event Action<bool, string> OnLoaded {
        // Each event adds to or removes from a private delegate field, which the private methods
        // below invoke after a null check.
        add { onloaded += value; }
        remove { onloaded -= value; }
    }
    /// <summary> JS読み込みイベント</summary>
    public event Action<string> OnJSEvent {
        add { onjsevent += value; }
        remove { onjsevent -= value; }
    }
    /// <summary> 広告表示時</summary>
    public event Action OnShow {
        add { onshow += value; }
        remove { onshow -= value; }
    }
    /// <summary> 広告非表示時</summary>
    public event Action OnHide {
        add { onhide += value; }
        remove { onhide -= value; }
    }

    //--------------------------------------------------

    /// <summary> 広告の表示状態 </summary> 
    private bool isshow = false;
    /// <summary> 広告の表示状態の判定を設定・取得する </summary> 
    public bool IsShow {
        // The flag is stored even before a view exists; visibility is applied to the view only
        // when one has been created.
        set {
            isshow = value;
            if (self != null) {
                self.SetVisibility(isshow);
            }
        }
        get {
            return isshow;
        }
    }

    //--------------------------------------------------

    /// <summary> 広告の読み込み時処理 </summary>
    private Action<bool, string> onloaded;   //ページ読み込み完了時

    /// <summary> JSイベント受信機関係 </summary>
    private Action<string> onjsevent; //JSイベント受信機

    /// <summary> 広告の表示時 </summary>
    private Action onshow;

    /// <summary> 広告の非表示時 </summary>
    private Action onhide;

    //--------------------------------------------------

    /// <summary> WebView本体 </summary>
    private WebViewObject self;

    private bool isinit; //初期化完了

    private bool isshowed; //広告表示完了

    /// <summary>
    /// 引数のCrewDataを参照して広告初期化をします。
    /// </summary>
    public void Init(CrewData data) {
        // Later calls do nothing while a view exists, even with a different CrewData, so the
        // loaded URL stays the same.
        if (self == null) {
            isinit = false;
            self = gameObject.AddComponent<WebViewObject>();
            self.Init(
                OnJSReceiver,        // JSイベントを受け取る処理の設定
                true,        // UIの設定
                string.Empty,        // WebViewのuserAgentの設定
                OnErrReceiver,        // エラーイベントを受け取る処理の設定
                OnLoadReceiver,        // 読み込み完了時の処理
                true       // 透過のフラグ
                );
            // If margin setup or LoadURL throws, the component is destroyed and the field cleared,
            // so a later Init starts over.
            try {
                //WebView情報の設定
                SetUniWebViewMargin();
                self.LoadURL(data.URL);

                isinit = true;
            } catch (Exception err) {
                Destroy(self);
                self = null;
                AdDebug.LogWarning("Crew------->" + err.Message);
            }

        }
    }

    //---WebView関連--------------------------------------

    /// <summary> UniWebView表示マージンの設定をします </summary>
    void SetUniWebViewMargin() {
        try {
            //FULLscreen or margin設定
            self.SetMargins(0, 0, 0, 0);
        } catch (Exception e) {
            AdDebug.LogWarning("Crew------->" + e.Message);
            isinit = false;
            // Throws so that Init's catch removes the view; the original message is only logged
            // here.
            throw new System.Exception();
        }
    }
    //---WebView関連--------------------------------------
    /// <summary> 広告の表示 </summary>
    public void Show() {
        if (!isinit) {
            AdDebug.LogWarning("Crew--->Init Err!!");
            return;
        }

        // isshowed is set by the load callbacks: true after OnLoadReceiver and false after
        // OnErrReceiver, so an error after a good load blocks Show and Hide again.
        if (!isshowed) {
            AdDebug.LogWarning("Crew--->Load Err!!");
            return;
        }
        IsShow = true;

        if (onshow != null) {
            onshow();
        }
    }

    /// <summary> 広告の非表示(※破棄では無いので注意) </summary>
    public void Hide() {
        if (!isinit) {
            AdDebug.LogWarning("Crew--->Init Err!!");
            return;
        }

        if (!isshowed) {
            AdDebug.LogWarning("Crew--->Load Err!!");
            return;
        }
        // Only hides the view; it stays loaded, and Init will not rebuild it while it exists.
        IsShow = false;

        if (onhide != null) {
            onhide();
        }
    }
    private void Loaded(bool issuccess, string message) {
        // Updated before listeners run, so an OnLoaded handler that calls Show on success already
        // passes the load check.
        isshowed = issuccess;

        if (onloaded != null) {
            onloaded(issuccess, message);
        }
    }

    /// <summary> JSイベントの通知 </summary>
    private void JSEvent(string message) {
        if (onjsevent != null) {
            onjsevent(message);
        }
    }

    private void OnLoadReceiver(string message) {
        AdDebug.Log(string.Format("Crew---------->OnLoadReceiver\nmessage :{0}", message));
        Loaded(true, message);
    }

    private void OnErrReceiver(string message) {
        AdDebug.Log(string.Format("Crew---------->OnErrReceiver\nmessage :{0}", message));
        Loaded(false, message);
    }

    private void OnJSReceiver(string message) {
        AdDebug.Log(string.Format("Crew---------->OnJSReceiver\nmessage :{0}", message));
        JSEvent(message);
    }


}
