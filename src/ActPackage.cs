/*
 * Shows a web-view panel centred on a canvas, with its page loaded from a server URL. Awake
 * creates the WebViewObject and registers the receivers. Load sends the URL and sets isinit, and
 * the load or error receiver then sets isshowed. Show and Hide act only when both flags are true,
 * and both go through the IsShow setter. EnableDisplay makes a random display decision and sets
 * the web view margins beforehand.
 */
using UnityEngine;
using System;
using AdExtension;
using Act;
using UnityEngine.UI;

public class ActPackage : MonoBehaviour
{
    #region FIELD

    /// <summary>
    /// 表示用キャンバス
    /// </summary>
    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// 背景画像
    /// </summary>
    [SerializeField]
    private Image bg;

    /// <summary>
    /// 閉じるUI
    /// </summary>
    [SerializeField]
    private CanvasGroup close;

    /// <summary>
    /// 表示中
    /// </summary>
    private bool isshow;
    /// <summary>
    /// trueで自動的にshowします
    /// </summary>
    [SerializeField]
    private bool autoshow;

    /// <summary>
    /// ロード完了イベント
    /// </summary>
    public event Action<bool, string> OnLoaded;

    /// <summary>
    /// JS呼び出しイベント
    /// </summary>
    public event Action<string> OnJSEvent;

    /// <summary>
    /// Show呼び出しイベント
    /// </summary>
    public event Action OnShow;

    /// <summary>
    /// Hide呼び出しイベント
    /// </summary>
    public event Action OnHide;

    /// <summary>
    /// 出現率
    /// </summary>
    private int rate;

    private WebViewObject webviewobj;

    /// <summary>
    /// True once Load has passed the URL to the web view without throwing; cleared when setting the
    /// margins throws.
    /// </summary>
    private bool isinit;

    /// <summary>
    /// Result of the latest load callback: true from OnLoadReceiver, false from OnErrReceiver.
    /// </summary>
    private bool isshowed;

    /// <summary>
    /// 表示画像の基準幅(px)
    /// </summary>
    [SerializeField]
    private int imgwidth = 240;


    /// <summary>
    /// 何%の見た目の大きさで表示するか
    /// </summary>
    [SerializeField]
    [Range(1.25f, 1.5f)]
    private float aspectrate_max = 1.25f;
    #endregion

    #region PROPATY

    public bool IsShow
    {
        get
        {
            return isshow;
        }

        // Switches the background, the close UI alpha, the canvas and the web view together; bg
        // and the web view may be null, but close and canvas must be assigned.
        set
        {
            if (bg != null)
                bg.enabled = value;
            this.close.alpha = !value ? 0 : 1;
            isshow = value;
            canvas.enabled = value;
            if (webviewobj != null)
            {
                webviewobj.SetVisibility(isshow);
            }
        }
    }

    #endregion

    #region UNITY_METHOD

    private void Awake()
    {
        // A missing key gives 0, since Convert returns default(int).
        rate = ActData.GetInt("actadrate");
        if (this.close.alpha > 0)
        {
            this.close.alpha = 0;
        }
        if (webviewobj == null)
        {
            // Added to this GameObject once; the JS, error and load receivers below receive all of
            // its callbacks.
            webviewobj = gameObject.AddComponent<WebViewObject>();
            webviewobj.Init(OnJSReceiver, true, string.Empty, OnErrReceiver, OnLoadReceiver, true);
        }
    }
    #endregion

    #region PUBLIC_METHOD

    public bool EnableDisplay()
    {
        bool result;
        // Random.Range(int,int) excludes its upper bound and returns 1 to 9, so with ActAdRate 5
        // the values 1 to 4 pass, a 4 in 9 chance; a rate of 1 or lower never passes.
        if (AdUtility.IsAd && UnityEngine.Random.Range(1, 10) < AdUtility.ActAdRate)
        {
            try
            {
                SetUniWebViewMargin();
                AdDebug.Log("ActAd: Display OK");
                result = true;
            }
            catch (Exception e)
            {
                // SetUniWebViewMargin logs and rethrows, so a margin failure becomes a false
                // result here.
                AdDebug.LogWarning("ActPackage------->" + e.Message);
                result = false;
            }
        }
        else
        {
            AdDebug.Log("ActAd: dont Displayed");
            result = false;

            return result;
        }

        return result;

    }

