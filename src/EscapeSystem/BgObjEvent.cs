using UnityEngine;
using UnityEngine.Events;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// A tappable object on a background or close-up: a tap runs its event unless input is locked.
    /// Also switches its collider, sprite renderer and animator.
    /// </summary>
    [AddComponentMenu("EscapeSystem/BgObj/Event/BgObjEvent")]
    public class BgObjEvent : BaseObject
    {
        [SerializeField]
        private string eventtag;                //BgObjManager.GetBgObjEventで探すタグ

        [SerializeField]
        private UnityEvent tapevent;            //タップした時の処理

        private Collider2D coll;
        private SpriteRenderer spriterenderer;
        private Animator animator;

        public string GetEventTag { get { return eventtag; } }

        public bool IsColl
        {
            get { return Coll != null && Coll.enabled; }
            set { if (Coll != null) Coll.enabled = value; }
        }

        public bool IsRender
        {
            get { return Render != null && Render.enabled; }
            set { if (Render != null) Render.enabled = value; }
        }

        public Sprite sprite
        {
            get { return Render.sprite; }
            set { Render.sprite = value; }
        }

        public bool IsAnima
        {
            get { return Anima != null && Anima.enabled; }
            set { if (Anima != null) Anima.enabled = value; }
        }

        public Vector3 LocalPosition
        {
            get { return CacheTransform.localPosition; }
            set { CacheTransform.localPosition = value; }
        }

        public Vector3 LocalScale
        {
            get { return CacheTransform.localScale; }
            set { CacheTransform.localScale = value; }
        }

        private Collider2D Coll
        {
            get
            {
                if (coll == null) coll = GetComponent<Collider2D>();
                return coll;
            }
        }

        private SpriteRenderer Render
        {
            get
            {
                if (spriterenderer == null) spriterenderer = GetComponent<SpriteRenderer>();
                return spriterenderer;
            }
        }

        private Animator Anima
        {
            get
            {
                if (animator == null) animator = GetComponent<Animator>();
                return animator;
            }
        }

        public void AnimaPlay(string statename, int layer)
        {
            Anima.Play(statename, layer);
        }

        /// <summary>
        /// Stops by switching the animator off; IsAnima = true runs it again.
        /// </summary>
        public void AnimaStop()
        {
            Anima.enabled = false;
        }

        private void OnMouseDown()
        {
            if (IsTapLock(this)) return;

            if (tapevent != null)
                tapevent.Invoke();
        }

        /// <summary>
        /// Taps are locked while the background manager or the close-up screen above the object
        /// has its click blocker on (EventLock, the open menu).
        /// </summary>
        internal static bool IsTapLock(Component obj)
        {
            BgObjManager bgobj = obj.GetComponentInParent<BgObjManager>();
            if (bgobj != null && bgobj.IsColl) return true;

            UpScreenManager upscreen = obj.GetComponentInParent<UpScreenManager>();
            return upscreen != null && upscreen.IsColl;
        }
    }
}
