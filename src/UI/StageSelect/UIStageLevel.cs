/*
 * One NGUI stage-selection entry. It shows the stage number, a title or a locked placeholder, and
 * a clear mark, and raises OnButtonClick with its index when tapped. SetRelease is the only method
 * that sets IsRelease, and it switches the sprites, collider and text between the unlocked and
 * locked looks.
 */
using UnityEngine;

namespace UI.StageSelect
{
    public class UIStageLevel : MonoBehaviour
    {
        [SerializeField]
        private UI2DSprite release;

        [SerializeField]
        private UI2DSprite disable;

        [SerializeField]
        private UI2DSprite clear;

        [SerializeField]
        private UILabel number;

        [SerializeField]
        private UILabel selection;

        [SerializeField]
        private Collider2D coll;

        public event ButtonTap OnButtonClick;
        /// <summary>
        /// Setting the index also writes it into the number label; for example, 3 shows "3".
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                Number = index.ToString();
            }
        }

        /// <summary>
        /// Looks up the transform on first use and reuses it afterwards.
        /// </summary>
        public Transform Cache
        {
            get
            {
                if (cache == null)
                {
                    cache = transform;
                }
                return cache;
            }
        }

        /// <summary>
        /// Requires the entry to have a parent. UIStageSelect uses it to find the grid and as the
        /// parent for cloned entries.
        /// </summary>
        public GameObject Parent
        {
            get
            {
                return Cache.parent.gameObject;
            }
        }

        public bool IsClear
        {
            get
            {
                return clear.enabled;
            }
            set
            {
                clear.enabled = value;
            }
        }

        /// <summary>
        /// The release and disable sprites are always opposite, and the collider follows isrelease,
        /// so locked entries take no taps.
        /// </summary>
        public void SetRelease(bool isrelease, string value)
        {
            IsRelease = isrelease;
            release.enabled = isrelease;
            disable.enabled = !release.enabled;
            coll.enabled = isrelease;

            if (isrelease)
            {
                Selection = value;
            }
            else
            {
                // For a locked entry, value is ignored. The title becomes a placeholder with zero
                // spacing, and both labels take the parsed color.
                Color fontcolor = Color.white;
                ColorUtility.TryParseHtmlString("#CEBDB8", out fontcolor);
                selection.text = "？？？？？？";

                selection.spacingX = 0;
                selection.spacingY = 0;
                selection.floatSpacingX = 0;
                selection.floatSpacingY = 0;

                selection.color = fontcolor;
                number.color = fontcolor;
            }
        }

        public bool IsRelease
        {
            get;
            private set;
        }

        public string Number
        {
            get
            {
                return number.text;
            }
            set
            {
                number.text = value;
            }
        }

        public string Selection
        {
            get
            {
                return selection.text;
            }
            set
            {
                selection.text = value;
            }
        }

        /// <summary>
        /// Called when the entry is tapped; does nothing when no handler is subscribed.
        /// </summary>
        public void OnButtonTap()
        {
            if (OnButtonClick != null)
            {
                OnButtonClick(Index);
            }
        }

        private int index;
        private Transform cache;
    }
}
