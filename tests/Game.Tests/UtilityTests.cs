/*
 * Tests small helper extensions for byte and hex text, regex matching, 2D bounds checks,
 * member-name extraction and a watch call, plus a card component that swaps a front and a back
 * object.
 */
using System;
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
            // The single character "A" gives the bytes 0 and 65, which are joined as the decimal
            // text "065" and then read back as hex, giving 0x65.
            Assert.Equal(new byte[] { 0, 65 }, "A".ToByte());
            Assert.Equal("065", "A".ToHex());
            Assert.Equal(0x65, "A".ToHexInt());
            Assert.Equal(0x65, 'A'.ToHexInt());
            // An eight-character string returns -1 instead of a value.
            Assert.Equal(-1, "ABCDEFGH".ToHexInt());
            Assert.True(12345.IsMatch(@"^\d+$"));
            Assert.False("abc".IsMatch("^ABC$"));
            Assert.True("abc".IsMatch("^ABC$", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
        }

        [Fact]
        public void Point2DContainsIncludesTheEdgesAndIgnoresZ()
        {
            // Center (1,1,5) and size (2,2,0) span 0..2 on x and y, so both (2,1) and (0,0) lie on
            // an edge and count as inside, while z is never checked.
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
            // A body that is a sum rather than a member access throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => PropertyGet.GetPropertyName(() => 1 + body.GetHashCode()));
        }

        [Fact]
        public void WatchTakesTheWatchedMemberAndANullValue()
        {
            string label = null;
            // A null exception from Record.Exception means Watch accepts a member whose value is
            // null.
            Assert.Null(Record.Exception(() => ConsoleProDebugEx.Watch(() => label)));
        }

        [Fact]
        public void CardShowsItsFrontOnEnableAndItsButtonsAreReversed()
        {
            var card = Make<FrontAndBack>();
            GameObject front = new GameObject("front"), back = new GameObject("back");
            Set(card, "front", front);
            Set(card, "back", back);
            // The enable type ON makes the card show its front as soon as it becomes active.
            SetEnum(card, "enabletype", "ON");
            card.gameObject.SetActive(true);
            Assert.True(card.IsFront);
            Assert.True(front.activeSelf);
            Assert.False(back.activeSelf);
            // OnFront turns the card away from its front, so the back is shown, and OnBack shows
            // the front again.
            card.OnFront();
            Assert.False(card.IsFront);
            Assert.True(back.activeSelf);
            card.OnBack();
            Assert.True(front.activeSelf);
        }
    }
}
