/*
 * Checks the lid components that swap a closed object for an open one. The Cover helper builds a
 * lid with its closed object shown and its open object hidden. The test then checks IsOpen, which
 * object is active, and which sound each lid plays for its name.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoverTests : SceneTest
    {
        /// <summary>A lid (BoxCover, ShelfCover, CylinderCover, BagCover) with its closed object shown and its open one hidden.</summary>
        internal static T Cover<T>(string name, Transform parent = null) where T : MonoBehaviour
        {
            var cover = Make<T>(name, parent);
            var open = new GameObject("open");
            open.SetActive(false);
            Set(cover, "close", new GameObject("close"));
            Set(cover, "open", open);
            cover.gameObject.SetActive(true);
            return cover;
        }

        [Fact]
        public void EachCoverChoosesItsSoundByNameAndALockerLidClosesSilently()
        {
            var audio = Audio();
            var box = Cover<BoxCover>("locker01");
            var close = Get<GameObject>(box, "close");

            box.CoverOpen();
            Assert.True(box.IsOpen);
            Assert.False(close.activeSelf);
            box.CoverClose(false);
            Assert.False(box.IsOpen);
            Assert.True(close.activeSelf);

            Cover<BoxCover>("box").CoverOpen();
            Cover<ShelfCover>("drawer").CoverOpen();
            Cover<ShelfCover>("drawer2").CoverOpen();
            Cover<CylinderCover>("drawer").CoverClose();
            // CoverClose(false) on the locker adds no entry. "drawer2" and a CylinderCover named
            // "drawer" both play "box", so only the ShelfCover named "drawer" plays "drawer".
            Assert.Equal(new[] { "locker", "box", "drawer", "box", "box" }, audio.played);
        }
    }
}
