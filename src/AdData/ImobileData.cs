/*
 * Holds the i-mobile account IDs and four slot lists (top, bottom, up-bottom, rectangle) of
 * BannerData. Each list is a Malee ReorderableArray, so the Unity inspector can reorder its
 * entries. Every entry keeps a call tag next to its spot ID, and IsAvailability decides whether
 * that spot ID can be used. The getters return the serialized objects themselves, not copies, so a
 * caller that changes a list changes this object's data.
 */
using System;
using Malee;
using UnityEngine;
namespace AdData {
    /// <summary>
    /// The i-mobile settings (JSON "imobile"): the publisher and media IDs, and one list of spots
    /// per slot.
    /// </summary>
    [Serializable]
    public class ImobileData {
        /// <summary>
        /// The private field names are the serialized names, so renaming a field drops the value
        /// already stored under its old name.
        /// </summary>
        [SerializeField]
        private string publisherid;
        [SerializeField]
        private string mediaid;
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

        public string PublisherID {
            get {
                return publisherid;
            }
        }
        public string MediaID {
            get {
                return mediaid;
            }
        }

        /// <summary>　通常バナー　</summary>
        [Serializable]
        public class BannerData {
            [SerializeField]
            private string calltag;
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
            /// i-mobile spot IDs are numeric.
            /// </summary>
            public bool IsAvailability {
                get {
                    // The empty check runs first, so IsMatch never sees null: "12345" passes,
                    // while "12a" or "" gives false.
                    return !string.IsNullOrEmpty(spotid) && spotid.IsMatch(@"^\d+$");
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
