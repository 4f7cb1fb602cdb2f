/*
 * Wraps an Android banner manager in a component that tracks show and hide state. Load creates the
 * manager and forwards its receive, tap and fail events with this component as sender. Show asks
 * the manager to load a banner using the Android frame id and the inspector position and size.
 * Hide hides the banner, and OnDestroy destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZucksAdNetwork
{
    public class ZucksAdNetworkBanner_Custom : MonoBehaviour
    {
        #region EVENT

        /// <summary>
        /// Starting each handler with an empty delegate lets the forwarders invoke it without a
        /// null check.
        /// </summary>
        private EventHandler<EventArgs> p_OnReceiveAd = delegate { };
        private EventHandler<EventArgs> p_OnTapAd = delegate { };
        private EventHandler<EventArgs> p_OnFailAd = delegate { };

        public event EventHandler<EventArgs> OnReceiveAd
        {
            add { p_OnReceiveAd += value; }
            remove { p_OnReceiveAd -= value; }
        }

        public event EventHandler<EventArgs> OnTapAd
        {
            add { p_OnTapAd += value; }
            remove { p_OnTapAd -= value; }
        }

        public event EventHandler<EventArgs> OnFailAd
        {
            add { p_OnFailAd += value; }
            remove { p_OnFailAd -= value; }
        }

        #endregion

        [Serializable]
        protected struct FrameId
        {
            public string android;
            public string iOS;
        }

        [SerializeField]
        protected FrameId frameId;

        [SerializeField]
        protected PositionX x = PositionX.CENTER;

        [SerializeField]
        protected PositionY y = PositionY.BOTTOM;

        [SerializeField]
        protected bool sizeAdjust;

        [SerializeField]
        protected AdSizeType adSizeType;

        private IZucksBannerManager bannerManager;

        public bool IsShow { get; private set; }

        protected void Load()
        {
            bannerManager = new AndroidZucksBannerManager();

            bannerManager.OnReceiveAd += (sender, args) => { p_OnReceiveAd(this, args); };
            bannerManager.OnTapAd += (sender, args) => { p_OnTapAd(this, args); };
            bannerManager.OnFailAd += (sender, args) => { p_OnFailAd(this, args); };
        }

        public void Show()
        {
            if (IsShow) return;

            // IsShow is set before the manager check, so a Show before Load marks the banner shown
            // without loading it, and a later Show returns early until Hide runs.
            IsShow = true;

            var frame = frameId.android;

            if (bannerManager != null)
            {
                // Passes the Unity version and a fixed version string along with the frame,
                // position and size.
                bannerManager.LoadBanner(frame, x, y, adSizeType, sizeAdjust,Application.unityVersion,"2.1.7");
            }
        }

        public void Hide()
        {
            if (!IsShow) return;

            IsShow = false;

            if (bannerManager != null)
            {
                bannerManager.HideBanner();
            }
        }

        private void OnDestroy()
        {
            if (bannerManager != null)
            {
                bannerManager.DestroyBanner();
            }
        }
    }
}
