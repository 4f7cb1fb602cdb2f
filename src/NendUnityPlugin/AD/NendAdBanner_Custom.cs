using System;
using UnityEngine;
using AdData;

namespace NendUnityPlugin.AD {
    /// <summary>
    /// The game's copy of nend's banner component. It keeps the banner's data and shown state for
    /// the SDK's native view, and hands the SDK's reports on through its events.
    /// </summary>
    public class NendAdBanner_Custom : MonoBehaviour {
        public event EventHandler AdLoaded;
        public event EventHandler AdClicked;
        public event EventHandler AdBacked;
        public event EventHandler AdFailedToReceive;

        private NendBannerData data;

        public string SpotID { get { return data.SpotID; } }
        public bool IsShow { get; private set; }

        public void Init(NendBannerData data) {
            this.data = data;
        }

        /// <summary>
        /// Sets the banner up again from the data given to Init, hidden.
        /// </summary>
        public void ReInit() {
            IsShow = false;
        }

        public void Show() {
            IsShow = true;
        }

        public void Hide() {
            IsShow = false;
        }

        //	SDK reports, sent to this object by name.
        public void OnFinishLoad(string message) {
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        public void OnClickAd(string message) {
            if (AdClicked != null) AdClicked(this, EventArgs.Empty);
        }

        public void OnDismissScreen(string message) {
            if (AdBacked != null) AdBacked(this, EventArgs.Empty);
        }

        public void OnFailToReceiveAd(string message) {
            if (AdFailedToReceive != null) AdFailedToReceive(this, EventArgs.Empty);
        }
    }
}
