using UnityEngine;

namespace UI
{
    /// <summary>
    /// 上部のツールバー：今いる場所の名前、ホームとステージセレクトのボタン
    /// </summary>
    public class UITopbar : MonoBehaviour
    {
        /// <summary>
        /// Moved by AnchorHeight: the bar's inner edge sits this far from the screen edge (the
        /// value is kept when there is none).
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

        private float anchorheight;

        public float AnchorHeight
        {
            get { return anchorheight; }
            set
            {
                anchorheight = value;
                if (anchor != null)
                {
                    Vector3 pos = anchor.localPosition;
                    anchor.localPosition = new Vector3(pos.x, value, pos.z);
                }
            }
        }

        public string BgTagLabel
        {
            get { return bgtaglabel.text; }
            set { bgtaglabel.text = value; }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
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
