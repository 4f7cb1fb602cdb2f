/*
 * Holds the Zucks ad settings: four slot lists of BannerData plus one InsteData entry, described
 * as the interstitial. A banner entry gives a call tag, a frame ID, a PositionY and an AdSizeType
 * from ZucksAdNetwork, and its own test switch. The interstitial has only a frame ID and a test
 * switch. Test mode is set per entry, so banners in one list can differ. The getters return the
 * stored objects themselves.
 */
using System;
using AdDataExtension;
using Malee;
using UnityEngine;
using ZucksAdNetwork;
namespace AdData {
    /// <summary>
    /// The Zucks settings (JSON "zucks"): one list of frames per slot, and the interstitial frame.
    /// </summary>
    [Serializable]
    public class ZucksData {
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
        /// <summary>
        /// This is a single InsteData object rather than a list, so there is at most one
        /// interstitial frame.
        /// </summary>
        [SerializeField]
        private InsteData inste;

        /// <summary>　通常バナー　</summary>
        [Serializable]
        public class BannerData {
            [SerializeField]
            private string calltag;
            [SerializeField]
            private string frameid;
            [SerializeField]
            private PositionY point;
            [SerializeField]
            private AdSizeType size;
            [SerializeField]
            private SwitchType testmode;

            public string CallTag {
                get {
                    return calltag;
                }
            }
            /// <summary> Android frame ID </summary>
            public string ID {
                get {
                    return frameid;
                }
            }
            public PositionY Point {
                get {
                    return point;
                }
            }
            public AdSizeType Size {
                get {
                    return size;
                }
            }
            public bool IsTestMode {
                get {
                    // Any value other than SwitchType.ON leaves the banner out of test mode.
                    return testmode == SwitchType.ON;
                }
            }
            public bool IsAvailability {
                get {
                    // Any non-empty frame ID counts, with no format check: "abc" gives true, while
                    // "" or null gives false.
                    return !string.IsNullOrEmpty(frameid);
                }
            }
        }

        [Serializable]
        public class BannerList : ReorderableArray<BannerData> {
        }

        /// <summary>　インステ　</summary>
        [Serializable]
        public class InsteData {
            [SerializeField]
            private string frameid;
            [SerializeField]
            private SwitchType testmode;

            /// <summary> Android frame ID </summary>
            public string ID {
                get {
                    return frameid;
                }
            }
            public bool IsTestMode {
                get {
                    return testmode == SwitchType.ON;
                }
            }
            public bool IsAvailability {
                // The rule is the same as for a banner: an empty frame ID makes the interstitial
                // unavailable.
                get {
                    return !string.IsNullOrEmpty(frameid);
                }
            }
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
        public InsteData Inste {
            get {
                return inste;
            }
        }
    }
}
