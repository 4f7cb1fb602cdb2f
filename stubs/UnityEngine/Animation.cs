// Stand-in for the Unity engine's Animator, Animation and ParticleSystem: they remember what was played or stopped;
// no clip runs (animation events are the host's to call).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The states played, in order.</summary>
        public readonly List<string> played = new List<string>();
        /// <summary>The layer weights set, by layer index.</summary>
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void Play(string stateName) { played.Add(stateName); }
        public void Play(string stateName, int layer) { played.Add(stateName); }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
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
        public bool isPlaying { get; private set; } = true;

        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }
}
