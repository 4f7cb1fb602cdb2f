using UnityEngine;

namespace TweenExtension
{
    /// <summary>
    /// An object moved by the NGUI tweens on it, with switches for its collider and its renderer.
    /// The tweens' own finish callbacks tell the scene when it arrives.
    /// </summary>
    public class TweenObject : MonoBehaviour
    {
        private Collider2D coll;
        private Renderer render;

        public bool IsColl
        {
            get { return Coll.enabled; }
            set { Coll.enabled = value; }
        }

        public bool IsRender
        {
            get { return Render.enabled; }
            set { Render.enabled = value; }
        }

        private Collider2D Coll
        {
            get
            {
                if (coll == null) coll = GetComponent<Collider2D>();
                return coll;
            }
        }

        private Renderer Render
        {
            get
            {
                if (render == null) render = GetComponent<Renderer>();
                return render;
            }
        }

        /// <summary>
        /// Plays every tween on the object forward once.
        /// </summary>
        public void PlayForward()
        {
            foreach (UITweener tween in GetComponents<UITweener>())
            {
                tween.PlayForward();
            }
        }
    }
}
