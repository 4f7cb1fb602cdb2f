using System;
using UnityEngine;
using AdData;
using AdDataExtension;
using AdExtension;

namespace WebViewAd {
    /// <summary>
    /// A house banner: a page of the game's server shown in a web view at the banner's place.
    /// </summary>
    public class WebViewAdBanner : MonoBehaviour {
        /// <summary> ページ読み込み完了 (message, calltag) </summary>
        public event Action<string, string> OnLoad;
        /// <summary> バナーのタップ (message, calltag) </summary>
        public event Action<string, string> OnClick;
        /// <summary> 読み込み失敗 (message, calltag) </summary>
        public event Action<string, string> OnFailed;

        private WebViewObject webview;
        private string calltag;

        /// <summary>
        /// Creates the web view, hidden, at the banner's place and starts loading the page. A data
        /// set without an http(s) address throws, and AdManager drops the banner.
        /// </summary>
        public void Init(WebViewData.BannerData data) {
            if (!data.IsAvailability) {
                throw new AdInitException("webview");
            }
            calltag = data.CallTag;
            webview = gameObject.AddComponent<WebViewObject>();
            webview.Init(OnJSReceiver, true, string.Empty, OnErrReceiver, OnLoadReceiver, true);
            WebViewMargin margin = GetMargin(data.Point, data.Size);
            webview.SetMargins(margin.Left, margin.Top, margin.Right, margin.Bottom);
            webview.SetVisibility(false);
            webview.LoadURL(data.URL);
        }

        /// <summary>
        /// The banner is centred across the screen and put at the top, the middle or the bottom;
        /// its size in layout pixels is scaled by the web view's pixel ratio.
        /// </summary>
        private static WebViewMargin GetMargin(BannerPoint point, BannerSize size) {
            int width = Mathf.CeilToInt((size == BannerSize.SIZE_300x250 ? 300 : 320) * DeviceInfo.WebDpiRatio);
            int height = Mathf.CeilToInt((size == BannerSize.SIZE_300x250 ? 250 : 50) * DeviceInfo.WebDpiRatio);
            int left = (Screen.width - width) / 2;
            int top = 0;
            if (point == BannerPoint.BOTTOM_CENTER) {
                top = Screen.height - height;
            }
            else if (point == BannerPoint.MIDDLE_CENTER) {
                top = (Screen.height - height) / 2;
            }
            return new WebViewMargin(left, top, Screen.width - width - left, Screen.height - height - top);
        }

        public void Show() {
            if (webview != null) webview.SetVisibility(true);
        }

        public void Hide() {
            if (webview != null) webview.SetVisibility(false);
        }

        private void OnLoadReceiver(string message) {
            if (OnLoad != null) OnLoad(message, calltag);
        }

        private void OnErrReceiver(string message) {
            if (OnFailed != null) OnFailed(message, calltag);
        }

        /// <summary>
        /// A tap on the page calls Unity.call with the address to open, which opens outside the app.
        /// </summary>
        private void OnJSReceiver(string message) {
            Application.OpenURL(message);
            if (OnClick != null) OnClick(message, calltag);
        }
    }
}
