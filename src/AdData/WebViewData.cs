/*
 * Holds four slot lists of web-view banners, where each entry gives a call tag, the page URL, and
 * a BannerPoint and BannerSize that place it. The lists are Malee ReorderableArrays shown as
 * reorderable in the inspector, and the getters return the stored lists, not copies.
 * IsAvailability is the only check on an entry and looks at the URL alone, so point and size pass
 * untested.
 */
using System;
using AdDataExtension;
using Malee;
using UnityEngine;
namespace AdData {
    /// <summary>
    /// The web-view house banners (JSON "webview"): one list of pages per slot.
    /// </summary>
    [Serializable]
    public class WebViewData {
        [Reorderable]
        [SerializeField]
        private BannerList topbanners;
        [Reorderable]
        [SerializeField]
        private BannerList bottombanners;
        [Reorderable]
        [SerializeField]
        private BannerList up_bottombanners;
        [Reorderable]
        [SerializeField]
        private BannerList rectangles;

        /// <summary>　通常バナー　</summary>
        [Serializable]
        public class BannerData {
            [SerializeField]
            private string calltag;
            [SerializeField]
            private string url;
            [SerializeField]
            private BannerPoint point;
            [SerializeField]
            private BannerSize size;

            public string CallTag {
                get {
                    return calltag;
                }
            }
            public string URL {
                get {
                    return url;
                }
            }
            public BannerPoint Point {
                get {
                    return point;
                }
            }
            public BannerSize Size {
                get {
                    return size;
                }
            }
            public bool IsAvailability {
                get {
                    return !string.IsNullOrEmpty(url) && url.IsMatch("^https?://");
                }
            }
        }

        [Serializable]
        public class BannerList : ReorderableArray<BannerData> {
        }

        public BannerList TopBanners {
            get {
                return topbanners;
            }
        }
        public BannerList BottomBanners {
            get {
                return bottombanners;
            }
        }
        public BannerList UpBottomBanners {
            get {
                return up_bottombanners;
            }
        }
        public BannerList Rectangles {
            get {
                return rectangles;
            }
        }
    }
}
