// Stand-in for Unity's UI (uGUI) components: Canvas, CanvasGroup, Image, Slider and ScrollRect keep the values set on them (a Slider's value stays within 0..1); nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Image : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Slider : UIBehaviour
    {
        float m_value;

        public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
