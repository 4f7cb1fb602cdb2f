/*
 * Bridges a Java banner object to C# events: it calls the wrapped AndroidJavaObject, and through
 * AndroidJavaProxy it also serves as the Java listener whose onReceiveAd, onTapAd and onFailure
 * methods raise the matching C# events.
 */
using System;
using UnityEngine;

namespace ZucksAdNetwork
{
	class AndroidZucksBannerManager : AndroidJavaProxy, IZucksBannerManager
	{
		private AndroidJavaObject banner;

		public AndroidZucksBannerManager() : base("net.zucks.unity.UnityAdBannerListener")
		{
			banner = new AndroidJavaObject("net.zucks.unity.ZucksUnityAdBanner");
		}

        /// <summary>
        /// Each handler starts as an empty lambda, so the callback methods can invoke it with no
        /// null check; removing every subscriber still leaves the lambda in place.
        /// </summary>
        private EventHandler<EventArgs> receiveAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnReceiveAd
        {
            add { receiveAdHandler += value; }
            remove { receiveAdHandler -= value; }
        }

        private EventHandler<EventArgs> tapAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnTapAd
        {
            add { tapAdHandler += value; }
            remove { tapAdHandler -= value; }
        }

        private EventHandler<EventArgs> failAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnFailAd
        {
            add { failAdHandler += value; }
            remove { failAdHandler -= value; }
        }

        public void LoadBanner(string frameId, PositionX x, PositionY y, AdSizeType adSizeType,bool sizeAdjust, string unityVersion, string pluginVersion)
		{
			// This proxy is passed as the listener, so Java's callbacks reach this instance, and
			// the position enums are sent as their integer values.
			banner.Call("showBanner", frameId, (int)x, (int)y, this, sizeAdjust, unityVersion, pluginVersion);
		}

        public void HideBanner()
		{
			banner.Call("hideBanner");
		}

        public void DestroyBanner()
        {
            banner.Call("destroyBanner");
            banner = null;
        }

		/**
		 * バナー返却
		 */
		public void onReceiveAd() {
			receiveAdHandler(this, EventArgs.Empty);
		}

		/**
		 * バナータップ
		 */
		public void onTapAd() {
			tapAdHandler(this, EventArgs.Empty);
		}

		/**
		 * バナー返却失敗
		 */
		public void onFailure() {
			failAdHandler(this, EventArgs.Empty);
		}
	}
}
