// Stand-in for the Unity engine's UnityEngine.Events: UnityEvent and UnityEvent<T0> keep real listener lists, the scene-wired ones (Engine.AddPersistentListener) and the added ones, and Invoke calls both.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>The number of listeners wired in the scene (not those added by AddListener).</summary>
        public int GetPersistentEventCount() { return persistent.Count; }

        /// <summary>Scene-wired listeners first, then the added ones, each as the list stood when Invoke began.</summary>
        internal Delegate[] Calls()
        {
            var all = new List<Delegate>(persistent);
            all.AddRange(listeners);
            return all.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.RemoveAll(d => d.Equals(call)); }

        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Events;

    public static partial class Engine
    {
        /// <summary>Host: wires a listener into an event as a scene would (it counts in GetPersistentEventCount).</summary>
        public static void AddPersistentListener(UnityEvent e, UnityAction call) { e.persistent.Add(call); }

        public static void AddPersistentListener<T0>(UnityEvent<T0> e, UnityAction<T0> call) { e.persistent.Add(call); }
    }
}
