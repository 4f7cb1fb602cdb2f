/*
 * Checks small helper components one at a time in the simulated scene. Each test builds a
 * component with its fields set by name, activates it, and drives it through its handlers or by
 * running frames. It then asserts on object state, reported values, audio category volumes or
 * saved PlayerPrefs. The hint tests either go through the stub game server or call the parser
 * directly. Tutorial is a builder that other test classes use as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EscapeSystem;
using GameExtention;
using GameServerStub;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the files that the game's helpers bring into the build.</summary>
    public class HelperJobTests : SceneTest
    {
        [Fact]
        public void DeviceObjActiveKeepsTheObjectOnlyForAndroid()
        {
            var android = Make<DeviceObjActive>();
            // Device is a set of flags; this object survives because Android is among them, while
            // the iOS-only one below is switched off.
            Set(android, "device", DeviceObjActive.Device.Android | DeviceObjActive.Device.iOS);
            android.gameObject.SetActive(true);
            var ios = Make<DeviceObjActive>();
            Set(ios, "device", DeviceObjActive.Device.iOS);
            ios.gameObject.SetActive(true);
            Assert.True(android.gameObject.activeSelf);
            Assert.False(ios.gameObject.activeSelf);
        }

        [Fact]
        public void DragRotationCountsATurnOnceThePointerHasPassedEveryCheckpoint()
        {
            var cam = SceneCamera("up camera");
            TapPoints("upcamera", cam);

            var drag = Make<DragRotation>();
            // The checkpoint and the exit sit at the same point, (1, 0), so a single drag from (0,
            // 1) to there passes every checkpoint and reaches the exit in one step.
            var checkpoint = new GameObject("checkpoint").AddComponent<BoxCollider2D>();
            checkpoint.transform.position = new Vector3(1f, 0f, 0f);
            var exit = new GameObject("exit").AddComponent<BoxCollider2D>();
            exit.transform.position = new Vector3(1f, 0f, 0f);
            // CollObj is a non-public nested type, so both an instance and a List of it are built
            // through reflection. The list is handled as IList because its element type cannot be
            // named here.
            var collType = typeof(DragRotation).GetNestedType("CollObj", BindingFlags.NonPublic);
            var coll = Activator.CreateInstance(collType, true);
            Set(coll, "coll", checkpoint);
            var colls = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(collType));
            colls.Add(coll);
            Set(drag, "colls", colls);
            Set(drag, "exitcolls", new List<Collider2D> { exit });
            Set(drag, "dummypointer", new GameObject("pointer").transform);
            Set(drag, "disc", new GameObject("disc").transform);
            drag.gameObject.SetActive(true);
            var turns = new List<int>();
            drag.OnRotationCheck += count => turns.Add(count);

            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(0f, 1f, 0f)), true);
            Engine.Frame();
            drag.OnDown();
            Engine.SetPointer(cam.WorldToScreenPoint(new Vector3(1f, 0f, 0f)), true);
            Engine.Frame();
            drag.OnDrag();
            // One turn counted, and the checkpoint that was passed has its collider switched off.
            Assert.Equal(new List<int> { 1 }, turns);
            Assert.False(checkpoint.enabled);
        }

        [Fact]
        public void FPSCheckShowsTheFrameRateEveryHalfSecond()
        {
            var fps = Make<FPSCheck>();
            var label = new GameObject("label").AddComponent<UILabel>();
            Set(fps, "label", label);
            fps.gameObject.SetActive(true);
            // Frames of 1/30 second for 0.55 seconds: the label updates past the half second mark
            // and shows the rate with two decimals.
            Engine.Run(0.55f, 1f / 30f);
            Assert.Equal("30.00", label.text);
        }

        [Fact]
        public void HintTextDLReadsTheStagesHintsFromTheServerAndKeepsThemWhenAFileIsMissing()
        {
            GameServer.Start();
            var hints = Make<HintTextDL>();
            Set(hints, "splittags", new List<string> { "\n" });
            hints.gameObject.SetActive(true);
            var done = false;
            // Init returns a Coroutine; Load waits on it and then sets done, which RunUntil polls
            // for.
            hints.StartCoroutine(Load(hints.Init(5, "hint", "missing"), () => done = true));
            Assert.True(Engine.RunUntil(() => done));
            // Values come from the stub server's files for stage 5. A key that got no entry reads
            // as None, and the missing file logs no error.
            Assert.Equal("hint_05", hints.GetData("hint"));
            Assert.Equal("answer_05", hints.GetData("answer"));
            Assert.Equal("None", hints.GetData("hint2"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HintTextDLReadsEveryEntryPastBlankAndShortLinesAndATrailingNewline()
        {
            var hints = Make<HintTextDL>();
            Set(hints, "splittags", new List<string> { "\n" });
            hints.gameObject.SetActive(true);
            hints.Init(5);
            // The Deserialize member is read as a delegate and called on the text directly,
            // skipping the download. With Init(5), the line hint_05＝hint is what GetData("hint")
            // returns, so entries are keyed by name plus the two-digit stage, with the value after
            // the full-width sign. The leading slash line, the blank line and the trailing newline
            // are passed over.
            Get<HintTextDL.DeserializeProcess>(hints, "Deserialize")("/\nhint_05＝hint\n\nanswer_05＝answer\n");
            Assert.Equal("hint", hints.GetData("hint"));
            Assert.Equal("answer", hints.GetData("answer"));
        }

        /// <summary>
        /// Wraps a started coroutine so that done runs only after it has completed.
        /// </summary>
        static IEnumerator Load(Coroutine load, Action done)
        {
            yield return load;
            done();
        }

        [Fact]
        public void RenderersDataSetsTheAlphaOfEveryRendererBelowIt()
        {
            var data = Make<RenderersData>();
            // One renderer is made with Make under data and one is parented by hand;
            // SetMaterialAlpha reaches both.
            var a = Make<SpriteRenderer>("a", data.transform);
            var b = new GameObject("b").AddComponent<SpriteRenderer>();
            b.transform.SetParent(data.transform, false);
            data.gameObject.SetActive(true);
            data.SetMaterialAlpha(0.25f);
            Assert.Equal(0.25f, a.material.color.a);
            Assert.Equal(0.25f, b.material.color.a);
        }

        [Fact]
        public void GameObjInActiveHidesTheSpritesObject()
        {
            var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            new GameObject("hook").AddComponent<GameObjInActive>().Execute(sprite);
            Assert.False(sprite.gameObject.activeSelf);
        }

        [Fact]
        public void SceneIDtoTextChangeRelabelsTheHintButtonOnlyInStage08()
        {
            // In Stage08 the label's text is replaced and its size set to 34. The Stage07 copy
            // below keeps its original text.
            SceneManager.LoadScene("Stage08");
            var change = Make<SceneIDtoTextChange>();
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            text.text = "ヒント";
            Set(change, "text", text);
            change.gameObject.SetActive(true);
            Engine.Frame();
            Assert.Equal("ひんと", text.text);
            Assert.Equal(34f, text.fontSize);

            SceneManager.LoadScene("Stage07");
            var other = Make<SceneIDtoTextChange>();
            var text7 = new GameObject("text").AddComponent<TextMeshProUGUI>();
            text7.text = "ヒント";
            Set(other, "text", text7);
            other.gameObject.SetActive(true);
            Engine.Frame();
            Assert.Equal("ヒント", text7.text);
        }

        [Fact]
        public void SpriteCountLockReportsEveryTapInOrderUntilSolved()
        {
            Audio();
            var lockobj = new GameObject("lock").AddComponent<SpriteCountLock>();
            var reports = new List<string>();
            // Each report carries the whole sequence so far: 2, then 2,0. Clear empties it, so the
            // next tap reports 1 alone, and once IsAnswer is set the tap on 3 reports nothing.
            lockobj.OnCheck += keys => reports.Add(string.Join(",", keys));
            lockobj.OnButtonTap(2);
            lockobj.OnButtonTap(0);
            lockobj.Clear();
            lockobj.OnButtonTap(1);
            lockobj.IsAnswer = true;
            lockobj.OnButtonTap(3);
            Assert.Equal(new[] { "2", "2,0", "1" }, reports);
        }

        /// <summary>The stages' fades (the coin, the soil, the flood) take the path without a delay.</summary>
        [Fact]
        public void SpriteGroupTweenAlphaWaitsItsDelayThenFadesTheGroupAndFinishesOnceAndAgainAfterAReset()
        {
            var tween = Make<SpriteGroupTweenAlpha>();
            var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            Set(tween, "_from", 1f);
            Set(tween, "_to", 0f);
            Set(tween, "tween_groups", new List<SpriteRenderer> { sprite });
            // Fades from alpha 1 to 0 after a 0.5 second delay. At 0.4 seconds nothing has moved,
            // at 1.0 seconds the fade is about midway, and by 1.6 seconds it has ended with one
            // OnFinish.
            tween.delay = 0.5f;
            var finished = 0;
            tween.OnFinish = new UnityEvent();
            tween.OnFinish.AddListener(() => finished++);
            // Disabled before activation so the tween waits for Play.
            tween.enabled = false;
            tween.gameObject.SetActive(true);

            tween.Play();
            Engine.Run(0.4f);
            Assert.Equal(1f, sprite.color.a);
            Engine.Run(0.6f);
            Assert.InRange(sprite.color.a, 0.4f, 0.6f);
            Engine.Run(0.6f);
            Assert.Equal(0f, sprite.color.a);
            Assert.Equal(1, finished);
            Assert.False(tween.IsPlaying);
            Assert.True(tween.IsFinished);

            // ResetParam lets the same tween play again. Another 1 second, which includes the
            // delay again, brings the alpha midway, and 0.6 more seconds finish it for a second
            // OnFinish.
            tween.ResetParam();
            tween.Play();
            Engine.Run(1f);
            Assert.InRange(sprite.color.a, 0.4f, 0.6f);
            Engine.Run(0.6f);
            Assert.Equal(2, finished);
        }

        [Fact]
        public void ToggleLockReportsEachSwitchAsZeroOrOne()
        {
            Audio();
            var lockobj = Make<ToggleLock>();
            var buttons = new ToggleButton[2];
            var normals = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                buttons[i] = Make<ToggleButton>("switch" + i);
                Set(buttons[i], "normal", normals[i] = new GameObject("normal"));
                Set(buttons[i], "push", new GameObject("push"));
                buttons[i].gameObject.SetActive(true);
            }
            Fill(lockobj, "buttons", buttons);
            lockobj.gameObject.SetActive(true);
            List<int> keys = null;
            lockobj.OnCheck += k => keys = new List<int>(k);
            // Keys are one per switch, with 1 for pushed. Tapping switch 1 gives 0,1 and hides its
            // normal object; a second tap gives 0,0 and shows it again.
            lockobj.OnButtonTap(1);
            Assert.Equal(new List<int> { 0, 1 }, keys);
            Assert.False(normals[1].activeSelf);
            Assert.True(normals[0].activeSelf);
            lockobj.OnButtonTap(1);
            Assert.Equal(new List<int> { 0, 0 }, keys);
            Assert.True(normals[1].activeSelf);
        }

        [Fact]
        public void SoundVolumePanelAppliesTheSavedVolumesAndSavesThemOnHide()
        {
            Audio();
            // The saved BGM volume is applied when the panel is made, while StageSE, never saved,
            // reads 1.
            PlayerPrefs.SetFloat("bgm_volume", 0.5f);
            var volume = ScreenTests.Volume();
            Assert.Same(volume, Singleton<UGUISoundVolume>.Instance);
            Assert.Equal(0.5f, AudioController.GetCategoryVolume("BGM"));
            Assert.Equal(1f, AudioController.GetCategoryVolume("StageSE"));

            Get<Slider>(volume, "se").value = 0.25f;
            // Moving the slider applies the volume at once but saves nothing until Hide, which
            // writes se_volume and turns the panel's canvas off.
            volume.OnSEVolChanged();
            Assert.Equal(0.25f, AudioController.GetCategoryVolume("StageSE"));
            Assert.False(PlayerPrefs.HasKey("se_volume"));
            volume.Hide();
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("se_volume"));
            Assert.False(Get<Canvas>(volume, "self").enabled);

            // The panel kept from an earlier scene stays; the next scene's copy goes.
            var copy = ScreenTests.Volume();
            Engine.Frame();
            // Unity's overloaded == reports the destroyed copy as null once the frame has run.
            Assert.True(copy == null);
            Assert.Same(volume, Singleton<UGUISoundVolume>.Instance);
        }

        [Fact]
        public void VolumeContentsAppliesAndSavesItsOwnSliderAtOnce()
        {
            Audio();
            var contents = Make<UGUIVolumeContents>();
            SetEnum(contents, "soundtype", "BGM");
            Set(contents, "volume", new GameObject("slider").AddComponent<Slider>());
            contents.gameObject.SetActive(true);
            // OnChanged applies and saves the slider's volume in one step; both are compared to
            // three decimals.
            contents.Volume = 0.3f;
            contents.OnChanged();
            Assert.Equal(0.3f, AudioController.GetCategoryVolume("BGM"), 3);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("bgm_volume"), 3);
        }

        /// <summary>The tutorial panel: its canvas, scroll view and text, hidden.</summary>
        internal static UITutorial Tutorial(Transform parent = null)
        {
            // The text starts inactive and the body canvas disabled, so the panel begins hidden.
            var tutorial = Make<UITutorial>(null, parent);
            var text = new GameObject("text");
            text.SetActive(false);
            Set(tutorial, "body", tutorial.gameObject.AddComponent<Canvas>());
            Set(tutorial, "scroll", new GameObject("scroll").AddComponent<ScrollRect>());
            Set(tutorial, "text", text);
            Get<Canvas>(tutorial, "body").enabled = false;
            tutorial.gameObject.SetActive(true);
            return tutorial;
        }

        [Fact]
        public void TutorialShowsItsTextOnlyTheFirstTime()
        {
            Audio();
            var tutorial = Tutorial();
            var text = Get<GameObject>(tutorial, "text");
            var scroll = Get<ScrollRect>(tutorial, "scroll");
            var closed = 0;
            tutorial.OnCloseEvent += () => closed++;

            // The first Show shows the text, scrolls to the top (1) and saves tutorial as 1. With
            // that saved, the later Show keeps the text hidden.
            tutorial.Show();
            Assert.True(text.activeSelf);
            Assert.Equal(1f, scroll.verticalNormalizedPosition);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
            tutorial.Hide();
            Assert.False(text.activeSelf);
            Assert.Equal(1, closed);
            tutorial.Show();
            Assert.False(text.activeSelf);
        }
    }
}
