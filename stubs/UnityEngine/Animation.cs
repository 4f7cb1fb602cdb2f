// Stand-in for the Unity engine's Animator, Animation and ParticleSystem: the first two remember what was played; no clip or particle runs (animation events are the host's to call).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The states played, in order.</summary>
        public readonly List<string> played = new List<string>();

        public void Play(string stateName) { played.Add(stateName); }
        public void Play(string stateName, int layer) { played.Add(stateName); }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>The clips played, in order; "" for the default clip.</summary>
        public readonly List<string> played = new List<string>();

        public bool Play() { played.Add(""); return true; }
        public bool Play(string animation) { played.Add(animation); return true; }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
    }
}
