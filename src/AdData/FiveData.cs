/*
 * Holds the settings for one ad SDK as an editor asset: an app ID, a test mode switch, a list of
 * rectangle slots and one interstitial slot. Every ID goes through the nested IDData, which keeps
 * its `and` string only when it is purely numeric and otherwise yields an empty string. Each
 * IsAvailability property is just a non-empty check on that result. The interstitial's stored
 * orientation is turned into the SDK's FiveAdFormat when it is read.
 */
using System;
using UnityEngine;
using AdDataExtension;
using Malee;
namespace AdData {
    [CreateAssetMenu(menuName = "ScriptableObject/AssetCreate/FiveData", fileName ="FiveDataTable" , order = 110)]
    public class FiveData : ScriptableObject, IAdData {
        [SerializeField]
        private IDData appid;
        [Serializable]
        public class IDData {
            [SerializeField]
            private string and;
            [SerializeField]
            private string ios;

            public string ID {
                get {
                    string tmp = and;

                    // The pattern needs digits from start to end, so "12345" is returned as is
                    // while "12a45" or an empty value becomes string.Empty.
                    bool isid = tmp.IsMatch(@"^\d+$");
                    if(!isid) {
                        tmp = string.Empty;
                    }
                    return tmp;
                }
            }
            /// <summary>
            /// Recomputes ID on each call, so a value that fails the digit check counts as unset.
            /// </summary>
            public bool IsAvailability {
                get {
                    return !string.IsNullOrEmpty(ID);
                }
            }

        }

        /// <summary>
        /// Only SwitchType.ON enables test mode; any other value reads as off.
        /// </summary>
        [SerializeField]
        private SwitchType testmode;
        [SerializeField]
        [Reorderable]
        private RectangleList rectangles;
        [SerializeField]
        private InsteData inste;

        public RectangleList Rectangles {
            get {
                return rectangles;
            }
        }
        public InsteData Inste {
            get {
                return inste;
            }
        }

        public string AppID {
            get {
                return appid.ID;
            }
        }

        public bool IsTestMode {
            get {
                return testmode == SwitchType.ON;
            }
        }

        /// <summary> 値が設定されているか </summary> 
        public bool IsAvailability {
            // Covers only the app ID; each rectangle slot and the interstitial have their own
            // IsAvailability.
            get {
                return appid.IsAvailability;
            }
        }


        /// <summary>
        /// One rectangle slot: a call tag string, a create switch, a numeric slot ID and a
        /// BannerPoint position.
        /// </summary>
        [Serializable]
        public class RectangleData {
            [SerializeField]
            private string calltag;
            [SerializeField]
            private SwitchType create;
            [SerializeField]
            private IDData slotid;
            [SerializeField]
            private BannerPoint point;

            public string CallTag {
                get {
                    return calltag;
                }
            }
            public bool IsCreate {
                get {
                    return create == SwitchType.ON;
                }
            }
            public string SlotID {
                get {
                    return slotid.ID;
                }
            }
            public BannerPoint Point {
                get {
                    return point;
                }
            }
            public bool IsAvailability {
                get {
                    return slotid.IsAvailability;
                }
            }

        }

        [Serializable]
        public class RectangleList : ReorderableArray<RectangleData> {
        }

        /// <summary>　動画　</summary>
        [Serializable]
        public class InsteData {
            [SerializeField]
            [HideInInspector]
            private bool isfoldout;
            /// <summary>
            /// The inspector-facing choice that Orientation maps onto FiveAdFormat.
            /// </summary>
            public enum OrientationType {
                PORTRAIT,
                LANDSCAPE
            }

            [SerializeField]
            private OrientationType orientation;
            [SerializeField]
            private SwitchType create;
            [SerializeField]
            private IDData slotid;

            /// <summary>
            /// Defaults to the portrait interstitial format; only LANDSCAPE switches it, so any
            /// other stored value gives portrait.
            /// </summary>
            public FiveAdFormat Orientation {
                get {
                    FiveAdFormat format = FiveAdFormat.INTERSTITIAL_PORTRAIT;
                    if (orientation == OrientationType.LANDSCAPE) {
                        format = FiveAdFormat.INTERSTITIAL_LANDSCAPE;
                    }

                    return format;
                }
            }

            /// <summary>
            /// As with the rectangle slots, only SwitchType.ON counts as enabled.
            /// </summary>
            public bool IsCreate {
                get {
                    return create == SwitchType.ON;
                }
            }
            public string SlotID {
                get {
                    return slotid.ID;
                }
            }
            public bool IsAvailability {
                get {
                    return slotid.IsAvailability;
                }
            }
        }

        //-----------------------------------------

        public void Editor_AdCodeAllDelete() {
        }
    }
}
