using UnityEngine;

namespace UI
{
    /// <summary>
    /// 下部のツールバー：左右の矢印、戻るボタン、アップ画面を閉じるボタン
    /// </summary>
    public class UIBottombar : GameExtention.BaseObject
    {
        public enum ArrowType
        {
            Left,
            Right,
            All,
        }

        /// <summary>
        /// An arrow button: its event gets the tag of the background shown when it was pressed.
        /// </summary>
        [System.Serializable]
        public class ArrowObj : ButtonObj
        {
            private System.Action<string> arrowevent;

            public Transform CachedTransform { get { return button.transform; } }

            public void SetEvent(System.Action<string> callback)
            {
                arrowevent = callback;
            }

            public void EventExecute(string bgtag)
            {
                if (arrowevent != null)
                    arrowevent(bgtag);
            }
        }

        /// <summary>
        /// Moved by AnchorHeight: the bar's inner edge sits this far from the screen edge.
        /// </summary>
        [SerializeField]
        private Transform anchor;

        [SerializeField]
        private ArrowObj leftarrow;

        [SerializeField]
        private ArrowObj rightarrow;

        [SerializeField]
        private UIButtonObj backbutton;         //戻るボタン

        [SerializeField]
        private ButtonObj upclose;              //アイテムのアップ画面を閉じるボタン

        [SerializeField]
        private ButtonObj bgupclose;            //背景のアップ画面を閉じるボタン

        public ArrowObj LeftArrow { get { return leftarrow; } }
        public ArrowObj RightArrow { get { return rightarrow; } }
        public UIButtonObj back { get { return backbutton; } }
        public ButtonObj UpClose { get { return upclose; } }
        public ButtonObj BgUpClose { get { return bgupclose; } }

        public float AnchorHeight
        {
            set
            {
                if (anchor != null)
                {
                    anchor.localPosition = anchor.localPosition.SetY(value);
                }
            }
        }

        /// <summary>
        /// Nothing is up at the start, so both close buttons start hidden.
        /// </summary>
        public void Init()
        {
            upclose.SetActive(false, false);
            bgupclose.SetActive(false, false);
        }

        public void IsArrowActive(ArrowType type, bool isactive)
        {
            if (type == ArrowType.Left || type == ArrowType.All)
                leftarrow.IsActive = isactive;

            if (type == ArrowType.Right || type == ArrowType.All)
                rightarrow.IsActive = isactive;
        }

        /// <summary>
        /// Only the colliders change, so the buttons stay visible while they ignore taps.
        /// </summary>
        public void IsCollActive(bool isactive)
        {
            leftarrow.IsColl2D = isactive;
            rightarrow.IsColl2D = isactive;
            backbutton.IsColl2D = isactive;
            upclose.IsColl2D = isactive;
            bgupclose.IsColl2D = isactive;
        }

        //UI_Main_Backのコールバック（移動の音は移動側で鳴らす）
        public void OnBack()
        {
            backbutton.EventExecute();
        }
    }
}
