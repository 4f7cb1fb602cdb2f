using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// One background view (or close-up, under the location "アップ") that BgObjManager shows by
    /// location and tag; it holds the tappable objects placed on it.
    /// </summary>
    [AddComponentMenu("EscapeSystem/BgObj/Group/BgObjGroup")]
    public class BgObjGroup : BaseObject
    {
        [SerializeField]
        private string location;                //場所（アップ画面は"アップ"）

        [SerializeField]
        private string bgtag;                   //背景のタグ

        [SerializeField]
        private SpriteRenderer background;      //背景の画像

        [SerializeField]
        private bool isautoclean;               //クリア後の掃除で消すか

        [SerializeField]
        private UnityEvent showevent;           //表示した時の処理

        [SerializeField]
        private UnityEvent hideevent;           //隠した時の処理

        private List<BgObjEvent> eventlist = new List<BgObjEvent>();

        public string Location { get { return location; } }
        public string Tag { get { return bgtag; } }
        public SpriteRenderer BackGroundSprite { get { return background; } }
        public bool IsAutoClean { get { return isautoclean; } }
        public List<BgObjEvent> EventList { get { return eventlist; } }

        /// <summary>
        /// Collects the events under this view, inactive ones included.
        /// </summary>
        public void Init()
        {
            eventlist = GetComponentsInChildren<BgObjEvent>(true).ToList();
        }

        public void ShowEvent()
        {
            if (showevent != null)
                showevent.Invoke();
        }

        public void HideEvent()
        {
            if (hideevent != null)
                hideevent.Invoke();
        }

        /// <summary>
        /// Runs before the view is destroyed: the events are dropped so that no lookup returns
        /// one of them afterwards.
        /// </summary>
        public void Clean()
        {
            eventlist.Clear();
        }
    }
}
