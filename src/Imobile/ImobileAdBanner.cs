using System;
using UnityEngine;
using AdData;
using AdDataExtension;
using AdExtension;

namespace Imobile {
    /// <summary>
    /// One i-mobile spot. The component keeps the spot's IDs, place and shown state for the SDK's
    /// native view, and hands the SDK's reports on through its events.
    /// </summary>
    public class ImobileAdBanner : MonoBehaviour {
        public event Action<string> OnReady;
        public event Action<string> OnShow;
        public event Action<string> OnClick;
        public event Action<string> OnClose;
        public event Action<string> OnFaild;

        public string PublisherID { get; private set; }
        public string MediaID { get; private set; }
        public string SpotID { get; private set; }
        public BannerPoint Point { get; private set; }
        public BannerSize Size { get; private set; }
        public bool IsShow { get; private set; }

        /// <summary>
        /// Throws when the publisher or media ID is missing; AdManager then drops the spot.
        /// </summary>
        public void Init(ImobileData data, ImobileData.BannerData banner) {
            if (string.IsNullOrEmpty(data.PublisherID) || string.IsNullOrEmpty(data.MediaID)) {
                throw new AdInitException("imobile");
            }
            PublisherID = data.PublisherID;
            MediaID = data.MediaID;
            SpotID = banner.SpotID;
            Point = banner.Point;
            Size = banner.Size;
        }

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
            if (OnFaild != null) OnFaild(value);
        }
    }
}
