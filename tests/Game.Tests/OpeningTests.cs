using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class OpeningTests : SceneTest
    {
        [Fact]
        public void OpeningNarratesOp1ToOp7ThenLoadsStage01()
        {
            SceneManager.LoadScene("Opening");
            var audio = new GameObject("AudioController").AddComponent<AudioController>();
            new GameObject("CameraFade").AddComponent<CameraFade>();
            var textwindow = Make<UITextWindow>();
            var body = new GameObject("Body");
            var text = new GameObject("Text").AddComponent<UILabel>();
            Set(textwindow, "body", body);
            Set(textwindow, "namelabel", new GameObject("Name").AddComponent<UILabel>());
            Set(textwindow, "textlabel", text);
            Set(textwindow, "face", new GameObject("Face").AddComponent<UI2DSprite>());
            var toolbar = Make<UIToolBar>();
            Set(toolbar, "topbar", new GameObject("Topbar").AddComponent<UITopbar>());
            Set(toolbar, "bottombar", new GameObject("Bottombar").AddComponent<UIBottombar>());
            var opening = Make<Opening>();
            Set(opening, "toolbar", toolbar);
            Set(opening, "textwindow", textwindow);
            textwindow.gameObject.SetActive(true);
            toolbar.gameObject.SetActive(true);
            opening.gameObject.SetActive(true);

            var shown = new List<string>();
            Assert.True(Engine.RunUntil(() =>
            {
                if (textwindow.IsActive)
                {
                    shown.Add(text.text);
                    textwindow.OnTap();
                }
                return SceneManager.GetActiveScene().name == "Stage01";
            }, 60 * 60));

            Assert.Equal(new[] { "op1", "op2", "op3", "op4", "op5", "op6", "op7" }, shown);
            Assert.InRange(audio.played.IndexOf("op"), 0, audio.played.IndexOf("wave") - 1);
            Assert.Empty(Engine.Errors);
        }
    }
}
