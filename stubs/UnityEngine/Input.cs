// Stand-in for the Unity engine's Input and its mouse messages: the host sets the pointer (Engine.SetPointer); each frame, before Update, OnMouseDown/Drag/Up/Exit go to the object whose 2D collider is under it through the main camera.
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 position;
        internal static bool pressed, wasPressed;
        static GameObject over, downOn;

        public static Vector3 mousePosition { get { return position; } }

        internal static void Reset()
        {
            position = Vector3.zero;
            pressed = wasPressed = false;
            over = downOn = null;
        }

        /// <summary>Down on the object under a new press, Drag to it while held, Up to it on release, then Exit to the object the pointer left.</summary>
        internal static void SendMouseEvents()
        {
            var cam = Camera.main;
            var hit = cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(position));
            var under = hit == null ? null : hit.gameObject;
            if (pressed && !wasPressed)
            {
                downOn = under;
                if (under != null) SendAll(under, "OnMouseDown");
            }
            else if (!pressed && wasPressed)
            {
                if (downOn != null) SendAll(downOn, "OnMouseUp");
                downOn = null;
            }
            else if (pressed && downOn != null) SendAll(downOn, "OnMouseDrag");
            if (over != under)
            {
                if (over != null) SendAll(over, "OnMouseExit");
                over = under;
            }
            wasPressed = pressed;
        }

        /// <summary>Every script on the object gets the message (Unity sends it to all of them).</summary>
        static void SendAll(GameObject go, string message)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b) Engine.Send(b, message);
        }
    }

    public static partial class Engine
    {
        static Engine()
        {
            BeforeUpdate += Input.SendMouseEvents;
        }

        /// <summary>Host: puts the pointer at a screen position in pixels, with the button held or not; the next Frame sends the mouse messages.</summary>
        public static void SetPointer(Vector2 screenPosition, bool pressed)
        {
            Input.position = screenPosition;
            Input.pressed = pressed;
        }
    }
}
