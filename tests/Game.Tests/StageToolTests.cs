/*
 * Tests that the camera-pose capture tool builds a point from a camera: given a parent and a
 * camera, it becomes the parent's next child, copies the camera's world position, local rotation
 * and field of view, and takes the next number as its name.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stage scenes' editor tool that captures camera poses.</summary>
    public class StageToolTests : SceneTest
    {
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
            // An existing child named "01" is why the captured point is expected to be named "02".
            new GameObject("01").transform.SetParent(points, false);
            var option = Make<GameExtention.CameraOption>();
            option.gameObject.SetActive(true);

            option.SetParams(points, cam);
            Assert.Same(points, option.transform.parent);
            // Positions are compared within 1e-2, so re-parenting the option may change its local
            // values while its world position matches the camera's.
            Near(cam.transform.position, option.transform.position, 1e-2f);
            Near(new Vector3(0f, 0f, 30f), option.transform.localRotation.eulerAngles, 1e-2f);
            Assert.Equal(40f, option.FOV);
            Assert.Equal("02", option.name);
        }
    }
}
