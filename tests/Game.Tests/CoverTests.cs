using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoverTests : SceneTest
    {
        static AudioController Audio()
        {
            var audio = Make<AudioController>();
            audio.gameObject.SetActive(true);
            return audio;
        }

        static T Cover<T>(string name) where T : MonoBehaviour
        {
            var cover = Make<T>(name);
            var open = new GameObject("open");
            open.SetActive(false);
            Set(cover, "close", new GameObject("close"));
            Set(cover, "open", open);
            cover.gameObject.SetActive(true);
            return cover;
        }

        [Fact]
        public void LockerLidOpensWithItsSoundAndClosesSilently()
        {
            var audio = Audio();
            var box = Cover<BoxCover>("locker01");
            var close = Get<GameObject>(box, "close");

            box.CoverOpen();
            Assert.True(box.IsOpen);
            Assert.False(close.activeSelf);
            Assert.Equal(new[] { "locker" }, audio.played);

            box.CoverClose(false);
            Assert.False(box.IsOpen);
            Assert.True(close.activeSelf);
            Assert.Single(audio.played);
        }

        [Fact]
        public void EachCoverChoosesItsSoundByName()
        {
            var audio = Audio();
            Cover<BoxCover>("box").CoverOpen();
            Cover<ShelfCover>("drawer").CoverOpen();
            Cover<ShelfCover>("drawer2").CoverOpen();
            Cover<CylinderCover>("drawer").CoverClose();
            Assert.Equal(new[] { "box", "drawer", "box", "box" }, audio.played);
        }
    }
}
