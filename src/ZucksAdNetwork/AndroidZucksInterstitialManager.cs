/*
 * Wraps a Java interstitial object and, through AndroidJavaProxy, acts as its listener, turning
 * each of seven Java callbacks into a C# event. LoadIntetrstitial hands this proxy to Java, so
 * later load, show, cancel, tap and dismiss callbacks arrive on this instance. ShowInterstitial,
 * DismissInterstitial and DestroyInterstitial call the Java object by method name.
 */
using System;
using UnityEngine;

namespace ZucksAdNetwork
{
	public class AndroidZucksInterstitialManager : AndroidJavaProxy, IZucksInterstitialManager
	{
		private AndroidJavaObject interstitial;

		public AndroidZucksInterstitialManager() : base("net.zucks.unity.UnityAdInterstitialListener")
		{
			interstitial = new AndroidJavaObject("net.zucks.unity.ZucksUnityAdInterstitial");
		}

        /// <summary>
        /// Starting from an empty lambda keeps every handler non-null, so each callback below can
        /// invoke it directly even with no subscribers.
        /// </summary>
        private EventHandler<EventArgs> receiveAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnReceiveAd
        {
            add { receiveAdHandler += value; }
            remove { receiveAdHandler -= value; }
        }

        private EventHandler<EventArgs> loadFailAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnLoadFailAd
        {
            add { loadFailAdHandler += value; }
            remove { loadFailAdHandler -= value; }
        }

        private EventHandler<EventArgs> showAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnShowAd
        {
            add { showAdHandler += value; }
            remove { showAdHandler -= value; }
        }

        private EventHandler<EventArgs> showFailAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnShowFailAd
        {
            add { showFailAdHandler += value; }
            remove { showFailAdHandler -= value; }
        }

        private EventHandler<EventArgs> cancelDisplayRateHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnCancelDisplayRate
        {
            add { cancelDisplayRateHandler += value; }
            remove { cancelDisplayRateHandler -= value; }
        }

        private EventHandler<EventArgs> tapAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnTapAd
        {
            add { tapAdHandler += value; }
            remove { tapAdHandler -= value; }
        }
        private EventHandler<EventArgs> dismissAdHandler = (object a, EventArgs b) => {};
        public event EventHandler<EventArgs> OnDismissAd
        {
            add { dismissAdHandler += value; }
            remove { dismissAdHandler -= value; }
        }

        public void LoadIntetrstitial(string frameId, string unityVersion, string pluginVersion)
        {
			// This proxy is passed as the listener argument, which is how Java calls to
			// onReceiveAd and the other lower-case methods reach this instance.
			interstitial.Call("loadInterstitial", frameId, this, unityVersion, pluginVersion);
		}
            
		public void ShowInterstitial()
		{
			interstitial.Call("showInterstitial");
		}

        public void DismissInterstitial()
		{
			interstitial.Call("dismissInterstitial");
		}

        public void DestroyInterstitial()
        {
            interstitial.Call("dismissInterstitial");
            // After this, no other method of this instance may be called, because each one
            // dereferences the now-null field.
            interstitial = null;
        }

		/**
		 * インタースティシャル返却
		 */
		public void onReceiveAd() {
			// These names must match the Java listener interface's methods, since AndroidJavaProxy
			// routes each Java call to the C# method of the same name.
			receiveAdHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャル返却失敗
		 */
		public void onLoadFailAd() {
			loadFailAdHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャル表示
		 */
		public void onShowAd() {
			showAdHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャル表示失敗
		 */
		public void onShowFailAd() {
			showFailAdHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャル表示キャンセル
		 */
		public void onCancelDisplayRate() {
			cancelDisplayRateHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャルタップ
		 */
		public void onTapAd() {
			tapAdHandler(this, EventArgs.Empty);
		}

		/**
		 * インタースティシャル閉じる
		 */
		public void onDismissAd() {
			dismissAdHandler(this, EventArgs.Empty);
		}
	}
}
