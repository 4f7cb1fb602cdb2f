/*
 * Wraps one inspector-configured UnityEvent so code can add or remove listeners at runtime and
 * fire it; Execute runs the inspector listeners along with any added through AddEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EscapeSystem
{     
    [AddComponentMenu("EscapeSystem/AddEventSystem/AddEventSystem")]
    public class AddEventSystem : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent addevent;

        public void AddEvent(UnityAction unityaction)
        {
            this.addevent.AddListener(unityaction);
        }

        public void RemoveEvent(UnityAction unityaction)
        {
            this.addevent.RemoveListener(unityaction);
        }

        public void Execute()
        {
            this.addevent.Invoke();
        }
    }
}
