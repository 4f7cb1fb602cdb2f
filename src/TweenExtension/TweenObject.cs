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
            get
            {
                if (coll == null)
                {
                    coll = GetComponent<Collider2D>();
                }
                return coll.enabled;
            }
            set
            {
                if (coll == null)
                {
                    coll = GetComponent<Collider2D>();
                }
                coll.enabled = value;
            }
        }

        public bool IsRender
        {
            get
            {
                if (render == null)
                {
                    render = GetComponent<Renderer>();
                }
                return render.enabled;
            }
            set
            {
                if (render == null)
                {
                    render = GetComponent<Renderer>();
                }
                render.enabled = value;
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
