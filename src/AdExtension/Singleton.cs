using UnityEngine;
namespace AdExtension {
    /// <summary>
    /// The one awake instance of T in the scene. Awake registers the component, so a subclass such
    /// as GameAd answers for Singleton&lt;AdManager&gt;. Nothing is created on demand: with no instance
    /// awake (or once it is destroyed) Instance is null, and every caller checks for that.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T instance;

        public static T Instance {
            get {
                // A destroyed instance compares equal to null, so it is not handed out after its
                // scene has gone.
                if (instance == null) {
                    return null;
                }
                return instance;
            }
        }

        /// <summary>
        /// The first instance stays registered while it lives; a second one awake beside it is
        /// left unregistered.
        /// </summary>
        protected virtual void Awake() {
            if (instance == null) {
                instance = this as T;
            }
        }
    }
}
