/*
 * Holds nend's four slot lists of NendBannerData. Unlike the other networks' classes,
 * NendBannerData and its list type sit at namespace level rather than nested. Each entry keeps a
 * call tag, an api key and a spot ID, and only IsAvailability reads the api key. The getters
 * return the stored lists themselves.
 */
using System;
using Malee;
using UnityEngine;
namespace AdData {
    /// <summary>
    /// The nend settings (JSON "nend"): one list of banners per slot.
    /// </summary>
    [Serializable]
    public class NendData {
        [Reorderable]
        [SerializeField]
        private NendBannerDataList topbanners;
        [Reorderable]
        [SerializeField]
        private NendBannerDataList bottombanners;
        [Reorderable]
        [SerializeField]
        private NendBannerDataList up_bottombanners;
        [Reorderable]
        [SerializeField]
        private NendBannerDataList rectangles;

        public NendBannerDataList TopBanners {
            get {
                return topbanners;
            }
        }
        public NendBannerDataList BottomBanners {
            get {
                return bottombanners;
            }
        }
        public NendBannerDataList UpBottomBanners {
            get {
                return up_bottombanners;
            }
        }
        public NendBannerDataList Rectangles {
            get {
                return rectangles;
            }
        }
    }

    [Serializable]
    public class NendBannerDataList : ReorderableArray<NendBannerData> {
    }

    /// <summary>　通常バナー　</summary>
    [Serializable]
    public class NendBannerData {
        [SerializeField]
        private string calltag;
        [SerializeField]
        private string apikey;
        [SerializeField]
        private string spotid;

        public string CallTag {
            get {
                return calltag;
            }
        }
        public string SpotID {
            get {
                return spotid;
            }
        }
        /// <summary>
        /// Both an api key and a numeric spot ID are needed.
        /// </summary>
        public bool IsAvailability {
            get {
                // The && chain stops at the first failed test: an empty apikey gives false without
                // spotid being looked at, and "123" with a key set gives true.
                return !string.IsNullOrEmpty(apikey) && !string.IsNullOrEmpty(spotid) && spotid.IsMatch(@"^\d+$");
            }
        }
    }
}
