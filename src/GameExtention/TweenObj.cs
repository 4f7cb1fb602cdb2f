using System;
using UnityEngine;

namespace GameExtention
{
    public static class TweenObjExtention
    {
        /// <summary>
        /// The kinds of tween to play; combine them with |.
        /// </summary>
        [Flags]
        public enum TweenerType
        {
            Rotation = 1 << 0,
            Alpha = 1 << 1,
        }
    }

    /// <summary>
    /// An object with NGUI rotation and alpha tweens, played by kind.
    /// </summary>
    public class TweenObj : MonoBehaviour
    {
        /// <summary>
        /// Puts every tween back to its start and stops it.
        /// </summary>
        public void Init()
        {
            foreach (UITweener tween in GetComponents<UITweener>())
            {
                tween.ResetToBeginning();
                tween.enabled = false;
            }
        }

        /// <summary>
        /// Plays the tweens of the given kinds, forward or back.
        /// </summary>
        public void Play(TweenObjExtention.TweenerType type, bool isforward)
        {
            if ((type & TweenObjExtention.TweenerType.Rotation) != 0)
            {
                Play(GetComponent<TweenRotation>(), isforward);
            }
            if ((type & TweenObjExtention.TweenerType.Alpha) != 0)
            {
                Play(GetComponent<TweenAlpha>(), isforward);
            }
        }

        private void Play(UITweener tween, bool isforward)
        {
            if (tween != null)
            {
                tween.Play(isforward);
            }
        }
    }
}
