using System;
using System.Collections.Generic;
using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// The item close-up ("アップ画面") layer: each child object is one close-up, named by its
    /// up-object tag, and at most one is shown at a time.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpObj/Manager/UpScreenManager")]
    public class UpScreenManager : MonoBehaviour
    {
        private Dictionary<string, GameObject> upobjs = new Dictionary<string, GameObject>();

        //閉じた時に戻るアップ画面（Showで前の画面を残した時）
        private string prevtag = string.Empty;

        /// <summary>
        /// Raised on every show and close with the tag and whether it was an event show/close
        /// (NoEventShow and AllClose(false) pass false).
        /// </summary>
        public event Action<string, bool> OnUpShow;
        public event Action<string, bool> OnUpClose;

        /// <summary>
        /// 今表示しているアップ画面のタグ（何も無ければ空）
        /// </summary>
        public string GetUpObjTag { get; private set; } = string.Empty;

        public bool IsUp { get { return !string.IsNullOrEmpty(GetUpObjTag); } }

        /// <summary>
        /// The click blocker: while it is on, taps on the close-ups are ignored.
        /// </summary>
        public bool IsColl { get; set; }

        /// <summary>
        /// Registers the direct children by name and hides them all.
        /// </summary>
        public void Init()
        {
            upobjs.Clear();
            foreach (Transform child in transform)
            {
                upobjs[child.name] = child.gameObject;
                child.gameObject.SetActive(false);
            }
            GetUpObjTag = string.Empty;
            prevtag = string.Empty;
        }

        public void Show(string upobjtag)
        {
            Show(upobjtag, false);
        }

        public void Show(bool isprevshow, string upobjtag)
        {
            Show(upobjtag, isprevshow);
        }

        /// <summary>
        /// With isprevshow, the close-up shown now is kept, and closing this one goes back to it.
        /// </summary>
        public void Show(string upobjtag, bool isprevshow)
        {
            Show(upobjtag, isprevshow, true);
        }

        /// <summary>
        /// アイテム入手直後などのイベント無しの表示
        /// </summary>
        public void NoEventShow(string upobjtag)
        {
            Show(upobjtag, false, false);
        }

        private void Show(string upobjtag, bool isprevshow, bool isevent)
        {
            if (!upobjs.ContainsKey(upobjtag))
            {
                Debug.LogWarningFormat("アップ画面[{0}]はありません！！", upobjtag);
                return;
            }

            prevtag = isprevshow && IsUp && GetUpObjTag != upobjtag ? GetUpObjTag : string.Empty;
            UpObjActive(GetUpObjTag, false);

            GetUpObjTag = upobjtag;
            UpObjActive(upobjtag, true);

            if (OnUpShow != null)
                OnUpShow(upobjtag, isevent);
        }

        /// <summary>
        /// Closes the close-up shown now, going back to the kept one if there is one.
        /// </summary>
        public void Close()
        {
            if (!IsUp) return;

            string closetag = GetUpObjTag;
            UpObjActive(closetag, false);
            GetUpObjTag = string.Empty;

            if (!string.IsNullOrEmpty(prevtag))
            {
                GetUpObjTag = prevtag;
                prevtag = string.Empty;
                UpObjActive(GetUpObjTag, true);
            }

            if (OnUpClose != null)
                OnUpClose(closetag, true);
        }

        public void AllClose(bool isevent)
        {
            string closetag = GetUpObjTag;
            UpObjActive(closetag, false);
            GetUpObjTag = string.Empty;
            prevtag = string.Empty;

            if (!string.IsNullOrEmpty(closetag) && OnUpClose != null)
                OnUpClose(closetag, isevent);
        }

        /// <summary>
        /// Drops the close-ups of used items: hidden if shown, and never shown again.
        /// </summary>
        public void RemoveUpObj(params string[] upobjtags)
        {
            foreach (string upobjtag in upobjtags)
            {
                if (prevtag == upobjtag)
                    prevtag = string.Empty;

                if (GetUpObjTag == upobjtag)
                    AllClose(false);

                upobjs.Remove(upobjtag);
            }
        }

        private void UpObjActive(string upobjtag, bool isactive)
        {
            GameObject upobj;
            if (!string.IsNullOrEmpty(upobjtag) && upobjs.TryGetValue(upobjtag, out upobj))
            {
                upobj.SetActive(isactive);
            }
        }
    }
}
