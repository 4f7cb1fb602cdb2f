/*
 * Plays the opening with a wired text window and tool bar, tapping through each shown line until
 * Stage01 is the active scene, then checks the lines seen, the sound order and that nothing threw.
 */
using System.Collections.Generic;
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
            var audio = StageTests.Load("Opening");
            var textwindow = FrameworkTests.TextWindow(null);
            var text = Get<UILabel>(textwindow, "textlabel");
            var opening = Make<Opening>();
            Set(opening, "toolbar", StageTests.Bars());
            Set(opening, "textwindow", textwindow);
            opening.gameObject.SetActive(true);

            var shown = new List<string>();
            // On each pass, the open window's current line is recorded and then tapped onward, so
            // every narration line is seen exactly once; the wait gives up after a limit of 60 *
            // 60.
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
            // IndexOf gives -1 when a name is absent, so this passes only if "op" was played and
            // played before "wave"; a missing "wave" makes the range end at -2.
            Assert.InRange(audio.played.IndexOf("op"), 0, audio.played.IndexOf("wave") - 1);
            Assert.Empty(Engine.Errors);
        }
    }
}
