// Stand-in for Unity's UI (uGUI) components: Canvas, CanvasGroup, Image, Slider and ScrollRect keep the values set on
// them (a Slider's value stays within 0..1 and calls onValueChanged when it changes); nothing is drawn.
using System;
using UnityEngine.Events;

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
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return m_value; }
            set
            {
                var v = Mathf.Clamp01(value);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
