using System.Collections.Generic;
using UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DisplayHelperTests : SceneTest
    {
        static UILabelCopy Copy(UILabel source, UILabel label, bool runonce)
        {
            var copy = Make<UILabelCopy>();
            Set(copy, "copybase", source);
            Set(copy, "label", label);
            Set(copy, "runonce", runonce);
            copy.gameObject.SetActive(true);
            return copy;
        }

        static UILabel Label(string text)
        {
            var label = Make<UILabel>();
            label.text = text;
            label.gameObject.SetActive(true);
            return label;
        }

        [Fact]
        public void LabelCopyFollowsItsSource()
        {
            var source = Label("Stage 1");
            var label = Label("");
            Copy(source, label, false);

            Engine.Frame();
            Assert.Equal("Stage 1", label.text);
            source.text = "Stage 2";
            Engine.Frame();
            Assert.Equal("Stage 2", label.text);
        }

        [Fact]
        public void RunOnceLabelCopyStopsAfterItsFirstCopy()
        {
            var source = Label("Stage 1");
            var label = Label("");
            var copy = Copy(source, label, true);

            Engine.Frame();
            source.text = "Stage 2";
            Engine.Run(0.1f);
            Assert.Equal("Stage 1", label.text);
            Assert.False(copy.enabled);
        }

        [Fact]
        public void ChildColorTintsEverySpriteItHoldsAndSkipsMissingOnes()
        {
            var a = Make<UI2DSprite>();
            var b = Make<UI2DSprite>();
            var tint = Make<NGUIChildColor>();
            Set(tint, "childs", new List<UI2DSprite> { a, null, b });
            tint.gameObject.SetActive(true);

            tint.SetColor(0.5f, 0.5f, 0.5f, 1f);
            Assert.Equal(Color.gray, a.color);
            Assert.Equal(Color.gray, b.color);
        }

        [Fact]
        public void TimeLabelShowsTheDeviceClock()
        {
            var label = Label("");
            var time = Make<UITime>();
            Set(time, "timelabel", label);
            time.gameObject.SetActive(true);

            time.TimeUpdate();
            Assert.Equal(time.GetNowTimeToString, label.text);
        }

        [Fact]
        public void FadeReachesItsEndAlphaAndCallsBackAfterItsDuration()
        {
            var sprite = Make<UI2DSprite>();
            sprite.gameObject.SetActive(true);
            var fade = sprite.gameObject.AddComponent<TweenAlpha>();
            fade.enabled = false;
            fade.duration = 0.5f;
            fade.from = 0f;
            fade.to = 0.3f;
            int finished = 0;
            fade.SetOnFinished(() => finished++);

            Engine.Frame();
            Assert.Equal(1f, sprite.alpha);
            fade.PlayForward();
            for (int i = 0; i < 29; i++) Engine.Frame();
            Assert.Equal(0, finished);
            Assert.True(sprite.alpha < 0.3f);
            Engine.Frame();
            Assert.Equal(0.3f, sprite.alpha, 4);
            Assert.Equal(1, finished);
            Assert.False(fade.enabled);
        }
    }
}
