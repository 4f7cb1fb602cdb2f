/*
 * Base component for a room's clickable-object handlers. CommonMethod.Init hands it the room's
 * BaseGameManager, callers register delegates under string tags with SetEvent, and subclasses fire
 * them with ExecutionEvent. CommonMethod searches the serialized tag list to decide which handler
 * owns a tag, while the dictionary holds only delegates registered at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem
{
    public class BaseBgMethod : MonoBehaviour
    {
        protected BaseGameManager manager;
        [HideInInspector][SerializeField]private List<Options> eventtags = new List<Options>();

        protected Dictionary<string,MethodEvent> events = new Dictionary<string, MethodEvent>();

        public List<Options> GetEventTags {
            get {
                return this.eventtags;
            }
        }

        //部屋のManager取得
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
        }

        /// <summary>
        /// Registering a tag again replaces its delegate rather than adding a second one.
        /// </summary>
        public void SetEvent(string eventtag,MethodEvent methodevent)
        {
            if (!this.events.ContainsKey(eventtag))
            {
                this.events.Add(eventtag, methodevent);
            }
            else
            {
                this.events[eventtag] = methodevent;
            }
        }

        public void ExecutionEvent(string eventtag)
        {
            // An unregistered tag only logs a message; nothing is thrown.
            if (events.ContainsKey(eventtag))
            {
                events[eventtag]();
            }
            else
            {
                Debug.Log(eventtag + "------>イベントがないよ！！！");
            }
        }

        [System.Serializable]
        public class Options
        {
            public string tag;
            public bool isdelete;

            public Options(string _tag)
            {
                tag = _tag;
            }
        }
    }

    public struct Option
    {
        public string eventtag;

        public MethodEvent methodevent;

        public Option(string tag,MethodEvent m_event)
        {
            eventtag = tag;
            methodevent = m_event;
        }
    }
}
