/*
 * Wraps one sprite button so callers can show or hide it, tint it, switch its Collider2D and run a
 * stored callback. SetEvent replaces the stored callback, AddEvent chains more onto it, and
 * EventExecute runs whatever is stored. The collider is looked up from the sprite on first access
 * and reused after that.
 */
using UnityEngine;
using TMPro;

namespace UI
{
    [System.Serializable]
    public class ButtonObj
    {
        [SerializeField]
        protected UIBasicSprite       button;

        /// <summary>
        /// Null until SetEvent or AddEvent runs, and EventExecute does nothing while it is null.
        /// </summary>
        private EventDelegate.Callback callback = null;
        private Collider2D             coll2d;

        public bool IsActive        {   get{return button.cachedGameObject.activeSelf;} 
                                        set{NGUIExtention.SetActive(button, value);} 
                                    }

        public void SetActive(bool iscolor, bool value)
        {
            IsColl2D = value;
            MyExtention.SetActive(button, iscolor, value);
        }

        /// <summary>
        /// The lookup is repeated on each access until a Collider2D is found. A button without one
        /// reads as false, and setting the value has no effect.
        /// </summary>
        public bool IsColl2D  {  get{ if(coll2d == null){ coll2d = button.GetComponent<Collider2D>(); } return coll2d != null && coll2d.enabled;}
                                 set{ if(coll2d == null){ coll2d = button.GetComponent<Collider2D>(); } if(coll2d != null)coll2d.enabled = value;}
                    }
        public Color color  {  get{return button.color;} 
                               set{button.color = value;}
                    }

        public void SetEvent(EventDelegate.Callback _callback)
        {
            // The wrapper replaces any earlier callback, including ones chained with AddEvent.
            callback = () =>
            {
                _callback();
            };
        }

        public void AddEvent(EventDelegate.Callback _callback)
        {
            this.callback += _callback;
        }

        public void EventExecute()
        {
            if(callback != null)
                callback.Invoke();
        }
    }
}
