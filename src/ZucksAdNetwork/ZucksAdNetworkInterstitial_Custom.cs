/*
 * Wraps an Android interstitial manager in a component. Awake caches the Unity version, creates
 * the manager and forwards its seven events with this component as sender. Load requests an ad for
 * the Android frame id. Show, Dismiss and OnDestroy pass straight to the manager.
 */
using System;
using UnityEngine;

namespace ZucksAdNetwork
{
    public class ZucksAdNetworkInterstitial_Custom : MonoBehaviour
    {
        #region EVENT

        /// <summary>
        /// Each private handler starts as an empty delegate, so forwarding needs no null check; the
        /// public events only add to or remove from these fields.
        /// </summary>
        private EventHandler<EventArgs> p_OnReceiveAd = delegate { };
        private EventHandler<EventArgs> p_OnLoadFailAd = delegate { };
        private EventHandler<EventArgs> p_OnShowAd = delegate { };
        private EventHandler<EventArgs> p_OnShowFailAd = delegate { };
        private EventHandler<EventArgs> p_OnCancelDisplayRate = delegate { };
        private EventHandler<EventArgs> p_OnTapAd = delegate { };
        private EventHandler<EventArgs> p_OnDismissAd = delegate { };

        public event EventHandler<EventArgs> OnReceiveAd
        {
            add { p_OnReceiveAd += value; }
            remove { p_OnReceiveAd -= value; }
        }

        public event EventHandler<EventArgs> OnLoadFailAd
        {
            add { p_OnLoadFailAd += value; }
            remove { p_OnLoadFailAd -= value; }
        }

        public event EventHandler<EventArgs> OnShowAd
        {
            add { p_OnShowAd += value; }
            remove { p_OnShowAd -= value; }
        }

        public event EventHandler<EventArgs> OnShowFailAd
        {
            add { p_OnShowFailAd += value; }
            remove { p_OnShowFailAd -= value; }
        }

        public event EventHandler<EventArgs> OnCancelDisplayRate
        {
            add { p_OnCancelDisplayRate += value; }
            remove { p_OnCancelDisplayRate -= value; }
        }

        public event EventHandler<EventArgs> OnTapAd
        {
            add { p_OnTapAd += value; }
            remove { p_OnTapAd -= value; }
        }

        public event EventHandler<EventArgs> OnDismissAd
        {
            add { p_OnDismissAd += value; }
            remove { p_OnDismissAd -= value; }
        }

        #endregion

        [Serializable]
        protected struct FrameId
        {
            [SerializeField] 
            internal string android;

            [SerializeField]
            internal string iOS;
        }

        [SerializeField]
        protected FrameId frameId;
        /// <summary>
        /// Read once in Awake and reused on each Load.
        /// </summary>
        private string unityVersion;
        private IZucksInterstitialManager interstitialManager;

        private void Awake()
        {
            // Everything the public methods use is set here, so Load, Show, Dismiss and OnDestroy
            // depend on Awake having run.
            unityVersion = Application.unityVersion;
            interstitialManager = new AndroidZucksInterstitialManager();

            // Each lambda replaces the manager as sender with this component and passes the
            // arguments on unchanged.
            interstitialManager.OnReceiveAd += (sender, args) => { p_OnReceiveAd(this, args); };

            interstitialManager.OnLoadFailAd += (sender, args) => { p_OnLoadFailAd(this, args); };

            interstitialManager.OnShowAd += (sender, args) => { p_OnShowAd(this, args); };

            interstitialManager.OnShowFailAd += (sender, args) => { p_OnShowFailAd(this, args); };

            interstitialManager.OnCancelDisplayRate += (sender, args) => { p_OnCancelDisplayRate(this, args); };

            interstitialManager.OnTapAd += (sender, args) => { p_OnTapAd(this, args); };

            interstitialManager.OnDismissAd += (sender, args) => { p_OnDismissAd(this, args); };
        }

        public void Load()
        {
            // Only the Android frame id is sent, along with the cached Unity version and a fixed
            // version string.
            var frame = frameId.android;

            interstitialManager.LoadIntetrstitial(frame,unityVersion,"2.1.7");
        }

        public void Show()
        {
            interstitialManager.ShowInterstitial();
        }

        public void Dismiss()
        {
            interstitialManager.DismissInterstitial();
        }

        private void OnDestroy()
        {
            // Releases the manager's interstitial when the component is destroyed.
            interstitialManager.DestroyInterstitial();
        }
    }
}
