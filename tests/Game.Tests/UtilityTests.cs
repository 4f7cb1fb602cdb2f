using System;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UtilityTests : SceneTest
    {
        [Fact]
        public void HexHelpersJoinDecimalBytesAndParseThemAsHex()
        {
            Assert.Equal(new byte[] { 0, 65 }, "A".ToByte());
            Assert.Equal("065", "A".ToHex());
            Assert.Equal(0x65, "A".ToHexInt());
            Assert.Equal(0x65, 'A'.ToHexInt());
            Assert.Equal(-1, "ABCDEFGH".ToHexInt());
            Assert.True(12345.IsMatch(@"^\d+$"));
            Assert.False("abc".IsMatch("^ABC$"));
            Assert.True("abc".IsMatch("^ABC$", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
        }

        [Fact]
        public void Point2DContainsIncludesTheEdgesAndIgnoresZ()
        {
            var b = new Bounds(new Vector3(1, 1, 5), new Vector3(2, 2, 0));
            Assert.True(b.Point2DContains(new Vector2(2, 1)));
            Assert.True(b.Point2DContains(new Vector2(0, 0)));
            Assert.False(b.Point2DContains(new Vector2(2.01f, 1)));
            Assert.False(b.Point2DContains(new Vector2(1, -0.01f)));
        }

        [Fact]
        public void GetPropertyNameNamesTheMemberAndRejectsOtherBodies()
        {
            var body = new ObjBase();
            Assert.Equal("body", PropertyGet.GetPropertyName(() => body.body));
            Assert.Throws<InvalidCastException>(() => PropertyGet.GetPropertyName(() => 1 + body.GetHashCode()));
        }

        [Fact]
        public void ObjBaseReadsAndSetsTheBodysOwnActiveFlag()
        {
            var parent = new GameObject("parent");
            var obj = new ObjBase { body = new GameObject("body") };
            obj.body.transform.SetParent(parent.transform);
            parent.SetActive(false);
            Assert.True(obj.IsActive);
            obj.IsActive = false;
            Assert.False(obj.body.activeSelf);
        }

        [Fact]
        public void HintObjectCountsFromOneAndAnswersNoneOutside()
        {
            var hint = new HintData.HintObject();
            hint.text.AddRange(new[] { "first", "second" });
            Assert.Equal("first", hint[1]);
            Assert.Equal("second", hint[2]);
            Assert.Equal("None", hint[0]);
            Assert.Equal("None", hint[3]);
        }

        [Fact]
        public void CardShowsItsFrontOnEnableAndItsButtonsAreReversed()
        {
            var card = Make<FrontAndBack>();
            GameObject front = new GameObject("front"), back = new GameObject("back");
            Set(card, "front", front);
            Set(card, "back", back);
            Set(card, "enabletype", Enum.Parse(card.GetType().GetNestedType("Enable", System.Reflection.BindingFlags.NonPublic), "ON"));
            card.gameObject.SetActive(true);
            Assert.True(card.IsFront);
            Assert.True(front.activeSelf);
            Assert.False(back.activeSelf);
            card.OnFront();
            Assert.False(card.IsFront);
            Assert.True(back.activeSelf);
            card.OnBack();
            Assert.True(front.activeSelf);
        }

        [Fact]
        public void ToggleButtonShowsExactlyOneOfItsStates()
        {
            var toggle = Make<ToggleButton>();
            GameObject normal = new GameObject("normal"), push = new GameObject("push");
            Set(toggle, "normal", normal);
            Set(toggle, "push", push);
            toggle.gameObject.SetActive(true);
            toggle.OnChange();
            Assert.True(toggle.IsPush);
            Assert.False(normal.activeSelf);
            toggle.OnChange();
            Assert.False(toggle.IsPush);
            Assert.True(normal.activeSelf);
        }

        class Waiter : MonoBehaviour
        {
            public bool done;
            IEnumerator Start()
            {
                yield return Inner();
                yield return new WaitForSeconds(1f);
                done = true;
            }
            IEnumerator Inner() { yield return null; }
        }

        [Fact]
        public void CoroutineResumesAfterItsNestedRoutineAndASecondOfFrames()
        {
            var waiter = new GameObject("waiter").AddComponent<Waiter>();
            Engine.Run(0.9f);
            Assert.False(waiter.done);
            Engine.Run(0.2f);
            Assert.True(waiter.done);
        }
    }
}
