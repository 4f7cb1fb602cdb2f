using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stage scenes' test and editor tools: the flick prototype and the camera pose capture.</summary>
    public class StageToolTests : SceneTest
    {
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-2f, "expected " + expected + " but was " + actual);
        }

        /// <summary>A flick object made after a frame has run (its window is ten frames of the last frame's time).</summary>
        static FlickTest Flick(string name)
        {
            var flick = Make<FlickTest>(name);
            Set(flick, "test", new GameObject(name + "-target").transform);
            flick.gameObject.SetActive(true);
            return flick;
        }

        [Fact]
        public void AQuickFlickMovesItsObjectTwoUnitsThatWayAndASlowOneDoesNot()
        {
            CameraFade.IsFadeLock = true;
            var stage = FrameworkTests.Stage<BaseGameManager>(new[] { "洞窟" }, new string[0], new string[0]);
            var cam = Make<Camera>("bgcamera");
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.gameObject.SetActive(true);
            var input = FrameworkTests.Child<InputEventTrigger>(stage, "input");
            Set(input, "bgcamera", cam);
            Set(stage, "inputevent", input);
            stage.gameObject.SetActive(true);
            Engine.Frame();
            var quick = Flick("quick");
            var slow = Flick("slow");

            Engine.SetPointer(cam.WorldToScreenPoint(Vector3.zero), true);
            Engine.Frame();
            quick.OnDown();
            slow.OnDown();
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(1f, 0.2f, 0f)), false);
            Engine.Frame();
            quick.OnRelease();
            Engine.Run(0.5f);
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(0f, -1f, 0f)), false);
            slow.OnRelease();
            Engine.Run(1.5f);

            Near(new Vector3(2f, 0f, 0f), quick.Position);
            Near(Vector3.zero, slow.Position);
        }

        [Fact]
        public void CameraOptionCapturesTheCamerasPoseAndFovAsTheNextPointUnderItsParent()
        {
            var cam = Make<BgCamera>();
            cam.gameObject.AddComponent<Camera>();
            cam.gameObject.AddComponent<tk2dCamera>().CameraSettings.fieldOfView = 40f;
            cam.transform.position = new Vector3(1f, 2f, -10f);
            cam.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
            cam.gameObject.SetActive(true);
            var points = new GameObject("points").transform;
            new GameObject("01").transform.SetParent(points, false);
            var option = Make<GameExtention.CameraOption>();
            option.gameObject.SetActive(true);

            option.SetParams(points, cam);
            Assert.Same(points, option.transform.parent);
            Near(cam.transform.position, option.transform.position);
            Near(new Vector3(0f, 0f, 30f), option.transform.localRotation.eulerAngles);
            Assert.Equal(40f, option.FOV);
            Assert.Equal("02", option.name);
        }
    }
}
