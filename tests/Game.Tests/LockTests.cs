/*
 * Exercises each puzzle lock the way a scene drives it. Lock buttons come from Button<T>, and each
 * lock has its fields and enum settings set by name before it is activated. The tests call the tap
 * handlers directly, then check OnCheck's report of keys, counts or text. They also check collider
 * flags, colours, angles and the timing of error and tap intervals, advanced with Engine.Run. The
 * small static builders return configured locks, levers, target lists and content rows so each
 * test sets only what it checks.
 */
using System;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The puzzle locks (jobs §5): buttons tapped through the handlers the scenes wire, the result read.</summary>
    public class LockTests : SceneTest
    {
        /// <summary>
        /// Fixed colours for the colour locks, compared by value against the buttons.
        /// </summary>
        static readonly Color Red = new Color(1f, 0f, 0f), Green = new Color(0f, 1f, 0f), Blue = new Color(0f, 0f, 1f);

        /// <summary>An active object with a sprite, a box collider and a T, as a lock button in a scene.</summary>
        internal static T Button<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>();
            // Returns the T already on the object when it is the SpriteRenderer or BoxCollider2D
            // just added, so Button<SpriteRenderer> hands back that renderer instead of adding a
            // second; otherwise a new T is added.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static Sprite Sprite(string name)
        {
            // A named sprite with no texture, enough for Assert.Same identity checks.
            return new Sprite { name = name };
        }

        static Collider2D Coll(Component c)
        {
            return c.GetComponent<Collider2D>();
        }

        /// <summary>
        /// Builds a CountLock with its two enum settings given by name, its own OK button and the
        /// given button and normal lists, then activates it.
        /// </summary>
        static CountLock CountLock(string buttontype, string inputtype, Collider2DList buttons, SpriteRenderList normals)
        {
            var countlock = Make<CountLock>();
            SetEnum(countlock, "buttontype", buttontype);
            SetEnum(countlock, "inputtype", inputtype);
            Set(countlock, "okbutton", Button<BoxCollider2D>("ok"));
            Set(countlock, "buttons", buttons);
            Set(countlock, "normals", normals);
            countlock.gameObject.SetActive(true);
            return countlock;
        }

        [Fact]
        public void CountLockWithOkReportsTheTapSequenceOnOk()
        {
            var buttons = new Collider2DList();
            for (int i = 0; i < 4; i++) buttons.Add(Button<BoxCollider2D>("button" + i));
            var countlock = CountLock("NONE", "OK", buttons, new SpriteRenderList());
            List<int> reported = null;
            countlock.OnCheck += keys => reported = new List<int>(keys);

            // Taps in the order 2, 0, 3, 1 with a frame after each. With the OK input type nothing
            // is reported until OnOK, which then reports the taps in that order.
            foreach (var i in new[] { 2, 0, 3, 1 })
            {
                countlock.OnButtonTap(i);
                Engine.Frame();
            }
            Assert.Null(reported);
            countlock.OnOK();

            Assert.Equal(new[] { 2, 0, 3, 1 }, reported);
        }

        [Fact]
        public void ColourCountLockIgnoresTapsAfterAnErrorUntilItsIntervalHasPassed()
        {
            var buttons = new Collider2DList { Button<BoxCollider2D>("a"), Button<BoxCollider2D>("b") };
            var normals = new SpriteRenderList { Button<SpriteRenderer>("na"), Button<SpriteRenderer>("nb") };
            var countlock = CountLock("COLOR", "NONE", buttons, normals);
            List<int> reported = null;
            countlock.OnCheck += keys => reported = new List<int>(keys);

            // In COLOR mode each tap reports at once and switches its own collider off.
            countlock.OnButtonTap(0);
            Assert.Equal(new[] { 0 }, reported);
            Assert.False(buttons[0].enabled);
            // After Error a tap is ignored and the normals turn grey. Once the 1.1 second run
            // passes the interval, buttons and colours come back, and the next tap starts a new
            // sequence, so 1 is reported alone.
            countlock.Error();
            countlock.OnButtonTap(1);
            Assert.Equal(new[] { 0 }, reported);
            Assert.Equal(Color.gray, normals[1].color);

            Engine.Run(1.1f);
            Assert.True(buttons[0].enabled && buttons[1].enabled);
            Assert.Equal(Color.white, normals[1].color);
            countlock.OnButtonTap(1);
            Assert.Equal(new[] { 1 }, reported);
        }

        [Fact]
        public void PlainCountLockShowsThePressedNormalAndTakesTapsAgainAfterItsInterval()
        {
            var buttons = new Collider2DList { Button<BoxCollider2D>("a"), Button<BoxCollider2D>("b") };
            var normals = new SpriteRenderList { Button<SpriteRenderer>("na"), Button<SpriteRenderer>("nb") };
            normals[0].enabled = normals[1].enabled = false;
            var countlock = CountLock("NONE", "NONE", buttons, normals);
            List<int> reported = null;
            countlock.OnCheck += keys => reported = new List<int>(keys);

            // A plain tap switches every button off and shows the tapped button's normal. After
            // the interval they swap back and the sequence carries on, so the second tap reports
            // 0, 1.
            countlock.OnButtonTap(0);
            Assert.False(buttons[0].enabled || buttons[1].enabled);
            Assert.True(normals[0].enabled);
            Engine.Run(1.1f);
            Assert.True(buttons[0].enabled && buttons[1].enabled);
            Assert.False(normals[0].enabled);
            countlock.OnButtonTap(1);
            Assert.Equal(new[] { 0, 1 }, reported);

            // An error turns the buttons off for the same interval.
            countlock.Error();
            Engine.Run(1.1f);
            Assert.True(buttons[0].enabled && buttons[1].enabled);
        }

        [Fact]
        public void CountLockWithoutAnOkButtonFinishesWithItsButtonsOff()
        {
            var buttons = new Collider2DList { Button<BoxCollider2D>("a"), Button<BoxCollider2D>("b") };
            var countlock = CountLock("NONE", "NONE", buttons, new SpriteRenderList());
            // The OK button is removed after activation, and Finish still marks the answer and
            // switches the buttons off.
            Set(countlock, "okbutton", null);

            countlock.Finish();
            Assert.True(countlock.IsAnswer);
            Assert.False(buttons[0].enabled || buttons[1].enabled);
        }

        [Fact]
        public void ColorLockCyclesEachButtonThroughItsColours()
        {
            var buttons = new ButtonSpriteList { Button<ButtonSprite>("a"), Button<ButtonSprite>("b") };
            var colorlock = Make<ColorLock>();
            Set(colorlock, "colors", new ColorList { Red, Green, Blue });
            Set(colorlock, "buttons", buttons);
            colorlock.gameObject.SetActive(true);
            List<int> reported = null;
            colorlock.OnCheck += keys => reported = new List<int>(keys);

            // Button 1 steps through Red, Green, Blue in order: two taps give index 2 and Blue,
            // and a third wraps to 0 and Red. Button 0, never tapped, stays 0.
            colorlock.OnButtonTap(1);
            colorlock.OnButtonTap(1);
            Assert.Equal(new[] { 0, 2 }, reported);
            Assert.Equal(Blue, buttons[1].color);
            colorlock.OnButtonTap(1);
            Assert.Equal(new[] { 0, 0 }, reported);
            Assert.Equal(Red, buttons[1].color);
        }

        /// <summary>
        /// Builds an active lever at the given position with its direction, and with its cache
        /// field pointed at its own transform.
        /// </summary>
        static PointLever Lever(Vector3 position, PointLever.Direction direction)
        {
            var lever = Make<PointLever>();
            lever.transform.position = position;
            lever.direction = direction;
            Set(lever, "cache", lever.transform);
            lever.gameObject.SetActive(true);
            return lever;
        }

        /// <summary>
        /// Builds one lever's list of target transforms, placed at the given world positions.
        /// </summary>
        static PointLock.TransformChild Targets(params Vector3[] positions)
        {
            var child = new PointLock.TransformChild { t_list = new TransformList() };
            foreach (var p in positions)
            {
                var t = new GameObject("target").transform;
                t.position = p;
                child.t_list.Add(t);
            }
            return child;
        }

        [Fact]
        public void PointLockSlidesTheLeverAlongItsAxisAndReportsTheCounts()
        {
            // Lever 0 is horizontal at the origin, with three targets at x 0, 1 and 2. Lever 1 is
            // vertical at x 5, with two targets at y 0 and 1. Each lever takes only the coordinate
            // of the axis it moves on.
            var levers = new PointLock.PointLeverList { Lever(Vector3.zero, PointLever.Direction.HORIZONTAL), Lever(new Vector3(5f, 0f, 0f), PointLever.Direction.VERTICAL) };
            var pointlock = Make<PointLock>();
            Set(pointlock, "interval", 0.2f);
            Set(pointlock, "levers", levers);
            Set(pointlock, "targets", new PointLock.TransformLists
            {
                Targets(new Vector3(0f, 2f, 0f), new Vector3(1f, 2f, 0f), new Vector3(2f, 2f, 0f)),
                Targets(new Vector3(9f, 0f, 0f), new Vector3(9f, 1f, 0f)),
            });
            pointlock.gameObject.SetActive(true);
            var reported = new List<string>();
            pointlock.OnCheck += value => reported.Add(value);

            // The second tap, made at once, adds no report. The single report joins the counts 1
            // and 0 as 10, and lever 0 ends at x 1 with y kept at 0.
            pointlock.OnLever(0);
            pointlock.OnLever(0);
            Engine.Run(0.3f);
            Assert.Equal(new[] { "10" }, reported);
            Assert.Equal(new Vector3(1f, 0f, 0f), levers[0].transform.position);

            pointlock.OnLever(1);
            Engine.Run(0.3f);
            // Lever 1 has only two targets, so its count goes to 1 and then wraps to 0, reported
            // as 11 and then 10 on the tap itself. Straight after that tap the lever still sits at
            // y 1.
            pointlock.OnLever(1);
            Assert.Equal(new[] { "10", "11", "10" }, reported);
            Assert.Equal(new Vector3(5f, 1f, 0f), levers[1].transform.position);

            // A lever tapped while another still slides leaves that one on its own way.
            Engine.Run(0.3f);
            pointlock.OnLever(0);
            pointlock.OnLever(1);
            Engine.Run(0.3f);
            // Both levers slide at once: lever 0 goes on to count 2 and x 2, while lever 1, having
            // slid back to y 0, moves to y 1 again.
            Assert.Equal(new Vector3(2f, 0f, 0f), levers[0].transform.position);
            Assert.Equal(new Vector3(5f, 1f, 0f), levers[1].transform.position);
        }

        static RotationLock RotationLock(string oktype, BgObjEventList knobs)
        {
            var rotationlock = Make<RotationLock>();
            SetEnum(rotationlock, "oktype", oktype);
            Set(rotationlock, "buttons", knobs);
            rotationlock.gameObject.SetActive(true);
            return rotationlock;
        }

        [Fact]
        public void RotationLockTurnsTheKnobAQuarterAndReportsEachTap()
        {
            var audio = Audio();
            var knobs = new BgObjEventList { Button<BgObjEvent>("a"), Button<BgObjEvent>("b") };
            var rotationlock = RotationLock("NONE", knobs);
            List<int> reported = null;
            rotationlock.OnCheck += keys => reported = new List<int>(keys);

            // A tap counts the knob up by one and starts a quarter turn clockwise, so 0 degrees
            // becomes 270. The collider stays off and IsRotation true until the 0.2 second run
            // ends the turn, and lock_btn plays once.
            rotationlock.OnButtonTap(0);
            Assert.Equal(new[] { 1, 0 }, reported);
            Assert.True(rotationlock.IsRotation);
            Assert.False(Coll(knobs[0]).enabled);
            Engine.Run(0.2f);

            Assert.Equal(270f, Z(knobs[0].transform));
            Assert.False(rotationlock.IsRotation);
            Assert.True(Coll(knobs[0]).enabled);
            Assert.Equal(new[] { "lock_btn" }, audio.played);
        }

        [Fact]
        public void RotationLockInOkModeReportsOnlyOnOk()
        {
            var rotationlock = RotationLock("ON", new BgObjEventList { Button<BgObjEvent>("a"), Button<BgObjEvent>("b") });
            List<int> reported = null;
            rotationlock.OnCheck += keys => reported = new List<int>(keys);

            // In ON mode the two taps on knob 1, made with no time between, both count, but 0, 2
            // is reported only on OnOK.
            rotationlock.OnButtonTap(1);
            rotationlock.OnButtonTap(1);
            Assert.Null(reported);
            rotationlock.OnOK();
            Assert.Equal(new[] { 0, 2 }, reported);
        }

        static ShelfLock ShelfLock(Collider2DList buttons)
        {
            var shelflock = Make<ShelfLock>();
            Set(shelflock, "buttons", buttons);
            shelflock.gameObject.SetActive(true);
            return shelflock;
        }

        [Fact]
        public void ShelfLockGreysEachTappedButtonForAMomentAndReportsTheSequence()
        {
            var buttons = new Collider2DList { Button<BoxCollider2D>("a"), Button<BoxCollider2D>("b"), Button<BoxCollider2D>("c") };
            var shelflock = ShelfLock(buttons);
            List<int> reported = null;
            shelflock.OnCheck += keys => reported = new List<int>(keys);
            // The buttons come on once the level has run err_interval, as it has when the player reaches the lock.
            Engine.Run(1.1f);

            // The tapped button is off and grey for under 0.1 seconds, then white and on again.
            // The sequence runs on across the pause, giving 2, 0.
            shelflock.OnButtonTap(2);
            Assert.False(buttons[2].enabled);
            Assert.Equal(Color.gray, buttons[2].GetComponent<SpriteRenderer>().color);
            Engine.Run(0.1f);
            Assert.True(buttons[2].enabled);
            Assert.Equal(Color.white, buttons[2].GetComponent<SpriteRenderer>().color);
            shelflock.OnButtonTap(0);

            Assert.Equal(new[] { 2, 0 }, reported);
        }

        [Fact]
        public void ShelfLockErrorBlocksTapsThenStartsTheSequenceAgain()
        {
            var buttons = new Collider2DList { Button<BoxCollider2D>("a"), Button<BoxCollider2D>("b") };
            var shelflock = ShelfLock(buttons);
            List<int> reported = null;
            shelflock.OnCheck += keys => reported = new List<int>(keys);
            // The buttons come on once the level has run err_interval, as it has when the player reaches the lock.
            Engine.Run(1.1f);

            shelflock.OnButtonTap(0);
            // After Error the tap on 1 is dropped, and the buttons stay off at 0.5 seconds. By 1.1
            // seconds IsError is clear and a fresh sequence starts with 1.
            shelflock.Error();
            shelflock.OnButtonTap(1);
            Assert.Equal(new[] { 0 }, reported);
            Engine.Run(0.5f);
            Assert.False(buttons[1].enabled);

            Engine.Run(0.6f);
            Assert.False(shelflock.IsError);
            Assert.True(buttons[1].enabled);
            shelflock.OnButtonTap(1);
            Assert.Equal(new[] { 1 }, reported);
        }

        static Text3DLock Text3DLock(string inputtype, ButtonTextMeshList buttons)
        {
            var textlock = Make<Text3DLock>();
            SetEnum(textlock, "inputtype", inputtype);
            // Labels cycle A, B, C, and every button starts on the first one.
            Set(textlock, "labels", new StringList { "A", "B", "C" });
            Set(textlock, "buttons", buttons);
            textlock.gameObject.SetActive(true);
            return textlock;
        }

        static ButtonTextMesh TextButton(string name)
        {
            var button = Button<ButtonTextMesh>(name);
            // The TextMesh is added after Button<T> so the button object carries the text the lock
            // writes.
            button.gameObject.AddComponent<TextMesh>();
            return button;
        }

        [Fact]
        public void Text3DLockCyclesTheLabelsAndReportsTheJoinedText()
        {
            var buttons = new ButtonTextMeshList { TextButton("a"), TextButton("b") };
            var textlock = Text3DLock("STRING", buttons);
            string reported = null;
            ButtonTextMesh changed = null;
            textlock.OnCheck += value => reported = value;
            textlock.OnStringChange += button => changed = button;
            Assert.Equal("A", buttons[0].GetComponent<TextMesh>().text);

            // STRING mode reports the buttons' labels joined. Tapping button 1 once gives AB and
            // names that button through OnStringChange; two more taps go to C and then back to A,
            // giving AA.
            textlock.OnTextMesh(1);
            Assert.Equal("AB", reported);
            Assert.Same(buttons[1], changed);
            textlock.OnTextMesh(1);
            textlock.OnTextMesh(1);
            Assert.Equal("AA", reported);
            Assert.Equal("A", buttons[1].GetComponent<TextMesh>().text);
        }

        [Fact]
        public void Text3DLockNumbersRunFromZeroToNineAndWrap()
        {
            var textlock = Text3DLock("NUMBER", new ButtonTextMeshList { TextButton("a") });
            string reported = null;
            textlock.OnCheck += value => reported = value;

            // NUMBER mode counts 0 to 9 on a button: one tap shows 1, and nine more make ten,
            // which wraps to 0.
            textlock.OnTextMesh(0);
            Assert.Equal("1", reported);
            for (int i = 0; i < 9; i++) textlock.OnTextMesh(0);
            Assert.Equal("0", reported);
        }

        static SpriteLock SpriteLock(string inputtype, ButtonSpriteList buttons, SpriteList sprites)
        {
            var spritelock = Make<SpriteLock>();
            SetEnum(spritelock, "inputtype", inputtype);
            spritelock.sprites = sprites;
            Set(spritelock, "buttons", buttons);
            spritelock.gameObject.SetActive(true);
            return spritelock;
        }

        [Fact]
        public void SpriteLockButtonTappedOverAllItsSpritesWrapsToTheFirst()
        {
            var sprites = new SpriteList { Sprite("moon"), Sprite("star"), Sprite("sun") };
            var buttons = new ButtonSpriteList { Button<ButtonSprite>("a"), Button<ButtonSprite>("b") };
            var spritelock = SpriteLock("NONE", buttons, sprites);
            List<int> reported = null;
            spritelock.OnCheck += keys => reported = new List<int>(keys);

            // Each tap moves the button to the next sprite, so 0 to 1 reports 1, 0. With three
            // sprites, two more taps go to 2 and then back to 0.
            spritelock.OnButtonKey(0);
            Assert.Same(sprites[1], buttons[0].GetSprite);
            Assert.Equal(new[] { 1, 0 }, reported);
            spritelock.OnButtonKey(0);
            spritelock.OnButtonKey(0);

            Assert.Same(sprites[0], buttons[0].GetSprite);
            Assert.Equal(new[] { 0, 0 }, reported);
        }

        [Fact]
        public void SpriteLockWithOkGivesTheOkButtonNoSlotAndLetsOnPushVeto()
        {
            var sprites = new SpriteList { Sprite("moon"), Sprite("star") };
            // In OK mode the last button is the OK button and gets no key, so only two keys are
            // reported.
            var buttons = new ButtonSpriteList { Button<ButtonSprite>("a"), Button<ButtonSprite>("b"), Button<ButtonSprite>("ok") };
            var spritelock = SpriteLock("OK", buttons, sprites);
            List<int> reported = null;
            spritelock.OnCheck += keys => reported = new List<int>(keys);
            bool open = false;
            // OnPush is a veto on each tap. With open false the tap on button 0 does nothing, so
            // it stays 0, while button 1, tapped with open true, becomes 1.
            spritelock.OnPush += () => open;

            spritelock.OnButtonKey(0);
            open = true;
            spritelock.OnButtonKey(1);
            Assert.Null(reported);
            spritelock.OnOK();

            Assert.Equal(new[] { 0, 1 }, reported);
        }

        [Fact]
        public void SpriteLockErrorGreysTheButtonsUntilErrtimePasses()
        {
            var buttons = new ButtonSpriteList { Button<ButtonSprite>("a") };
            var spritelock = SpriteLock("NONE", buttons, new SpriteList { Sprite("moon") });

            // Error greys the button and switches its collider off until errtime has passed, which
            // the 1.1 second run covers.
            spritelock.Error();
            Assert.False(buttons[0].IsColl);
            Assert.Equal(Color.gray, buttons[0].color);
            Engine.Run(1.1f);

            Assert.False(spritelock.IsError);
            Assert.True(buttons[0].IsColl);
            Assert.Equal(Color.white, buttons[0].color);
        }

        [Fact]
        public void SpriteColorLockCyclesThePieceColourAndLetsOnSoundReplaceTheSound()
        {
            var audio = Audio();
            var pieces = new ButtonSpriteList { Button<ButtonSprite>("a"), Button<ButtonSprite>("b") };
            var colorlock = Make<SpriteColorLock>();
            colorlock.colors = new ColorList { Red, Blue };
            Set(colorlock, "buttons", pieces);
            colorlock.gameObject.SetActive(true);
            List<int> reported = null;
            int sounds = 0;
            colorlock.OnCheck += keys => reported = new List<int>(keys);
            colorlock.OnSound += () => sounds++;

            // With two colours, piece 1 goes to Blue and back to Red. Because OnSound has a
            // handler, it is called on each tap and the lock plays no sound of its own.
            colorlock.OnPiece(1);
            Assert.Equal(new[] { 0, 1 }, reported);
            Assert.Equal(Blue, pieces[1].color);
            colorlock.OnPiece(1);
            Assert.Equal(new[] { 0, 0 }, reported);
            Assert.Equal(Red, pieces[1].color);
            Assert.Equal(2, sounds);
            Assert.Empty(audio.played);
        }

        [Fact]
        public void UpCountLockBlinksTheTappedButtonAndRecordsTheTaps()
        {
            var buttons = new List<UpObjEvent> { Button<UpObjEvent>("a"), Button<UpObjEvent>("b") };
            var normal = new GameObject("normal a");
            var countlock = Make<UpCountLock>();
            Set(countlock, "buttons", buttons);
            // Only button a has a normal object; taps on button b still count.
            Set(countlock, "normals", new List<GameObject> { normal });
            countlock.gameObject.SetActive(true);
            List<int> reported = null;
            countlock.OnCheck += keys => reported = new List<int>(keys);

            // The tapped button's normal object is hidden and its collider off for a moment; both
            // come back after 0.15 seconds.
            countlock.OnButtonTap(0);
            Assert.False(normal.activeSelf);
            Assert.False(buttons[0].IsColl);
            Engine.Run(0.15f);
            Assert.True(normal.activeSelf);
            Assert.True(buttons[0].IsColl);

            countlock.OnButtonTap(1);
            Assert.Equal(new[] { 0, 1 }, reported);
            // Clear empties the sequence, so the next tap reports 1 alone.
            countlock.Clear();
            countlock.OnButtonTap(1);
            Assert.Equal(new[] { 1 }, reported);
        }

        [Fact]
        public void RoteLockNeedleTappedTwelveTimesIsBackAtZero()
        {
            var needle = new GameObject("needle").transform;
            var button = Button<BgObjEvent>("button");
            var rotelock = Make<RoteLock>();
            Set(rotelock, "needles", new List<Transform> { needle });
            Set(rotelock, "buttons", new List<BgObjEvent> { button });
            // With a 0.1 second interval, each 0.15 second run lets one step finish.
            Set(rotelock, "interval", 0.1f);
            Set(rotelock, "pushkeys", new List<int> { 0 });
            rotelock.gameObject.SetActive(true);
            List<int> reported = null;
            rotelock.OnCheck += keys => reported = new List<int>(keys);

            // A tap shrinks the button to 0.9 and turns the needle back 30 degrees, one twelfth of
            // a turn, to 330. The button is full size again once the step ends.
            rotelock.OnButtonTap(0);
            Assert.Equal(Vector3.one * 0.9f, button.transform.localScale);
            Engine.Run(0.15f);
            Assert.Equal(330f, Z(needle));
            Assert.Equal(Vector3.one, button.transform.localScale);
            // Eleven more taps make twelve, a full turn: the needle is back at 0 degrees and the
            // report reads 0.
            for (int i = 0; i < 11; i++)
            {
                rotelock.OnButtonTap(0);
                Engine.Run(0.15f);
            }

            Assert.Equal(new[] { 0 }, reported);
            Assert.Equal(0f, Z(needle));
        }

        [Fact]
        public void LabellockCyclesTheLabelOfTheButtonNamedByItsIndex()
        {
            var labellock = Make<Labellock>();
            var labels = new List<SpriteRenderer>();
            for (int i = 0; i < 2; i++)
            {
                // Buttons are children named by their index, and OnButtonTap reaches them by that
                // name; each label renderer is set on its ButtonLabel.
                var button = Button<ButtonLabel>(i.ToString(), labellock.transform);
                button.gameObject.AddComponent<BgObjEvent>();
                labels.Add(new GameObject("label").AddComponent<SpriteRenderer>());
                Set(button, "label", labels[i]);
            }
            var sprites = new List<Sprite> { Sprite("one"), Sprite("two") };
            Set(labellock, "labelsprites", sprites);
            labellock.gameObject.SetActive(true);
            List<int> reported = null;
            labellock.Init(keys => reported = new List<int>(keys));

            labellock.OnButtonTap("1");
            // Tapping ok reports one key per button, the index of the sprite each label shows.
            // Button 1, tapped once, shows the second sprite.
            labellock.OnButtonTap("ok");
            Assert.Equal(new[] { 0, 1 }, reported);
            Assert.Same(sprites[1], labels[1].sprite);
            labellock.CollDisable();
            Assert.False(labellock.transform.GetChild(0).GetComponent<Collider2D>().enabled);
        }

        /// <summary>
        /// Builds a row of contents at local x 0, 1, 2 and so on, each showing its own sprite, so
        /// swaps can be checked by sprite identity.
        /// </summary>
        static BgObjEventList Contents(params Sprite[] sprites)
        {
            var contents = new BgObjEventList();
            for (int i = 0; i < sprites.Length; i++)
            {
                var content = Button<BgObjEvent>("content" + i);
                content.transform.localPosition = new Vector3(i, 0f, 0f);
                content.sprite = sprites[i];
                contents.Add(content);
            }
            return contents;
        }

        [Fact]
        public void ChangeLockLiftsTheFirstTappedContentAndSwapsItWithTheSecond()
        {
            var sprites = new[] { Sprite("a"), Sprite("b"), Sprite("c") };
            var contents = Contents(sprites);
            var changelock = Make<ChangeLock>();
            Set(changelock, "contents", contents);
            changelock.gameObject.SetActive(true);
            var reported = new List<List<int>>();
            changelock.OnCheck += orders => reported.Add(new List<int>(orders));

            // The first tap lifts content 0 by 0.2. Tapping content 2 then sets content 0 down and
            // swaps the two sprites.
            changelock.OnContents(0);
            Assert.Equal(0.2f, contents[0].LocalPosition.y, 3);
            changelock.OnContents(2);
            Assert.Equal(0f, contents[0].LocalPosition.y, 3);
            Assert.Same(sprites[2], contents[0].sprite);
            Assert.Same(sprites[0], contents[2].sprite);
            // Tapping content 1 twice lifts and drops it with no swap, so only the swap was
            // reported, and the positions hold sprites 2, 1, 0.
            changelock.OnContents(1);
            changelock.OnContents(1);

            Assert.Single(reported);
            Assert.Equal(new[] { 2, 1, 0 }, reported[0]);

            // PointReset puts a lifted content back down.
            changelock.OnContents(1);
            changelock.PointReset();
            Assert.Equal(0f, contents[1].LocalPosition.y, 3);
        }

        [Fact]
        public void ObjctExchangeRaisesTheFirstTappedObjectAndSwapsItWithTheSecond()
        {
            var objs = new List<UpObjEvent>();
            var sprites = new[] { Sprite("a"), Sprite("b"), Sprite("c") };
            for (int i = 0; i < 3; i++)
            {
                objs.Add(Button<UpObjEvent>("obj" + i));
                objs[i].GetComponent<SpriteRenderer>().sprite = sprites[i];
                objs[i].LocalPosition = new Vector3(i, 0f, 0f);
            }
            var exchange = Make<ObjctExchange>();
            Set(exchange, "exchangeobjs", objs);
            exchange.gameObject.SetActive(true);
            List<int> reported = null;
            exchange.Init(keys => reported = new List<int>(keys));

            // While object 0 rises the others' colliders are off. After 0.3 seconds it is up at y
            // 0.3 and they are on again.
            exchange.OnObjTap(0);
            Assert.False(objs[1].IsColl);
            Engine.Run(0.3f);
            Assert.Equal(new Vector3(0f, 0.3f, 0f), objs[0].LocalPosition);
            Assert.True(objs[1].IsColl);
            // The second tap swaps at once, with no time run: the order reads 2, 1, 0, object 0 is
            // back at y 0, and the sprites have changed places.
            exchange.OnObjTap(2);

            Assert.Equal(new[] { 2, 1, 0 }, reported);
            Assert.Equal(Vector3.zero, objs[0].LocalPosition);
            Assert.Same(sprites[2], objs[0].GetComponent<SpriteRenderer>().sprite);
            Assert.Same(sprites[0], objs[2].GetComponent<SpriteRenderer>().sprite);
        }

        [Fact]
        public void ObjectRotationTurnsADialOneStepOnFromTheAngleItStartsAt()
        {
            var rotation = Make<ObjectRotation>();
            var dials = new[] { Button<BgObjEvent>("dial0", rotation.transform), Button<BgObjEvent>("dial1", rotation.transform) };
            // The second dial is placed two steps on: turned 90 degrees clockwise.
            dials[1].LocalRotation = Quaternion.Euler(0f, 0f, -90f);
            Set(rotation, "rotationobj", rotation.transform);
            rotation.gameObject.SetActive(true);
            List<int> reported = null;
            rotation.Init(keys => reported = new List<int>(keys));

            // A step is 45 degrees clockwise, so dial 0 goes from 0 to 315 and counts 1. Dial 1,
            // starting at -90, counts as 2, and its tap takes it to 225, count 3.
            rotation.OnObjTap(0);
            Assert.False(dials[0].IsColl);
            Engine.Run(0.2f);
            Assert.Equal(new[] { 1, 2 }, reported);
            Assert.Equal(315f, Z(dials[0].transform));
            Assert.True(dials[0].IsColl);

            rotation.OnObjTap(1);
            Engine.Run(0.2f);
            Assert.Equal(new[] { 1, 3 }, reported);
            Assert.Equal(225f, Z(dials[1].transform));
        }

        static ClockHandRotation Clock(out BgObjEventList hands)
        {
            // Hands in the order hour, minute, second, matching the order of the three counts
            // reported.
            hands = new BgObjEventList { Button<BgObjEvent>("hour"), Button<BgObjEvent>("minute"), Button<BgObjEvent>("second") };
            var clock = Make<ClockHandRotation>();
            Set(clock, "hands", hands);
            clock.gameObject.SetActive(true);
            return clock;
        }

        [Fact]
        public void ClockHandRotationTurnsTheMinuteHandAndCreepsTheHourHandCountsUpTo59AndCarriesAFullHour()
        {
            var clock = Clock(out var hands);
            List<int> reported = null;
            clock.OnCheck += counts => reported = new List<int>(counts);

            // Fifty minutes turn the minute hand 300 degrees clockwise, to 60. They also move the
            // hour hand half a degree per minute, 25 degrees, to 335.
            clock.OnMinuteTap(50);
            // A tap while a hand turns is ignored.
            clock.OnHourTap();
            Engine.Run(0.2f);
            Assert.Equal(new[] { 0, 50, 0 }, reported);
            Assert.Equal(60f, Z(hands[1].transform));
            Assert.Equal(335f, Z(hands[0].transform));
            clock.OnMinuteTap(9);
            Engine.Run(0.2f);
            Assert.Equal(new[] { 0, 59, 0 }, reported);
            // One more minute past 59 carries over: the counts become 1, 0, 0 and the hour hand
            // sits one hour on, at 330.
            clock.OnMinuteTap(1);
            Engine.Run(0.2f);
            Assert.Equal(new[] { 1, 0, 0 }, reported);
            Assert.Equal(330f, Z(hands[0].transform));

            // Thirty seconds turn the second hand 180 degrees and creep the minute hand 0.1 degree
            // per second, 3 degrees in all, to 357.
            clock.OnSecondTap(30);
            Engine.Run(0.2f);
            Assert.Equal(new[] { 1, 0, 30 }, reported);
            Assert.Equal(180f, Z(hands[2].transform));
            Assert.Equal(357f, Z(hands[1].transform));
        }

        [Fact]
        public void CylinderScrollsOneSymbolAndReportsTheCountsWhenTheScrollEndsAndWrapsAFullTurnBackToTheFirstSymbol()
        {
            Audio();
            var wheel = new GameObject("wheel").AddComponent<SpriteRenderer>();
            // A 400 wide texture holding four symbols, so one step is a quarter of it: an offset
            // of -0.25 in the RighttoLeft direction.
            wheel.material.mainTexture = new Texture { width = 400 };
            var cylinder = Make<Cylinder>();
            SetEnum(cylinder, "looptype", "RighttoLeft");
            Set(cylinder, "contents", 4);
            Set(cylinder, "interval", 0.5f);
            Set(cylinder, "renders", new List<Renderer> { wheel });
            cylinder.gameObject.SetActive(true);
            List<int> counts = null;
            cylinder.OnCheck += c => counts = new List<int>(c);

            // The second TexMove lands during the 0.5 second scroll and adds nothing. The count is
            // reported only when the scroll ends, so it is null at 0.3 seconds and 1 at 0.6.
            cylinder.TexMove(0);
            cylinder.TexMove(0);
            Engine.Run(0.3f);
            Assert.Null(counts);
            Engine.Run(0.3f);
            Assert.Equal(new List<int> { 1 }, counts);
            Assert.Equal(-0.25f, wheel.material.mainTextureOffset.x, 3);
            // Three more steps make four, a full turn, which brings the offset back to 0; a fifth
            // step starts the loop again at -0.25.
            for (int i = 0; i < 3; i++)
            {
                cylinder.TexMove(0);
                Engine.Run(0.6f);
            }
            Assert.Equal(0f, wheel.material.mainTextureOffset.x, 3);

            cylinder.TexMove(0);
            Engine.Run(0.6f);
            Assert.Equal(-0.25f, wheel.material.mainTextureOffset.x, 3);
        }
    }
}
