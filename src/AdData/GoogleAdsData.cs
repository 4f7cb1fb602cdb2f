/*
 * Describes the ad units for a network built on the Google Mobile Ads library: four banner lists
 * by placement, an interstitial entry and a movie entry, each holding an IDData. IDData accepts
 * its `and` string only when one of the shared asprules patterns matches. BannerData converts its
 * stored BannerPoint and BannerSize into the library's AdPosition and AdSize. AdDataUtility fills
 * one instance per network from JSON, so the same shape serves admob, fluct and imobileadx.
 */
using System;
using System.Collections.Generic;
using AdDataExtension;
using GoogleMobileAds.Api;
using Malee;
using UnityEngine;
namespace AdData {
    public class GoogleAdsData {
        /// <summary>
        /// Checked in order and the first match wins; for example "ca-app-pub-123/456" passes the
        /// first rule and "/123/456" the last. The list is static and public, so adding a rule
        /// changes validation for every instance.
        /// </summary>
        public static List<string> asprules = new List<string>() {
            "ca-app-pub-\\d+/\\d+",
            "/\\d+/[a-z]_[a-z]+.[a-z]+_\\d+x\\d+_[a-zA-Z0-9]+_\\d+",
            @"/\d+/\d+",
        };

        [System.Serializable]
        public class IDData {
            [SerializeField]
            private string and;
            [SerializeField]
            private string ios;

            /// <summary>
            /// Whitespace is stripped only after the rule check, so " ca-app-pub-1/2\n" passes and
            /// comes back as "ca-app-pub-1/2", while a value that matches no rule returns an empty
            /// string.
            /// </summary>
            public string ID {
                get {
                    string tmp = and;
                    bool findrule = false;
                    for(int i = 0; i < asprules.Count; i++) {
                        findrule = tmp.IsMatch(asprules[i]);
                        if(findrule) {
                            break;
                        }
                    }
                    if(!findrule) {
                        tmp = string.Empty;
                    }

                    return tmp.Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
                }
            }
            public bool IsAvailability {
                get {
                    return !string.IsNullOrEmpty(ID);
                }
            }

        }

        [Reorderable]
        [SerializeField]
        protected BannerList topbanners;
        [Reorderable]
        [SerializeField]
        protected BannerList bottombanners;
        [Reorderable]
        [SerializeField]
        protected BannerList up_bottombanners;
        [Reorderable]
        [SerializeField]
        protected BannerList rectangles;

        /// <summary>
        /// Both the interstitial and the movie entry use InsteData, which carries only a unit ID.
        /// </summary>
        [SerializeField]
        protected InsteData inste;
        [SerializeField]
        protected InsteData movie;
        /// <summary>　通常バナー　</summary> 
        [System.Serializable]
        public class BannerData {
            [SerializeField]
            private string calltag;
            [SerializeField]
            private IDData unitid;
            [SerializeField]
            private BannerPoint point;
            [SerializeField]
            private BannerSize size;

            public string CallTag {
                get {
                    return calltag;
                }
            }
            public string UnitID {
                get {
                    return unitid.ID;
                }
            }
            /// <summary>
            /// BOTTOM_CENTER maps to Bottom and MIDDLE_CENTER to Center; every other BannerPoint
            /// value falls back to Top.
            /// </summary>
            public AdPosition Point {
                get {
                    AdPosition pos = AdPosition.Top;
                    if(point == BannerPoint.BOTTOM_CENTER) {
                        pos = AdPosition.Bottom;
                    } else if(point == BannerPoint.MIDDLE_CENTER) {
                        pos = AdPosition.Center;
                    }
                    return pos;
                }
            }
            /// <summary>
            /// Only SIZE_300x250 becomes MediumRectangle; all other sizes give the standard Banner.
            /// </summary>
            public AdSize Size {
                get {
                    AdSize s = AdSize.Banner;
                    if(size == BannerSize.SIZE_300x250) {
                        s = AdSize.MediumRectangle;
                    }
                    return s;
                }
            }
            /// <summary>
            /// True when the unit ID passed one of the asprules patterns.
            /// </summary>
            public bool IsAvailability {
                get {
                    return unitid.IsAvailability;
                }
            }

        }

        /// <summary>　通常バナー　</summary>
        [Serializable]
        public class BannerList : ReorderableArray<BannerData> {
        }

        /// <summary>　動画　</summary>
        [System.Serializable]
        public class InsteData {
            [SerializeField]
            [HideInInspector]
            private bool isfoldout;

            [SerializeField]
            private IDData unitid;
            public string UnitID {
                get {
                    return unitid.ID;
                }
            }
            public bool IsAvailability {
                get {
                    return unitid.IsAvailability;
                }
            }
        }
            /// <summary>
            /// These getters return the serialized lists themselves, not copies.
            /// </summary>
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

        public InsteData Movie {
            get {
                return movie;
            }
        }
    }
}
