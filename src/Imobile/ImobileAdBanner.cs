using System;
using UnityEngine;
using AdData;
using AdExtension;

namespace Imobile {
    /// <summary>
    /// One i-mobile spot: it checks the settings the SDK's native view needs, keeps the spot's data
    /// and shown state for that view, and hands the SDK's reports on through its events.
    /// </summary>
    public class ImobileAdBanner : MonoBehaviour {
        public event Action<string> OnReady;
        public event Action<string> OnShow;
        public event Action<string> OnClick;
        public event Action<string> OnClose;
        public event Action<string> OnFailed;

        private ImobileData.BannerData banner;

        public string SpotID { get { return banner.SpotID; } }
        public bool IsShow { get; private set; }

        /// <summary>
        /// Throws when the publisher or media ID is missing; AdManager then drops the spot.
        /// </summary>
        public void Init(ImobileData data, ImobileData.BannerData banner) {
            if (string.IsNullOrEmpty(data.PublisherID) || string.IsNullOrEmpty(data.MediaID)) {
                throw new AdInitException("imobile");
            }
            this.banner = banner;
        }

        //	The spot's view is the SDK's own, native one: nothing in this build draws it.
        public void Show() {
            IsShow = true;
        }

        public void Hide() {
            IsShow = false;
        }

        //	SDK reports, sent to this object by name with the spot's value.
        public void SpotIsReady(string value) {
            if (OnReady != null) OnReady(value);
        }

        public void SpotDidShow(string value) {
            if (OnShow != null) OnShow(value);
        }

        public void SpotDidClick(string value) {
            if (OnClick != null) OnClick(value);
        }

        public void SpotDidClose(string value) {
            if (OnClose != null) OnClose(value);
        }

        public void SpotDidFail(string value) {
            if (OnFailed != null) OnFailed(value);
        }
    }
}
