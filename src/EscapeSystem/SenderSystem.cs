/*
 * Keeps one OnSender callback. AddEvent replaces any earlier one, and OnStartEvent passes the
 * string to it, doing nothing if none is set.
 */
using UnityEngine;

namespace EscapeSystem
{
    //TapImageとの通信に必要なSender
    public class SenderSystem : MonoBehaviour
    {
        protected OnSender sender;

        public void AddEvent(OnSender senderevent)
        {
            this.sender = senderevent;
        }

        public void OnStartEvent(string value)
        {
            if (sender != null)
            {
                sender.Invoke(value);
            }
        }
    }
}
