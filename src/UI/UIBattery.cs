using UnityEngine;

namespace UI
{
    /// <summary>
    /// 端末のバッテリー残量の表示（UITimeと同じくUIStatusが毎フレーム更新する）
    /// </summary>
    public class UIBattery : MonoBehaviour
    {
        [SerializeField]
        private UILabel batterylabel;

        /// <summary>
        /// 0 to 100 percent, or -1 where the device does not report it.
        /// </summary>
        private int BatteryLevel
        {
            get
            {
                float level = SystemInfo.batteryLevel;
                return level < 0f ? -1 : Mathf.RoundToInt(level * 100f);
            }
        }

        public void BatteryUpDate()
        {
            // The label is only written when the text differs, as UITime does.
            string text = BatteryLevel < 0 ? string.Empty : PublicMethod.StringBuild(BatteryLevel, "%");
            if (batterylabel != null && batterylabel.text != text)
            {
                batterylabel.text = text;
            }
        }

        /// <summary>
        /// True when the level lies between min and max, both included.
        /// </summary>
        public bool GetBatteryLevel(int min, int max)
        {
            int level = BatteryLevel;
            return min <= level && level <= max;
        }
    }
}