    private void SetUniWebViewMargin()
    {
        // The scale is the shorter screen side over 640, capped at aspectrate_max; 1080x1920 gives
        // 1.6875, capped to 1.25, so with imgwidth 240 the panel is 300 by 450.
        var aspectrate = Mathf.Min(Screen.width, Screen.height) / 640f;
        if (aspectrate >= aspectrate_max)
        {
            aspectrate = aspectrate_max;
        }
        float widthpx = imgwidth * aspectrate;
        float heightpx = imgwidth * 1.5f * aspectrate;

        // Sizes are scaled by the web DPI ratio, rounded up, and halved by integer division.
        int half_width = Mathf.CeilToInt(widthpx * DeviceInfo.WebDpiRatio) / 2;
        int half_height = Mathf.CeilToInt(heightpx * DeviceInfo.WebDpiRatio) / 2;

        // With ratio 1 on 1080x1920, left and right are 540-150=390 and top and bottom are
        // 960-225=735; right and bottom are measured from the far edge, so odd screen sizes still
        // add up to the full width and height.
        int left_space = Screen.width / 2 - half_width;
        int top_space = Screen.height / 2 - half_height;
        int right_space = Screen.width - (Screen.width / 2 + half_width);
        int bottom_space = Screen.height - (Screen.height / 2 + half_height);

        try
        {
            // SetMargins takes left, top, right, bottom.
            webviewobj.SetMargins(left_space, top_space, right_space, bottom_space);
        }
        catch (Exception e)
        {
            AdDebug.LogWarning("actpackage------->" + e.Message);
            // Clearing isinit blocks Show and Hide until Load succeeds again.
            isinit = false;
            throw new Exception{};
        }
    }



    /// <summary>
    /// URLの取得
    /// </summary>
    private string GetAccessURL()
    {
        string id = string.Empty;

            id = "10226";

        // Joins the base URL, with its trailing slash trimmed and a fixed substring removed, to
        // fixed fid, os and version values and a unique id decrypted from a PlayerPrefs entry.
        string url = PublicMethod.StringBuild(ServerExamination.BaseURL.TrimEnd('/').Replace("whale", string.Empty),
            "api/escape/actpackage.php",
            "?fid=",id,
            "&os=", "android",
            "&version=", "101",
            "&unique_id=",Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
        return url;
    }

    /// <summary>
    /// ActPackageをロードします
    /// </summary>
    public void Load()
    {
        try
        {
            webviewobj.LoadURL(GetAccessURL());
            isinit = true;
        }
        catch (Exception e)
        {
            AdDebug.LogWarning("actpackage------->" + e.Message);
            throw new Exception{};
        }
    }

    /// <summary>
    /// ActPackageを表示します
    /// ロード中はブロックされます
    /// </summary>
    public void Show()
    {
        // Requires that Load ran and that the last load callback reported success.
        if (!isinit)
        {
            AdDebug.LogWarning("ActPackage--->Init Err!!");
            return;
        }

        if (!isshowed)
        {
            AdDebug.LogWarning("ActPackage--->Load Err!!");
            return;
        }

        IsShow = true;
        if (OnShow != null)
            OnShow();
    }

    /// <summary>
    /// ActPackageを非表示にします
    /// ロード中はブロックされます
    /// </summary>
    public void Hide()
    {
        if (!isinit)
        {
            AdDebug.LogWarning("ActPackage--->Init Err!!");
            return;
        }

        if (!isshowed)
        {
            AdDebug.LogWarning("ActPackage--->Load Err!!");
            return;
        }

        IsShow = false;
        if (OnHide != null)
            OnHide();
    }

    #region EVENTHANDLER

    /// <summary>
    /// ロード完了ハンドラ
    /// </summary>
    private void Loaded(bool issuccess, string message)
    {
        isshowed = issuccess;
        if (OnLoaded != null)
            OnLoaded(issuccess, message);
    }

    /// <summary>
    /// JS呼び出しハンドラ
    /// </summary>
    private void JSEvent(string message)
    {
        if (OnJSEvent != null)
            OnJSEvent(message);
    }
    #endregion 

    #region JS/LOADER_REACTION

    /// <summary>
    /// ロード完了ハンドラ
    /// </summary>
    private void OnLoadReceiver(string message)
    {

        AdDebug.Log(string.Format("actpacage---------->OnLoadReceiver[{0}]", message));
        // autoshow uses the IsShow setter directly, so it skips Show's checks and does not raise
        // OnShow.
        if (autoshow)
            IsShow = true;

        Loaded(true, message);
    }

    /// <summary>
    /// ロードエラーハンドル
    /// </summary>
    private void OnErrReceiver(string message)
    {
        AdDebug.Log(string.Format("actpacage---------->OnErrReceiver[{0}]", message));
        Loaded(false, message);
    }

    /// <summary>
    /// JS呼び出しハンドラー
    /// </summary>
    private void OnJSReceiver(string message)
    {
        AdDebug.Log(string.Format("actpacage---------->OnJSReceiver[{0}]", message));
        JSEvent(message);
    }

    #endregion

    #endregion
}
