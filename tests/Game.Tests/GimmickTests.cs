using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>The gimmick components (jobs §5): screws, group fades, clocks and slots.</summary>
    public class GimmickTests : SceneTest
    {
        [Fact]
        public void SpriteGroupTweenAlphaWaitsItsDelayOnceBeforeFading()
        {
            var fade = Make<SpriteGroupTweenAlpha>();
            var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            Set(fade, "_from", 1f);
            Set(fade, "_to", 0f);
            Set(fade, "tween_groups", new List<SpriteRenderer> { sprite });
            fade.delay = 0.5f;
            fade.OnFinish = new UnityEvent();
            fade.enabled = false;
            fade.gameObject.SetActive(true);

            fade.Play();
            Engine.Run(0.4f);
            Assert.Equal(1f, sprite.color.a);
            Engine.Run(0.6f);
            Assert.InRange(sprite.color.a, 0.3f, 0.7f);
        }
    }
}
