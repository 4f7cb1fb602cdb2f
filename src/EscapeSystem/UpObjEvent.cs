/*
 * Makes an object in a close-up respond to taps. Unity sends OnMouseDown only through a collider,
 * and it fires tapevent unless BgObjEvent.IsTapLock reports this object locked. IsColl turns the
 * Collider2D on or off, so setting it false stops taps. The other properties move or re-parent the
 * object through CacheTransform.
 */
using UnityEngine;
using UnityEngine.Events;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// A tappable or draggable object inside a close-up: a tap runs its event unless input is
    /// locked; it can be moved and re-parented.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpObj/Event/UpObjEvent")]
    public class UpObjEvent : BaseObject
    {
        [SerializeField]
        private UnityEvent tapevent;            //タップした時の処理

        private Collider2D coll;

        public bool IsColl
        {
            get { return Coll != null && Coll.enabled; }
            set { if (Coll != null) Coll.enabled = value; }
        }

        public Vector3 LocalPosition
        {
            get { return CacheTransform.localPosition; }
            set { CacheTransform.localPosition = value; }
        }

        public Transform Parent
        {
            get { return CacheTransform.parent; }
            set { CacheTransform.parent = value; }
        }

        public Transform GetTransform { get { return CacheTransform; } }

        /// <summary>
        /// The collider is fetched on first use and fetched again if the cached one was destroyed,
        /// since Unity's == treats a destroyed object as null.
        /// </summary>
        private Collider2D Coll
        {
            get
            {
                if (coll == null) coll = GetComponent<Collider2D>();
                return coll;
            }
        }

        private void OnMouseDown()
        {
            if (BgObjEvent.IsTapLock(this)) return;

            if (tapevent != null)
                tapevent.Invoke();
        }
    }
}
