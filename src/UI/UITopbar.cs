using UnityEngine;

namespace UI
{
    /// <summary>
    /// 上部のツールバー：今いる場所の名前、ホームとステージセレクトのボタン
    /// </summary>
    public class UITopbar : GameExtention.BaseObject
    {
        /// <summary>
        /// Moved by AnchorHeight: the bar's inner edge sits this far from the screen edge.
        /// </summary>
        [SerializeField]
        private Transform anchor;

        [SerializeField]
        private UILabel bgtaglabel;             //場所の名前

        [SerializeField]
        private ButtonObj home;

        [SerializeField]
        private ButtonObj select;

        public ButtonObj Home { get { return home; } }
        public ButtonObj Select { get { return select; } }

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

        public string BgTagLabel
        {
            get { return bgtaglabel.text; }
            set { bgtaglabel.text = value; }
        }

        public void Init(string bgname)
        {
            BgTagLabel = bgname;
        }

        /// <summary>
        /// Only the colliders change, so the buttons stay visible while they ignore taps.
        /// </summary>
        public void IsCollActive(bool isactive)
        {
            home.IsColl2D = isactive;
            select.IsColl2D = isactive;
        }
    }
}
