// Stand-in for TextMesh Pro's text components: TMP_Text and TextMeshProUGUI keep their text, size and spacing; nothing is drawn.
using UnityEngine.EventSystems;

namespace TMPro
{
    public abstract class TMP_Text : UIBehaviour
    {
        public string text { get; set; }
        public float fontSize { get; set; } = 36f;
        public float characterSpacing { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
