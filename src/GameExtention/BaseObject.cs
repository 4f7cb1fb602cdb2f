using UnityEngine;

namespace GameExtention
{
    /// <summary>
    /// Base of the game's components: its object and transform, cached on first use, and
    /// shortcuts to their state.
    /// </summary>
    public class BaseObject : MonoBehaviour
    {
        GameObject _cachegameobject = null;
        Transform _cachetransform = null;

        /// <summary>
        /// このオブジェクトのGameObject
        /// </summary>
        public GameObject CacheGameObject
        {
            get
            {
                if (this._cachegameobject == null)
                {
                    this._cachegameobject = base.gameObject;
                }
                return this._cachegameobject;
            }
        }

        /// <summary>
        /// このオブジェクトのTransform
        /// </summary>
        public Transform CacheTransform
        {
            get
            {
                if (this._cachetransform == null)
                {
                    this._cachetransform = base.transform;
                }
                return this._cachetransform;
            }
        }

        /// <summary>
        /// このオブジェクトの名前
        /// </summary>
        public string Name
        {
            get
            {
                return CacheTransform.name;
            }
        }

        /// <summary>
        /// The object's own active flag (activeSelf).
        /// </summary>
        public bool IsActive
        {
            get
            {
                return CacheGameObject.activeSelf;
            }
            set
            {
                CacheGameObject.SetActive(value);
            }
        }

        /// <summary>
        /// World position.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return CacheTransform.position;
            }
            set
            {
                CacheTransform.position = value;
            }
        }

        public Quaternion LocalRotation
        {
            get
            {
                return CacheTransform.localRotation;
            }
            set
            {
                CacheTransform.localRotation = value;
            }
        }
    }
}
