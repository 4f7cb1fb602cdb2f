/*
 * Small serializable value holders for ad settings: a key and value pair, a float margin set kept
 * in a class, and an int margin set kept in a struct that code can also build through its
 * constructor.
 */
using System;
using UnityEngine;
namespace AdDataExtension {

    [Serializable]
    public class TwoDataObj {
        [SerializeField]
        private string key;
        public string Key {
            get {
                return key;
            }
        }

        [SerializeField]
        private object value;
        public object Value {
            get {
                return value;
            }
        }

    }


    /// <summary>
    /// Read-only from code: the values come only from serialized data, since there is no
    /// constructor or setter.
    /// </summary>
    [Serializable]
    public class ViewMargin {
        [SerializeField]
        private float left;
        public float Left {
            get {
                return left;
            }
        }

        [SerializeField]
        private float top;
        public float Top {
            get {
                return top;
            }
        }

        [SerializeField]
        private float right;
        public float Right {
            get {
                return right;
            }
        }

        [SerializeField]
        private float bottom;
        public float Bottom {
            get {
                return bottom;
            }
        }

    }

    /// <summary>
    /// Being a struct, it is copied on assignment, and default(WebViewMargin) has all four sides at
    /// zero.
    /// </summary>
    [Serializable]
    public struct WebViewMargin {
        [SerializeField]
        private int left;
        public int Left {
            get {
                return left;
            }
        }

        [SerializeField]
        private int top;
        public int Top {
            get {
                return top;
            }
        }

        [SerializeField]
        private int right;
        public int Right {
            get {
                return right;
            }
        }

        [SerializeField]
        private int bottom;
        public int Bottom {
            get {
                return bottom;
            }
        }

        /// <summary>
        /// Arguments follow left, top, right, bottom order, so new WebViewMargin(0, 50, 0, 100)
        /// leaves 50 at the top and 100 at the bottom.
        /// </summary>
        public WebViewMargin(int _left, int _top, int _right, int _bottom) {
            left = _left;
            top = _top;
            right = _right;
            bottom = _bottom;
        }

    }
}
