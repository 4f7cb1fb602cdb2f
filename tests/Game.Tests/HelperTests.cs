/*
 * Checks the shared coroutine wait, camera fade and scene-number helpers against the simulated
 * engine clock and scene loading. The two small behaviours start their coroutine from Start as
 * soon as they are added.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class HelperTests : SceneTest
    {
        class Waiter : MonoBehaviour
        {
            public bool done;
            IEnumerator Start()
            {
                yield return CoroutineCommon.Wait(1f);
                done = true;
            }
        }

        [Fact]
        public void WaitResumesTheCoroutineAfterOneSecondOfFrames()
        {
            var waiter = new GameObject("waiter").AddComponent<Waiter>();
            // 0.9 seconds falls short of the one second wait, and 1.1 seconds in total passes it.
            Engine.Run(0.9f);
            Assert.False(waiter.done);
            Engine.Run(0.2f);
            Assert.True(waiter.done);
        }

        class Leaver : MonoBehaviour
        {
            IEnumerator Start()
            {
                CameraFade.IsFadeLock = true;
                yield return CameraFade.Trans(1f, "Stage01");
            }
        }

        [Fact]
        public void TransIsActiveWhileItFadesAndLeavesTheNextSceneActive()
        {
            SceneManager.LoadScene("Opening");
            new GameObject("opening").AddComponent<Leaver>();
            // Midway into the 1 second fade the old scene is still active. By 1.5 seconds Stage01
            // is loaded but the fade is still running, and it ends later within RunUntil's limit.
            Engine.Run(0.5f);
            Assert.True(CameraFade.IsActive);
            Assert.Equal("Opening", SceneManager.GetActiveScene().name);
            Engine.Run(1f);
            Assert.True(CameraFade.IsActive);
            Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
            Assert.True(Engine.RunUntil(() => !CameraFade.IsActive, 120));
            Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SceneMergeReadsTheStageNumberOfTheActiveScene()
        {
            SceneManager.LoadScene("Stage05");
            // The number is parsed from Stage05, and the prefixed form pads it to two digits.
            Assert.Equal(5, SceneMerge.GetActiveSceneID());
            Assert.Equal("stage_05", SceneMerge.GetActiveSceneID("stage_"));
            Assert.Equal("Stage05", SceneMerge.GetActiveSceneName());
        }
    }
}
