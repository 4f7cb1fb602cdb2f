/*
 * Declares inspector-edited ad data: a reorderable string list type, a holder of four such lists
 * split by screen position, and a CrewData asset. The asset's URL property returns its stored
 * `and` string, and its IsAvailability checks that string for an http or https scheme.
 */
using System;
using AdDataExtension;
using Malee;
using UnityEngine;
namespace AdData {
    [Serializable]
    public class StringList : ReorderableArray<string> {

    }


    /// <summary>
    /// The getters hand out the serialized list objects themselves, so edits made through them
    /// change this holder.
    /// </summary>
    public class BannerTagData {
        [Reorderable]
        [SerializeField]
        private StringList tops;
        public StringList Tops {
            get {
                return tops;
            }
        }

        [Reorderable]
        [SerializeField]
        private StringList bottoms;
        public StringList Bottoms {
            get {
                return bottoms;
            }
        }

        [SerializeField]
        [Reorderable]
        private StringList upbottoms;
        public StringList UpBottoms {
            get {
                return upbottoms;
            }
        }

        [SerializeField]
        [Reorderable]
        private StringList rectans;
        public StringList Rectans {
            get {
                return rectans;
            }
        }

    }

    [CreateAssetMenu(menuName = "ScriptableObject/AssetCreate/CrewData", fileName ="CrewDataTable" ,order = 110)]
    public class CrewData : ScriptableObject {
        [SerializeField]
        [HideInInspector]
        private bool foldout;
        [SerializeField]
        private string and;
        [SerializeField]
        private string ios;

        /// <summary>
        /// Runs IsMatch with the pattern https?://, so an empty string or one without such a scheme
        /// reports false.
        /// </summary>
        public bool IsAvailability {
            get {
                string url = and;
                return url.IsMatch("https?://");
            }
        }
        public string URL {
            get {
                string url = and;
                return url;
            }
        }
    }
}
