/*
 * Tests the drag and swipe components by feeding pointer positions through Engine, one frame per
 * position. Each test then checks where objects ended up or which UnityEvents fired. Screen
 * positions are made from world points with the main camera. The helpers give each component a
 * BoxCollider2D as its hit area and give it counters in place of the events a scene would wire.
 * With the main cameras used here, the expected numbers work out to 96 pixels per world unit.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>The drag and swipe helpers (jobs §6), driven by the pointer through the runner and the main camera.</summary>
    public class CameraInputTests : SceneTest
    {
        static T WithBox<T>(T c, Vector2 size) where T : Component
        {
            // The box is the area the pointer has to press on to reach the component.
            c.gameObject.AddComponent<BoxCollider2D>().size = size;
            return c;
        }

        /// <summary>Holds the pointer at a screen position for one frame.</summary>
        static void Pointer(Vector3 screen, bool pressed)
        {
            // Each call is one frame, so a press, a move and a release take three calls.
            Engine.SetPointer(screen, pressed);
            Engine.Frame();
        }

        static UnityEvent Counter(int[] count, int index)
        {
            var e = new UnityEvent();
            // Each event adds one to its own slot of the shared array, so one array counts several
            // events.
            e.AddListener(() => count[index]++);
            return e;
        }

        [Fact]
        public void DragObjFollowsThePointerKeepingWhereItWasGrabbed()
        {
            var cam = MainCamera();
            var drag = WithBox(Make<DragObj>(), Vector2.one);
            drag.transform.position = new Vector3(1f, 1f, 0f);
            Set(drag, "cache", drag.transform);
            Set(drag, "viewcamera", cam);
            drag.gameObject.SetActive(true);

            // The grab point is a quarter unit right of the object's centre at (1, 1).
            var grab = cam.WorldToScreenPoint(new Vector3(1.25f, 1f, 0f));
            Pointer(grab, true);
            Pointer(grab + new Vector3(192f, -96f, 0f), true);
            // Moving 192 and -96 pixels moves the object 2 and -1 units, to (3, 0). The pointer is
            // then at (3.25, 0), so the quarter-unit grab offset is kept.
            Near(new Vector3(3f, 0f, 0f), drag.transform.position);
            Pointer(grab + new Vector3(192f, -96f, 0f), false);
            // Moving the pointer with the button up moves nothing.
            Pointer(grab, false);
            Near(new Vector3(3f, 0f, 0f), drag.transform.position);
        }

        [Fact]
        public void DragObjSeenThroughItsOwnCameraMovesAsFarAsThePointer()
        {
            var cam = MainCamera();
            var drag = WithBox(Make<DragObj>(), Vector2.one);
            drag.transform.position = new Vector3(1f, 1f, 0f);
            Set(drag, "cache", drag.transform);
            Set(drag, "viewcamera", SceneCamera("view camera", 5f));
            drag.gameObject.SetActive(true);

            var grab = cam.WorldToScreenPoint(new Vector3(1.25f, 1f, 0f));
            Pointer(grab, true);
            Pointer(grab + new Vector3(192f, -96f, 0f), true);
            // The view camera has size 5, yet the expected move is the same 2 and -1 units as
            // through the main camera.
            Near(new Vector3(3f, 0f, 0f), drag.transform.position);
        }

        /// <summary>A close-up piece (in front of its range) under a parent placed off the origin stays inside the range in world space.</summary>
        [Fact]
        public void DragMoveObjectIsClampedInsideItsRangeAndReportsTheRelease()
        {
            var cam = MainCamera(10f);
            var closeup = new GameObject("closeup");
            closeup.transform.position = new Vector3(10f, 0f, 0f);
            var range = new GameObject("range").AddComponent<BoxCollider2D>();
            range.transform.position = new Vector3(10f, 0f, 0f);
            // The range spans x 8 to 12 and y -2 to 2 around (10, 0); the piece starts at its
            // centre, at world (10, 0, -0.1).
            range.size = new Vector2(4f, 4f);
            var piece = Make<DragMoveObject>("piece", closeup.transform);
            piece.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            var coll = piece.gameObject.AddComponent<BoxCollider2D>();
            SetEnum(piece, "objecttype", "PARENT");
            Set(piece, "viewcamera", cam);
            Set(piece, "self", piece.transform);
            Set(piece, "coll", coll);
            Set(piece, "rage", range);
            piece.gameObject.SetActive(true);
            bool allow = false;
            DragMoveObject released = null;
            // OnMouseDownEvent decides whether a drag may start. While it returns false, the first
            // drag below is refused and no release is reported.
            piece.OnMouseDownEvent += () => allow;
            piece.OnMouseUpEvent += p => released = p;

            var start = cam.WorldToScreenPoint(piece.transform.position);
            Pointer(start, true);
            Pointer(start + new Vector3(480f, 0f, 0f), true);
            Pointer(start + new Vector3(480f, 0f, 0f), false);
            Near(new Vector3(10f, 0f, -0.1f), piece.Position);
            Assert.Null(released);

            allow = true;
            Pointer(start, true);
            Pointer(start + new Vector3(480f, -96f, 0f), true);
            // At 96 pixels a unit, the move alone would end at x 15. The piece instead stops at
            // 11.5, half a unit inside the range's right edge. y of -1 lies inside the range and
            // is kept, and z stays at -0.1.
            Near(new Vector3(11.5f, -1f, -0.1f), piece.Position);
            Pointer(start + new Vector3(480f, -96f, 0f), false);
            Assert.Same(piece, released);

            // PositionInit puts the piece back at its starting local position and keeps the depth.
            piece.PositionInit();
            Near(new Vector3(0f, 0f, -0.1f), piece.LocalPosition);
        }

        [Fact]
        public void SwipeFiresTheEventOfItsLongerAxisOncePerPress()
        {
            var cam = MainCamera();
            var swipe = WithBox(Make<Swipe>(), new Vector2(2f, 2f));
            // Slots 0 to 3 count up, down, left and right.
            var count = new int[4];
            Set(swipe, "swipe_up", Counter(count, 0));
            Set(swipe, "swipe_down", Counter(count, 1));
            Set(swipe, "swipe_left", Counter(count, 2));
            Set(swipe, "swipe_right", Counter(count, 3));
            Set(swipe, "camera", cam);
            swipe.gameObject.SetActive(true);
            var centre = cam.WorldToScreenPoint(Vector3.zero);

            Pointer(centre, true);
            // 60 pixels across against 20 up makes the horizontal axis the longer one, so only
            // right fires.
            Pointer(centre + new Vector3(60f, 20f, 0f), true);
            Pointer(centre + new Vector3(60f, 20f, 0f), false);
            Assert.Equal(new[] { 0, 0, 0, 1 }, count);

            // Leaving the collider ends the swipe there; the release off the object fires nothing more.
            Pointer(centre, true);
            // 200 pixels down is about 2.1 units, past the 1-unit half height of the 2 by 2 box.
            Pointer(centre + new Vector3(0f, -200f, 0f), true);
            Pointer(centre + new Vector3(-300f, -200f, 0f), false);
            Assert.Equal(new[] { 0, 1, 0, 1 }, count);

            // A drag shorter than the threshold fires nothing.
            Pointer(centre, true);
            Pointer(centre + new Vector3(5f, 0f, 0f), false);
            Assert.Equal(new[] { 0, 1, 0, 1 }, count);
        }

        [Fact]
        public void SwipeObjFinishesOnlyForADragCloseToItsDirection()
        {
            var cam = MainCamera();
            var swipe = WithBox(Make<SwipeObj>(), Vector2.one);
            var count = new int[1];
            Set(swipe, "direction", SwipeObj.DIRECTION.UP);
            Set(swipe, "min", 0.7f);
            Set(swipe, "max", 1f);
            Set(swipe, "cache", swipe.transform);
            Set(swipe, "viewcamera", cam);
            Set(swipe, "finish", Counter(count, 0));
            swipe.gameObject.SetActive(true);
            var centre = cam.WorldToScreenPoint(Vector3.zero);

            Pointer(centre, true);
            // 100 across and 50 up is about 63 degrees off straight up (cosine 0.45, below min
            // 0.7), so finish does not fire.
            Pointer(centre + new Vector3(100f, 50f, 0f), false);
            Assert.Equal(0, count[0]);
            Pointer(centre, true);
            // 30 across and 150 up is about 11 degrees off straight up (cosine 0.98, between min
            // 0.7 and max 1), so finish fires once.
            Pointer(centre + new Vector3(30f, 150f, 0f), false);
            Assert.Equal(1, count[0]);
        }

        [Fact]
        public void CameraFOVScalesTheFieldOfViewWithTheScreenHeight()
        {
            var fov = Make<CameraFOV>();
            var cam = fov.gameObject.AddComponent<Camera>();
            Engine.SetScreen(320, 480);
            fov.gameObject.SetActive(true);
            Engine.Frame();
            Assert.Equal(57.5f, cam.fieldOfView, 3);
        }
    }
}
