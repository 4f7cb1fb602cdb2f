/*
 * Holds a reorderable, inspector-edited list of tag and UnityEvent pairs and fires events by tag.
 * Execute walks the whole list in order, and each entry invokes its event only when its tag equals
 * the given one exactly. Several entries sharing a tag all fire, in list order, and an unknown tag
 * fires nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using Malee;

#pragma warning disable 0219
namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/AddEventSystem/AddEventsSystem")]
    public class AddEventsSystem : MonoBehaviour
    {        
        //複数のイベントをタグで保存してる
        [System.Serializable]
        public class AddEventList : ReorderableArray<AddEventData> { }

        [System.Serializable]
        public  class AddEventData
        {
            [SerializeField]
            private string calltag;
            [SerializeField]
            private UnityEvent addevent;

            public AddEventData(string tag,UnityEvent addev)
            {
                this.calltag = tag;
                this.addevent = addev;
            }

            /// <summary>
            /// Uses exact, case-sensitive string equality, so a null tag matches only a null search
            /// tag.
            /// </summary>
            public bool Contains(string searchtag)
            {
                return this.calltag == searchtag;
            }

            public void Execute(string searchtag)
            {
                if (this.calltag == searchtag)
                {
                    this.addevent.Invoke();
                }
            }
        }

        [SerializeField][Reorderable]
        private AddEventList addeventlist;

        public void AddEvent(string calltag, UnityAction unityaction)
        {

        }

        public void RemoveEvent(UnityAction unityaction)
        {
        }

        public void Execute(string calltag)
        {
            for (int i = 0; i < this.addeventlist.Count; i++)
            {
                this.addeventlist[i].Execute(calltag);
            }
        }
    }
}
