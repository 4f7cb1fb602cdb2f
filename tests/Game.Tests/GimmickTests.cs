/*
 * Drives the gimmick components inside the simulated scene of SceneTest. Each test builds objects
 * with Make, fills their fields by name with Set and activates them only afterwards. It then calls
 * the handlers a scene would wire and advances time with Engine.Run or Engine.Frame before
 * checking transforms, collider flags and reported values. Screw ties a screw's rotation tween
 * back to the TweenScrew that owns it. Stage starts a stage manager whose background object's
 * IsColl flag shows whether a gimmick holds the stage locked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EscapeSystem;
using GameExtention;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>The gimmick components (jobs §5): screws, clocks and slots that lock the stage, group fades.</summary>
    public class GimmickTests : SceneTest
    {
        /// <summary>
        /// Builds one screw with a collider, a fade to alpha 0 and a rotation tween to a full 360
        /// degree turn; the BgObjEvent comes back through screwobj so the test can read IsColl.
        /// Both tweens start disabled so nothing moves on activation, and the turn's finish calls
        /// owner.TweenFinish with this screw's collider.
        /// </summary>
        static TweenObj Screw(string name, TweenScrew owner, out BgObjEvent screwobj)
        {
            var screw = Make<TweenObj>(name);
            screw.gameObject.AddComponent<BoxCollider2D>();
            screwobj = screw.gameObject.AddComponent<BgObjEvent>();
            var turn = screw.gameObject.AddComponent<TweenRotation>();
            turn.to = new Vector3(0f, 0f, 360f);
            turn.enabled = false;
            var fade = screw.gameObject.AddComponent<TweenAlpha>();
            fade.to = 0f;
            fade.enabled = false;
            // The scene hooks the tween's finish to TweenFinish with the screw's collider.
            var coll = screw.GetComponent<Collider2D>();
            turn.SetOnFinished(() => owner.TweenFinish(coll));
            screw.gameObject.SetActive(true);
            return screw;
        }

        [Fact]
        public void TweenScrewUnscrewsEachTappedScrewAndFinishesAfterTheLast()
        {
            var tweenscrew = Make<TweenScrew>();
            var a = Screw("a", tweenscrew, out var aobj);
            var b = Screw("b", tweenscrew, out var bobj);
            Set(tweenscrew, "screws", new List<TweenObj> { a, b });
            Set(tweenscrew, "screwobjs", new List<BgObjEvent> { aobj, bobj });
            tweenscrew.gameObject.SetActive(true);
            bool allowed = false;
            var counts = new List<int>();
            int finished = 0;
            // OnTapEvent acts as a veto: while it returns false, OnScrew(0) leaves aobj
            // collidable. OnTapFinishEvent receives the running number of screws already out.
            tweenscrew.OnTapEvent += () => allowed;
            tweenscrew.OnTapFinishEvent += count => counts.Add(count);
            tweenscrew.OnFinish += () => finished++;
            tweenscrew.Init();

            tweenscrew.OnScrew(0);
            Assert.True(aobj.IsColl);
            allowed = true;
            tweenscrew.OnScrew(0);
            Assert.False(aobj.IsColl);
            Engine.Run(1.1f);
            Assert.Equal(0, finished);
            tweenscrew.OnScrew(1);
            Engine.Run(1.1f);

            // One entry per finished screw with the count so far, and OnFinish fires only once,
            // after the last screw; the 1.1 second runs let each turn end, and finished is still 0
            // while b is in.
            Assert.Equal(new[] { 1, 2 }, counts);
            Assert.Equal(1, finished);
            Assert.Equal(0f, Z(b.transform));
        }

        [Fact]
        public void SpriteGroupAppliesItsAnimatedAlphaToTheGroupAndTellsItsListeners()
        {
            var sprites = new List<SpriteRenderer> { new GameObject("a").AddComponent<SpriteRenderer>(), null };
            var group = Make<SpriteGroup>();
            // OnChangeAlpha is a non-public UnityEvent<float> field, so an instance of its own
            // type is made through Activator with non-public constructors allowed. It is given a
            // persistent listener and written back into the group.
            var field = typeof(SpriteGroup).GetField("OnChangeAlpha", BindingFlags.Instance | BindingFlags.NonPublic);
            var onchange = (UnityEvent<float>)Activator.CreateInstance(field.FieldType, true);
            float told = -1f;
            Engine.AddPersistentListener(onchange, a => told = a);
            field.SetValue(group, onchange);
            Set(group, "animatype", SpriteGroup.Type.Alpha);
            Set(group, "alpha", 0.25f);
            Set(group, "groups", sprites);
            group.gameObject.SetActive(true);

            Engine.Frame();
            Assert.Equal(0.25f, sprites[0].color.a);
            Assert.Equal(0.25f, told);
        }

        /// <summary>A started stage scene (FrameworkTests' rig) whose EventLock the gimmicks call.</summary>
        static BaseGameManager Stage()
        {
            // The first array holds the single stage name and the other two are empty; Begin
            // starts the manager so the gimmicks below can lock and unlock it.
            return FrameworkTests.Begin(FrameworkTests.Stage<BaseGameManager>(new[] { "部屋" }, new string[0], new string[0]));
        }


        [Fact]
        public void ClockRotationTurnsAHandOneHourWithTheStageLockedMeanwhile()
        {
            var stage = Stage();
            var handles = new StageExtension.BgObjEventList { LockTests.Button<BgObjEvent>("clock0"), LockTests.Button<BgObjEvent>("clock1") };
            var buttons = new StageExtension.BgObjEventList { LockTests.Button<BgObjEvent>("button0"), LockTests.Button<BgObjEvent>("button1") };
            var clock = Make<ClockRotation>();
            Set(clock, "handles", handles);
            Set(clock, "buttons", buttons);
            // The hours the hands start at: tapping hand 1 adds an hour, and 11 plus one wraps to
            // 0, hence the report 0, 0 after the 0.2 second turn.
            Set(clock, "values", new List<int> { 0, 11 });
            clock.gameObject.SetActive(true);
            List<int> reported = null;
            clock.OnCheck += values => reported = new List<int>(values);

            clock.OnHandlesTap(1);
            Assert.True(stage.GetBgObj.IsColl);
            Assert.False(handles[1].IsColl);
            Engine.Run(0.2f);

            Assert.Equal(new[] { 0, 0 }, reported);
            Assert.Equal(0f, Z(handles[1].transform));
            Assert.True(handles[1].IsColl);
            Assert.False(stage.GetBgObj.IsColl);
            clock.CollDisable();
            Assert.False(buttons[0].IsColl || buttons[1].IsColl);
        }

        [Fact]
        public void ObjectRangeHitDropsADraggedPieceIntoTheSlotUnderItAndResetTweensItBack()
        {
            var stage = Stage();
            var cam = SceneCamera("up camera");
            TapPoints("upcamera", cam);

            var hit = Make<ObjectRangeHit>();
            var area = new GameObject("area").AddComponent<SpriteRenderer>();
            area.bounds = new Bounds(Vector3.zero, new Vector3(6f, 4f, 0f));
            var pieces = new GameObject("pieces").transform;
            for (int i = 0; i < 2; i++)
            {
                var piece = new GameObject("piece" + i).AddComponent<UpObjEvent>();
                piece.transform.SetParent(pieces, false);
                piece.LocalPosition = new Vector3(i, -1f, 0f);
                piece.gameObject.AddComponent<TweenPosition>().enabled = false;
            }
            var slots = new GameObject("slots").transform;
            foreach (var x in new[] { -2f, 2f })
            {
                var slot = new GameObject("slot").AddComponent<PolygonCollider2D>();
                slot.transform.SetParent(slots, false);
                slot.transform.localPosition = new Vector3(x, 1f, 0f);
            }
            Set(hit, "rangesprite", area);
            Set(hit, "objpareent", pieces);
            Set(hit, "rangeparent", slots);
            hit.gameObject.SetActive(true);
            List<int> reported = null;
            hit.Init(stage, keys => reported = new List<int>(keys));
            hit.IsMove = true;
            var dragged = pieces.GetChild(0);

            hit.OnAnimalDown(0);
            // The area's bounds span x from -3 to 3, so a pointer at x 9 leaves the piece held at
            // the right edge, (3, 1), keeping the pointer's y.
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(9f, 1f, 0f)), true);
            Engine.Frame();
            hit.UpDate();
            Near(new Vector3(3f, 1f, 0f), dragged.position);
            // Released at (2.2, 1.1), the piece lies over the slot at (2, 1), which is slot 1, so
            // it is dropped in and reparented there.
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(2.2f, 1.1f, 0f)), true);
            Engine.Frame();
            hit.UpDate();
            hit.OnAnimalRelease();
            hit.OnOK();
            // One key per piece: piece 0 sits in slot 1, and piece 1, in no slot, reads -1.
            Assert.Equal(new[] { 1, -1 }, reported);
            Assert.Same(slots.GetChild(1), dragged.parent);

            // Reset locks the stage while the piece tweens home. After 0.6 seconds it is back
            // under pieces at (0, -1), the stage is unlocked, and OK reports both pieces as out of
            // any slot.
            hit.Reset();
            Assert.True(stage.GetBgObj.IsColl);
            Engine.Run(0.6f);
            Assert.Same(pieces, dragged.parent);
            Near(new Vector3(0f, -1f, 0f), dragged.localPosition);
            Assert.False(stage.GetBgObj.IsColl);
            hit.OnOK();
            Assert.Equal(new[] { -1, -1 }, reported);
        }

        [Fact]
        public void FlickTestMovesItsObjectTwoUnitsTheWayAQuickFlickWent()
        {
            // Made at scene load, before any frame has run.
            var flick = Make<FlickTest>();
            var stage = Stage();
            var cam = SceneCamera("bg camera");
            Set(stage, "inputevent", TapPoints("bgcamera", cam));
            var moved = new GameObject("moved").transform;
            Set(flick, "test", moved);
            flick.gameObject.SetActive(true);

            Engine.SetPointer(cam.WorldToScreenPoint(Vector3.zero), true);
            Engine.Frame();
            flick.OnDown();
            // No frame passes between down and release, so the flick is quick. It went 1 left and
            // 0.2 up, and the larger x part wins, so the object moves 2 units toward -x.
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(-1f, 0.2f, 0f)), false);
            flick.OnRelease();
            Engine.Run(1.2f);
            Near(new Vector3(-2f, 0f, 0f), moved.position);

            // A second flick, once the first has moved the object, moves it again.
            Engine.SetPointer(cam.WorldToScreenPoint(Vector3.zero), true);
            Engine.Frame();
            flick.OnDown();
            // This time y (1) outweighs x (0.2), so the object moves 2 units up, from (-2, 0) to
            // (-2, 2).
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(0.2f, 1f, 0f)), false);
            flick.OnRelease();
            Engine.Run(1.2f);
            Near(new Vector3(-2f, 2f, 0f), moved.position);
        }
    }
}
