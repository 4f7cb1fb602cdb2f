/*
 * Tests the small display helpers by setting each one's serialized fields by reflection, as a
 * scene would wire them. Each test then changes the source or calls a method and checks the
 * target, after a frame where the helper works in its update. The copiers are checked to follow
 * their source, while the run-once label copy and the on/off switch are checked in both of their
 * modes. Every test builds its own objects, so nothing is shared between them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The small display helpers (jobs §4.14) and the on/off switch, as a scene wires them.</summary>
    public class ComponentDisplayHelperTests : SceneTest
    {
        static UILabelCopy LabelCopy(UILabel source, bool runonce)
        {
            var copy = Make<UILabelCopy>();
            Set(copy, "copybase", source);
            Set(copy, "label", Child<UILabel>(null, "label"));
            // With runonce set, the copy stops after its first copy; the target label is a
            // separate child object.
            Set(copy, "runonce", runonce);
            copy.gameObject.SetActive(true);
            return copy;
        }

        [Fact]
        public void LabelCopyFollowsItsSourceAndARunOnceCopyStopsAfterItsFirstCopy()
        {
            var source = Child<UILabel>(null, "source");
            source.text = "Stage 1";
            var copy = LabelCopy(source, false);
            var once = LabelCopy(source, true);

            // The first frame copies Stage 1 into both labels.
            Engine.Frame();
            Assert.Equal("Stage 1", Get<UILabel>(copy, "label").text);
            source.text = "Stage 2";
            // A tenth of a second of frames lets the ongoing copy pick up Stage 2, while the
            // run-once copy has disabled itself and keeps Stage 1.
            Engine.Run(0.1f);
            Assert.Equal("Stage 2", Get<UILabel>(copy, "label").text);
            Assert.Equal("Stage 1", Get<UILabel>(once, "label").text);
            Assert.False(once.enabled);
        }

        [Fact]
        public void AnimationPlayPlaysTheNamedClipOrTheDefaultOne()
        {
            var play = Make<AnimationPlay>();
            var anim = play.gameObject.AddComponent<Animation>();
            Set(play, "self", anim);
            play.gameObject.SetActive(true);
            play.Play("open");
            play.Play();
            // Play with no name is recorded as an empty clip name, meaning the default clip.
            Assert.Equal(new[] { "open", "" }, anim.played);
        }

        [Fact]
        public void BodyBaseShowsAndHidesItsBody()
        {
            var body = new GameObject("body");
            var baseobj = Make<BodyBase>();
            Set(baseobj, "body", body);
            baseobj.gameObject.SetActive(true);
            // IsActive switches only the body object and leaves the component's own object active.
            baseobj.IsActive = false;
            Assert.False(body.activeSelf);
            Assert.True(baseobj.gameObject.activeSelf);
        }

        [Fact]
        public void EnableInChildShowsTheTextOnlyWithItsImage()
        {
            var helper = Make<EnableInChild>();
            var image = new GameObject("image").AddComponent<Image>();
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            Set(helper, "self", image);
            Set(helper, "child", text);
            helper.gameObject.SetActive(true);
            // The text's enabled flag follows the image once per frame, so each change needs a
            // frame before it shows.
            image.enabled = false;
            Engine.Frame();
            Assert.False(text.enabled);
            image.enabled = true;
            Engine.Frame();
            Assert.True(text.enabled);
        }

        [Fact]
        public void SpriteColorCopyTakesTheOtherSpritesColourEachFrame()
        {
            var copy = Make<SpriteColorCopy>();
            var self = new GameObject("self").AddComponent<SpriteRenderer>();
            var source = new GameObject("source").AddComponent<SpriteRenderer>();
            Set(copy, "self", self);
            Set(copy, "copy", source);
            copy.gameObject.SetActive(true);
            source.color = Color.gray;
            // The colour is copied during the frame, not when it is set.
            Engine.Frame();
            Assert.Equal(Color.gray, self.color);
        }

        [Fact]
        public void TextMeshCopyFollowsItsSourceText()
        {
            var copy = Make<TextMeshCopy>();
            var from = new GameObject("from").AddComponent<TextMesh>();
            var to = new GameObject("to").AddComponent<TextMesh>();
            Set(copy, "meshfrom", from);
            Set(copy, "meshto", to);
            copy.gameObject.SetActive(true);
            from.text = "1234";
            Engine.Frame();
            Assert.Equal("1234", to.text);
        }

        [Fact]
        public void ActiveSwitchTogglesItsObjectOrItsSprite()
        {
            var sw = Make<ActiveSwitch>();
            var obj = new GameObject("obj");
            var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            Set(sw, "obj", obj);
            Set(sw, "sprite", sprite);
            sw.gameObject.SetActive(true);
            // OnSwitch flips the object from active to inactive. OnActive turns it back on and
            // leaves the sprite enabled.
            sw.OnSwitch();
            Assert.False(obj.activeSelf);
            sw.OnActive();
            Assert.True(obj.activeSelf);
            Assert.True(sprite.enabled);

            // In Sprite mode, the switch drives the sprite's enabled flag and leaves the object as
            // it was.
            SetEnum(sw, "objtype", "Sprite");
            sw.OnInActive();
            Assert.False(sprite.enabled);
            sw.OnSwitch();
            Assert.True(sprite.enabled);
            Assert.True(obj.activeSelf);
        }
    }
}
