/*
 * Plays the stage scripts through as a player would, with one test per stage or scene. Each test
 * loads a scene, builds a stage with FrameworkTests.Stage, wires the fields the script reads
 * through Set while the stage is still inactive, and then activates it. It then calls the stage's
 * hooks in the order a player would trigger them. Play is the shared loop: it runs engine frames,
 * appends every text-window line to the lines list and taps the line away until a condition holds.
 * Read, PlayTo, Go and Back are built on Play, and Enter answers locks. The tests then check the
 * lines read, the PlayerPrefs unlock flags and the final screen or scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using GameServerStub;
using StageExtension;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The stage scripts played as a player would: their scene hooks called in turn, the text window read and tapped
    /// away, to the clear screen (or, for stage 8, the ending scene).
    /// </summary>
    public class StageTests : SceneTest
    {
        /// <summary>Every text line shown so far, in order.</summary>
        readonly List<string> lines = new List<string>();

        /// <summary>
        /// The ending test sets the static AdInterstitial.IsExclusion through OnReview. It is
        /// cleared here before the base teardown so that no later test starts with it set.
        /// </summary>
        public override void Dispose()
        {
            AdInterstitial.IsExclusion = false;
            base.Dispose();
        }

        /// <summary>
        /// A stage scene under its scene name, with the audio, the fade and the server every scene reaches; the item
        /// sprites go into the slots' atlas.
        /// </summary>
        static T Scene<T>(string scene, string[] bgs, string[] bgups, string[] itemups, params string[] sprites) where T : BaseGameManager
        {
            // The server is started before the scene loads, so it is already up when the stage's
            // start-up reaches for it.
            GameServer.Start();
            Load(scene);
            var stage = FrameworkTests.Stage<T>(bgs, bgups, itemups, sprites);
            // The text window's body starts inactive, so the window is closed until the stage's
            // first line opens it.
            Get<GameObject>(stage.GetTextWindow, "body").SetActive(false);
            // The clear screen's panel, fade and object start inactive, so IsClearScreen can only
            // become true through the stage's own clear sequence.
            foreach (var hidden in new[] { "panel", "clearfade", "clearobj" }) Get<GameObject>(Clear(stage), hidden).SetActive(false);
            return stage;
        }

        /// <summary>A scene by its name, with the audio and the fade every scene reaches.</summary>
        internal static AudioController Load(string scene)
        {
            // The CameraFade object is created after LoadScene, so it belongs to the newly loaded
            // scene.
            SceneManager.LoadScene(scene);
            new GameObject("CameraFade").AddComponent<CameraFade>();
            return Audio();
        }

        /// <summary>The tool bar of a scene outside the stages (the opening, the ending), which only sets its bars' heights.</summary>
        internal static UIToolBar Bars()
        {
            // The bars are set before the tool bar is activated, so its start-up code finds both
            // of them.
            var toolbar = Make<UIToolBar>();
            Set(toolbar, "topbar", new GameObject("top").AddComponent<UITopbar>());
            Set(toolbar, "bottombar", new GameObject("bottom").AddComponent<UIBottombar>());
            toolbar.gameObject.SetActive(true);
            return toolbar;
        }

        /// <summary>A tappable object with a sprite, placed on a background or close-up.</summary>
        static BgObjEvent Obj(BaseGameManager stage, string bgtag, string name)
        {
            // The object is created under the background or close-up root whose name is bgtag, so
            // the stage shows and hides it with that view.
            var obj = Child<BgObjEvent>(stage.GetBgObj.transform.Find(bgtag), name);
            // A sprite renderer is added because the stage scripts show and hide these objects
            // through one; the Stage02 test reads it back with GetComponent.
            obj.gameObject.AddComponent<SpriteRenderer>();
            return obj;
        }

        /// <summary>Inside the item close-up of the tag (or, with no such close-up, the background).</summary>
        static Transform Place(BaseGameManager stage, string tag)
        {
            // Transform.Find returns null when no child has the tag, so the null-coalescing falls
            // back to the background root. For example, the tag "洞窟" in the Stage02 test has no
            // close-up and resolves to the background.
            return stage.GetUpScreen.transform.Find(tag) ?? stage.GetBgObj.transform.Find(tag);
        }

        /// <summary>An inactive component placed inside an item close-up (or, with no such close-up, on a background).</summary>
        static T In<T>(BaseGameManager stage, string tag) where T : Component
        {
            // The component is created inactive and named after the tag, so callers can set its
            // fields before it starts.
            return Make<T>(tag, Place(stage, tag));
        }

        /// <summary>
        /// Builds a disabled alpha tween under the stage, with an empty OnFinish event. Tests add
        /// the stage's finish hooks to that event, so the hooks run when the stage plays the tween
        /// to its end.
        /// </summary>
        static SpriteGroupTweenAlpha Fade(BaseGameManager stage, string name)
        {
            var fade = Make<SpriteGroupTweenAlpha>(name, stage.transform);
            // The tween starts disabled so that nothing plays until the stage enables it.
            fade.enabled = false;
            // OnFinish is created here because callers add listeners to it straight away.
            fade.OnFinish = new UnityEvent();
            fade.gameObject.SetActive(true);
            return fade;
        }

        /// <summary>Runs frames until done, reading and tapping away each line the text window shows.</summary>
        void Play(UITextWindow window, Func<bool> done, int frames = 60 * 120)
        {
            var label = Get<UILabel>(window, "textlabel");
            Assert.True(Engine.RunUntil(() =>
            {
                // The window is read before the condition is checked. A line that opens on the
                // frame where done turns true is therefore still recorded and tapped.
                if (window.IsActive)
                {
                    lines.Add(label.text);
                    window.OnTap();
                }
                // RunUntil returns false when done never becomes true within the frame limit, and
                // the assertion then fails the test.
                return done();
            }, frames));
            // Any error logged while the frames ran fails the test, even when done was reached.
            Assert.Empty(Engine.Errors);
        }

        void Play(BaseGameManager stage, Func<bool> done)
        {
            Play(stage.GetTextWindow, done);
        }

        /// <summary>Reads and taps away the line shown now, if any.</summary>
        void Read(BaseGameManager stage)
        {
            // The run ends on the first frame where the window is closed. When no line is showing,
            // Read returns almost at once.
            Play(stage, () => !stage.GetTextWindow.IsActive);
        }

        /// <summary>Plays until the stage takes taps again after the line given.</summary>
        void PlayTo(BaseGameManager stage, string line)
        {
            // Seeing the line alone is not enough. The background collider lock (IsColl) must also
            // be released and the window closed, so that the next hook call hits a stage that is
            // taking taps again.
            Play(stage, () => lines.Contains(line) && !stage.GetBgObj.IsColl && !stage.GetTextWindow.IsActive);
        }

        /// <summary>
        /// Taps a lock's buttons as the player would: a sequence lock's buttons in the order given, a cycling lock's
        /// button i keys[i] times; then its OK button.
        /// </summary>
        static void Enter(Component lk, params int[] keys)
        {
            // The meaning of keys depends on the lock kind. For a SpriteLock, Enter(lock, 1, 2, 0)
            // taps button 0 once, button 1 twice and button 2 not at all, then presses OK. For a
            // CountLock, 3, 1, 4 are button indices tapped in that order, then OK. A ShelfLock has
            // no OK, so only its taps are sent.
            if (lk is SpriteLock cycle)
            {
                for (int i = 0; i < keys.Length; i++)
                    for (int n = 0; n < keys[i]; n++) cycle.OnButtonKey(i);
                cycle.OnOK();
            }
            else if (lk is CountLock count)
            {
                foreach (var key in keys) count.OnButtonTap(key);
                count.OnOK();
            }
            else
            {
                // Any lock that is neither a SpriteLock nor a CountLock is cast to ShelfLock, so
                // passing another kind throws an InvalidCastException.
                foreach (var key in keys) ((ShelfLock)lk).OnButtonTap(key);
            }
        }

        /// <summary>A lock's buttons under it, each with a sprite and a collider.</summary>
        static List<T> Buttons<T>(Component lk, int count) where T : Component
        {
            var buttons = new List<T>();
            // The buttons are named button0, button1 and so on, under the lock's own transform.
            for (int i = 0; i < count; i++) buttons.Add(LockTests.Button<T>("button" + i, lk.transform));
            return buttons;
        }

        /// <summary>A count lock of five buttons (and an OK button) in a close-up.</summary>
        static CountLock Count(BaseGameManager stage, string tag, bool isok)
        {
            // The lock is created inactive, and its button lists and OK button are set before the
            // SetActive call below, so its start-up code sees them all.
            var lk = In<CountLock>(stage, tag);
            var buttons = new Collider2DList();
            buttons.AddRange(Buttons<Collider2D>(lk, 5));
            Set(lk, "buttons", buttons);
            Set(lk, "normals", new SpriteRenderList());
            Set(lk, "okbutton", LockTests.Button<Collider2D>("ok", lk.transform));
            // With InputType OK the entry is checked when OK is pressed.
            if (isok) SetEnum(lk, "inputtype", "OK");
            lk.gameObject.SetActive(true);
            return lk;
        }

        /// <summary>
        /// Returns the item box at the index in the item bar's itemboxes list. An index past the
        /// end throws.
        /// </summary>
        static ItemBox Slot(BaseGameManager stage, int index)
        {
            return Get<List<ItemBox>>(stage.GetItem, "itemboxes")[index];
        }

        static UIStageClear Clear(BaseGameManager stage)
        {
            return Get<UIStageClear>(stage, "stageclear");
        }

        /// <summary>
        /// Builds Stage01 with its items, its diary lock and its black fade, activates it, and
        /// plays until the opening line is done. Both Stage01 tests start from a stage that is
        /// taking taps.
        /// </summary>
        Stage01 Stage01Scene()
        {
            var stage = Scene<Stage01>("Stage01", new[] { "壊れた船", "洞窟" }, new[] { "洞窟の二胡" },
                new[] { "折れた木の棒", "弦", "木の棒", "海賊旗(閉)", "海賊旗(開)", "日記", "日記ロック", "日記開く" },
                "st1_item_br_eda", "st1_item_ito", "st1_item_re_eda", "st1_item_flag1", "st1_item_diary");
            Set(stage, "item", new Stage01.Item
            {
                breakrod = Obj(stage, "壊れた船", "rod"), flag = Obj(stage, "壊れた船", "flag"),
                diary = Obj(stage, "洞窟", "diary"), erhustring = Obj(stage, "洞窟の二胡", "string"),
            });
            Set(stage, "diarylock", Count(stage, "日記ロック", false));
            // The answer 3, 1, 4 is the sequence the clear test passes to Enter. The wrong-entry
            // test enters 3, 1 and then 5.
            Set(stage, "diarylock_answer", new List<int> { 3, 1, 4 });
            Set(stage, "diarylocks", new SpriteRenderList { new GameObject("shut").AddComponent<SpriteRenderer>(), new GameObject("open").AddComponent<SpriteRenderer>() });
            Set(stage, "blackfade", Fade(stage, "blackfade"));
            stage.gameObject.SetActive(true);
            // The run waits past the opening line, so that line is always the first entry of
            // lines.
            PlayTo(stage, "開始イベント1");
            return stage;
        }

        /// <summary>
        /// Places the cover from CoverTests inside the close-up of the tag, or on the background
        /// when there is no such close-up.
        /// </summary>
        static T Cover<T>(BaseGameManager stage, string tag) where T : MonoBehaviour
        {
            return CoverTests.Cover<T>(tag, Place(stage, tag));
        }

        /// <summary>A lock of three buttons that each cycle through four sprites.</summary>
        static SpriteLock Cycle(BaseGameManager stage, string tag, bool isok)
        {
            // The lock gets four sprites, so each button cycles through four faces. The tests tap
            // a button at most twice.
            var lk = In<SpriteLock>(stage, tag);
            lk.sprites = new SpriteList { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            var buttons = new ButtonSpriteList();
            buttons.AddRange(Buttons<ButtonSprite>(lk, 3));
            Set(lk, "buttons", buttons);
            if (isok) SetEnum(lk, "inputtype", "OK");
            lk.gameObject.SetActive(true);
            return lk;
        }

        /// <summary>A lock of five buttons each greyed once tapped.</summary>
        static ShelfLock Sequence(BaseGameManager stage, string tag)
        {
            // The ShelfLock gets five buttons and no OK button, which is why Enter only sends it
            // taps.
            var lk = In<ShelfLock>(stage, tag);
            var buttons = new Collider2DList();
            buttons.AddRange(Buttons<Collider2D>(lk, 5));
            Set(lk, "buttons", buttons);
            lk.gameObject.SetActive(true);
            return lk;
        }

        /// <summary>The background and close-up cameras, and the UI camera the item slots are seen through.</summary>
        internal static void Cameras(BaseGameManager stage)
        {
            // Builds the camera rig the stage reads through cameracontroller. The background
            // camera is the stage camera and the close-up camera is the sub camera.
            var cameras = Child<GameExtention.CameraController>(stage, "cameras");
            var bgcam = Child<BgCamera>(cameras, "bgcamera");
            // The background camera object gets both camera components before it is set as the
            // stage camera.
            bgcam.gameObject.AddComponent<Camera>();
            bgcam.gameObject.AddComponent<tk2dCamera>();
            Set(cameras, "stage_cam", bgcam);
            Set(cameras, "sub_cam", Child<UpCamera>(cameras, "upcamera"));
            Set(stage, "cameracontroller", cameras);
            // The UI camera is placed under the UI manager and then set on it.
            var uicam = Child<UICamera>(stage.GetUIManager, "uicamera");
            uicam.gameObject.AddComponent<Camera>();
            Set(stage.GetUIManager, "uicamera", uicam);
        }

        /// <summary>
        /// The Animator lets the stage play states on the object, and the tests read its played
        /// list to wait for them.
        /// </summary>
        static BgObjEvent Animated(BaseGameManager stage, string bgtag, string name)
        {
            var obj = Obj(stage, bgtag, name);
            obj.gameObject.AddComponent<Animator>();
            return obj;
        }

        /// <summary>Moves by the button or hook given and plays until the move is over.</summary>
        void Go(BaseGameManager stage, string to, Action press)
        {
            // The press comes first. The run then waits until the current background is the target
            // and the collider lock is released, which means the move animation is over.
            press();
            Play(stage, () => stage.GetBgObj.GetBgTag == to && !stage.GetBgObj.IsColl);
        }

        void Back(BaseGameManager stage, string to)
        {
            // Moves back with the bottom bar's back button, as a player would.
            Go(stage, to, stage.GetUIManager.ToolBar.Bottombar.OnBack);
        }

        /// <summary>A stage that starts as every stage does: on its first background, with StageBehavior's buttons wired.</summary>
        class RigStage : BaseGameManager
        {
            protected override IEnumerator IInit()
            {
                yield return base.IInit();
                BgMove("中華風(外)", "中華風(外)");
                stagebehavior.Init(this);
            }

            /// <summary>
            /// The arrows follow StageBehavior's background map through ArrowButtonCheck.
            /// </summary>
            protected override void MoveButtonSwitch() { stagebehavior.ArrowButtonCheck(); }
        }

        [Fact]
        public void TheArrowsAndTheBackButtonMoveBetweenTheBackgroundsStageBehaviorNames()
        {
            // The scene gets five backgrounds and one close-up, "棚", which this test opens before
            // going back.
            var stage = Scene<RigStage>("Stage05", new[] { "滝", "中華風(外)", "中華風(中)", "洋風(外)", "和風(外)" }, new[] { "棚" }, new string[0]);
            stage.gameObject.SetActive(true);
            // 1.5 seconds of frames let the stage's start-up coroutine and fade finish before the
            // arrows are checked.
            Engine.Run(1.5f);
            var bar = stage.GetUIManager.ToolBar;
            var bottom = bar.Bottombar;
            // From the first background only the left arrow leads anywhere, and the back button is
            // hidden.
            Assert.True(bottom.LeftArrow.IsActive && !bottom.RightArrow.IsActive && !bottom.back.IsActive);

            Go(stage, "滝", () => bar.OnArrow(bottom.LeftArrow.CachedTransform));
            Assert.True(!bottom.LeftArrow.IsActive && bottom.RightArrow.IsActive);
            Go(stage, "中華風(外)", () => bar.OnArrow(bottom.RightArrow.CachedTransform));
            // OnBg05Move goes inside. There the back button is shown and the left arrow is hidden.
            Go(stage, "中華風(中)", stage.stagebehavior.OnBg05Move);
            Assert.True(bottom.back.IsActive && !bottom.LeftArrow.IsActive);
            Assert.Equal("アジアの建物", bar.Topbar.BgTagLabel);
            // The inside background also switches the audio to "inside".
            Assert.True(AudioController.IsPlaying("inside"));

            // A close-up open at the move is closed, and the bar comes back with the new background.
            stage.stagebehavior.OnBgUpShow("棚");
            Back(stage, "中華風(外)");
            // Going back closes the close-up opened just before, and shows the bottom bar again
            // with its left arrow.
            Assert.True(!stage.IsBgUp && bottom.IsActive && bottom.LeftArrow.IsActive);

            Go(stage, "洋風(外)", stage.stagebehavior.OnBg06Move);
            Go(stage, "和風(外)", () => bar.OnArrow(bottom.LeftArrow.CachedTransform));
            Back(stage, "洋風(外)");
            // The top bar label follows the background that is shown after going back.
            Assert.Equal("西洋", bar.Topbar.BgTagLabel);
        }

        [Fact]
        public void Stage01IsPlayedFromTheBrokenBranchToTheDiaryLockAndTheClearScreen()
        {
            var stage = Stage01Scene();
            var toolbar = stage.GetUIManager.ToolBar;

            // The hooks run in the order a player would tap them, and each line is read before the
            // next hook. Every stage line is therefore recorded once, in order.
            stage.OnGetBreakeRod();
            Read(stage);
            toolbar.OnUpClose();
            Back(stage, "洞窟");
            stage.stagebehavior.OnBgUpShow("洞窟の二胡");
            stage.OnGetErhuString();
            Read(stage);
            // The item in slot 0 is selected before OnBreakRodAndErhuString is called, and the
            // combined item's close-up is then checked.
            Slot(stage, 0).OnItem();
            stage.OnBreakRodAndErhuString();
            Read(stage);
            // The combined rod is shown in the close-up after combining.
            Assert.Equal("木の棒", stage.GetUpScreen.GetUpObjTag);

            toolbar.OnUpClose();
            stage.OnGetDiary();
            Read(stage);
            toolbar.OnUpClose();
            Back(stage, "壊れた船");
            Slot(stage, 0).OnItem();
            stage.OnGetFlag();
            Read(stage);
            // After the flag is taken, the item in slot 0 shows the closed-flag close-up.
            Assert.Equal("海賊旗(閉)", Slot(stage, 0).ItemUpobjTag);

            Slot(stage, 1).OnItem();
            Slot(stage, 1).OnItem();
            stage.OnDiary();
            // This is the answer set on diarylock_answer in Stage01Scene.
            Enter(Get<CountLock>(stage, "diarylock"), 3, 1, 4);
            // Runs until the stage's clear sequence has shown the clear screen.
            Play(stage, () => Clear(stage).IsClearScreen);

            // Clearing stage 1 writes the stage 2 unlock flag.
            Assert.Equal(1, PlayerPrefs.GetInt("stage2_release"));
            Assert.Equal("日記開く", stage.GetUpScreen.GetUpObjTag);
            // Every line from the opening to the clear, in order. A line shown twice or out of
            // order fails the test.
            Assert.Equal(new[] { "開始イベント1", "折れた木の棒ゲット", "弦ゲット", "木の棒修理", "日記ゲット", "海賊旗ゲット", "開いた", "クリア" }, lines);
        }

        [Fact]
        public void Stage02IsPlayedFromTheKnifeAndTheChestLockToTheFloodAndTheClearButton()
        {
            var stage = Scene<Stage02>("Stage02", new[] { "洞窟" }, new[] { "洞窟の宝箱", "洞窟の宝箱ロック" },
                new[] { "日記", "日記開く", "小刀", "コイン本", "翻訳本" },
                "st1_item_diary", "st2_item_knife", "st2_item_coin_zukan", "st2_item_translation_book");
            Set(stage, "item", new Stage02.Item
            {
                knifes = new BgObjEventList { Obj(stage, "洞窟", "knife"), Obj(stage, "洞窟", "knife2") },
                coinbook = Obj(stage, "洞窟の宝箱", "coinbook"), translatebook = Obj(stage, "洞窟の宝箱", "translatebook"),
            });
            // The statue on the background fades out through this tween.
            Set(stage, "bg_statue", Fade(stage, "statue"));
            // The statue's close-up tween gets a collider so the stage can switch taps on and off
            // with it.
            var statue = In<TweenExtension.TweenObject>(stage, "洞窟");
            statue.gameObject.AddComponent<BoxCollider2D>();
            Set(stage, "up_statue", statue);
            Set(stage, "rope", Obj(stage, "洞窟", "rope").GetComponent<SpriteRenderer>());
            Set(stage, "shipcover", Obj(stage, "洞窟", "shipcover"));
            var boxlock = Count(stage, "洞窟の宝箱ロック", true);
            Set(stage, "boxlock", boxlock);
            Set(stage, "boxlock_answer", new List<int> { 2, 0, 1 });
            // The chest cover's collider starts disabled. The check after OnGetKnife shows that
            // taking the knife enables it.
            var boxcover = Obj(stage, "洞窟", "boxcover").gameObject.AddComponent<BoxCollider2D>();
            boxcover.enabled = false;
            Set(stage, "boxcover", boxcover);
            var coin = Fade(stage, "coin");
            // The coin tween's collider is set on it so the tween can toggle it. CoinAlphaFinish
            // runs when the coin fades out.
            Set(coin, "coll", coin.gameObject.AddComponent<BoxCollider2D>());
            coin.OnFinish.AddListener(stage.CoinAlphaFinish);
            Set(stage, "coin", coin);
            var chest = Cover<BoxCover>(stage, "洞窟の宝箱");
            Set(stage, "boxcover_obj", chest);
            Set(stage, "camera_anima", new GameObject("camera").AddComponent<Animator>());
            var fadein = Fade(stage, "fadein");
            fadein.OnFinish.AddListener(stage.FadeInFinish);
            Set(stage, "fadein", fadein);
            Set(stage, "dust", new GameObject("dust"));
            // fadetime is set to one second.
            Set(stage, "fadetime", 1f);
            // With clearanima set, the stage goes through a clear button before the clear screen,
            // as the test's wait on coll_clearbutton below shows.
            Set(stage, "clearanima", true);
            stage.gameObject.SetActive(true);
            PlayTo(stage, "開始イベント2");

            stage.OnStatue();
            // Only the first line is awaited here. StatueMoveFinish is then called directly, in
            // place of the statue tween's end.
            Play(stage, () => lines.Contains("像移動前"));
            stage.StatueMoveFinish();
            PlayTo(stage, "像移動後");
            stage.OnGetKnife();
            Read(stage);
            Assert.True(boxcover.enabled);
            stage.GetUIManager.ToolBar.OnUpClose();
            Slot(stage, 1).OnItem();
            stage.OnRope();
            // OnRope is called twice after the knife is selected. The check below shows that the
            // knife is then no longer selected and the ship cover is gone.
            stage.OnRope();
            Read(stage);
            Assert.False(stage.GetItem.SelectedItem == "小刀" || Get<BgObjEvent>(stage, "shipcover").IsActive);

            stage.stagebehavior.OnBgUpShow("洞窟の宝箱");
            stage.OnBoxCover();
            // The chest lock uses OK input, and 2, 0, 1 matches boxlock_answer.
            Enter(boxlock, 2, 0, 1);
            PlayTo(stage, "開いた");
            Assert.True(chest.IsOpen && boxlock.IsAnswer);
            // After the chest opens, only its close-up is in bguplist. The lock close-up is not in
            // the list.
            Assert.Equal(new[] { "洞窟の宝箱" }, Get<List<string>>(stage, "bguplist"));
            stage.OnGetCoinBook();
            stage.OnCoin();
            PlayTo(stage, "コイン透過後");
            stage.OnGetTranslateBook();
            Read(stage);
            stage.GetUIManager.ToolBar.OnUpClose();

            Slot(stage, 2).OnItem();
            stage.OnWall();
            var clear = Clear(stage);
            // The run waits until the clear button's collider is enabled. The stage 3 unlock flag
            // is already written at that point, before the button is pressed.
            Play(stage, () => Get<Collider2D>(clear, "coll_clearbutton").enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("stage3_release"));
            clear.OnClearButton();
            Play(stage, () => clear.IsClearScreen);
            // Only the last four lines are compared: the decoding, the rumbling and the clear.
            Assert.Equal(new[] { "解読", "地響き前", "地響き", "クリア" }, lines.GetRange(lines.Count - 4, 4));
        }

        [Fact]
        public void Stage05IsPlayedFromTheButterflyAndTheShellsToTheShelfLockAndTheScroll()
        {
            var stage = Scene<Stage05>("Stage05", new[] { "中華風(外)", "洋風(外)", "洋風(中)" },
                new[] { "光る蝶", "洋風(中)の棚", "棚のロック", "棚のロックアップ", "巻物" }, new[] { "辞書", "へら" },
                "st5_item_dictionary", "st5_item_hera");
            Set(stage, "item", new Stage05.Item
            {
                dictionary = Obj(stage, "中華風(外)", "dictionary"), spatula = Obj(stage, "洋風(外)", "spatula"), scroll = Obj(stage, "洋風(中)の棚", "scroll"),
            });
            var butterfly = new GameObject("butterfly").AddComponent<Animator>();
            Set(stage, "bg", new Stage05.Bg { butterfly = butterfly });
            var shelf = Cover<ShelfCover>(stage, "洋風(中)の棚");
            // The shelf lock takes button-cycle input without OK, and Enter presses OK on it
            // anyway.
            var shelflock = Cycle(stage, "棚のロックアップ", false);
            Set(stage, "bgup", new Stage05.BgUpObjects
            {
                bg07_shelflock = shelflock, bg07_shelf = shelf, boxlock = Sequence(stage, "巻物"),
                shells = new BgObjEventList { Obj(stage, "棚のロック", "shell"), Obj(stage, "棚のロック", "shell2") },
            });
            Set(stage, "bg07_shelflock_answer", new List<int> { 1, 2, 0 });
            stage.gameObject.SetActive(true);
            PlayTo(stage, "開始イベント2");
            // Stage05 starts on "洋風(外)", not on the first background it was given.
            Assert.Equal("洋風(外)", stage.GetBgObj.GetBgTag);

            stage.OnGetSpatula();
            Read(stage);
            stage.GetUIManager.ToolBar.OnUpClose();
            stage.stagebehavior.OnBg07Move();
            // The run waits only until the butterfly's "st5_fly" state has been played, and
            // ButterflyEventFinish is then called directly.
            Play(stage, () => butterfly.played.Contains("st5_fly"));
            // While the butterfly event runs, the background taps are locked and no close-up is
            // open.
            Assert.True(stage.GetBgObj.IsColl && !stage.IsBgUp);
            stage.ButterflyEventFinish();
            PlayTo(stage, "光る蝶イベント終了");

            stage.stagebehavior.OnBgUpShow("洋風(中)の棚");
            stage.OnShelfCover();
            stage.OnShelfUpCover();
            Read(stage);
            // The item in slot 0 is selected before the next tap on the shelf cover, which is the
            // tap that gets the shell off.
            Slot(stage, 0).OnItem();
            stage.OnShelfUpCover();
            PlayTo(stage, "貝とる");
            stage.OnShelfUpCover();
            // The lock close-up is the third entry in bguplist.
            Assert.Equal("棚のロックアップ", Get<List<string>>(stage, "bguplist")[2]);
            // 1, 2, 0 matches bg07_shelflock_answer and means: button 0 tapped once, button 1
            // tapped twice, button 2 untouched.
            Enter(shelflock, 1, 2, 0);
            PlayTo(stage, "引き出し開ける");
            Assert.True(shelf.IsOpen);

            stage.OnGetScroll();
            Play(stage, () => Clear(stage).IsClearScreen);
            Assert.Equal(1, PlayerPrefs.GetInt("stage6_release"));
            // The first three lines are skipped; the rest are compared in order from the butterfly
            // event to the clear.
            Assert.Equal(new[] { "光る蝶イベント前", "光る蝶イベント", "光る蝶イベント終了", "貝が引っ付いてる", "貝とる", "引き出し開ける", "クリア" }, lines.GetRange(3, lines.Count - 3));
        }

        [Fact]
        public void Stage06IsPlayedFromTheSealKeyAndTheDiggingToTheWoodenBoxAndTheLetter()
        {
            var stage = Scene<Stage06>("Stage06", new[] { "洋風(中)", "洋風(外)" },
                new[] { "中華風(内)の箱", "中華風(内)の箱のロック", "洋風(中)の土", "木箱ロック" },
                new[] { "印鑑", "印鑑上", "印鑑下", "印鑑分解", "スコップ", "時計", "火かき棒", "つづら", "手紙" },
                "st6_item_inkankey", "st6_item_inkan_key", "st6_item_inkan_inkan", "st6_item_scoop", "st6_item_clock", "st6_item_hikakibou", "st6_item_box");
            Set(stage, "item", new Stage06.Item
            {
                seal = Obj(stage, "洋風(外)", "seal"), scop = Obj(stage, "中華風(内)の箱", "scop"), poker = Obj(stage, "洋風(中)の土", "poker"),
                box = Obj(stage, "洋風(中)", "box"), clocks = new BgObjEventList { Obj(stage, "中華風(内)の箱", "clock") },
            });
            var shake = new GameObject("shake").AddComponent<Animator>();
            var dust = new GameObject("dust").AddComponent<ParticleSystem>();
            var outsidesoil = Obj(stage, "洋風(中)", "soil");
            Set(stage, "bg", new Stage06.Bg { dust = dust, shake = shake, bg07_soil = outsidesoil });
            var key = In<TweenExtension.TweenObject>(stage, "中華風(内)の箱のロック");
            // The key's renderer starts disabled, so the key stays hidden until the stage shows
            // it.
            key.gameObject.AddComponent<SpriteRenderer>().enabled = false;
            key.gameObject.AddComponent<BoxCollider2D>();
            var soil = Fade(stage, "soil");
            soil.OnFinish.AddListener(stage.SoilTweenFinish);
            var dug = Fade(stage, "dug");
            Set(dug, "coll", dug.gameObject.AddComponent<BoxCollider2D>());
            dug.OnFinish.AddListener(stage.Bg07_SoliTweenFinish);
            var woodlock = Cycle(stage, "木箱ロック", true);
            var woodbox = Cover<BoxCover>(stage, "洋風(中)の土");
            var boxlock = Sequence(stage, "中華風(内)の箱のロック");
            Set(stage, "bgup", new Stage06.BgUpObjects
            {
                boxkey = key, boxlock = boxlock, box_lockcover = Obj(stage, "中華風(内)の箱のロック", "cover"),
                boxcover = Cover<BoxCover>(stage, "中華風(内)の箱"), soil = soil, bg07_soil = dug, woodboxlock = woodlock, woodbox = woodbox,
                charcoal = Obj(stage, "洋風(中)", "charcoal"),
            });
            Set(stage, "itemup", new Stage06.ItemUp { box = Cover<BoxCover>(stage, "つづら") });
            Set(stage, "boxlock_answer", new List<int> { 3, 0, 2 });
            Set(stage, "woodboxlock_answer", new List<int> { 1, 2, 0 });
            stage.gameObject.SetActive(true);
            // The opening shake runs until its "stop" state is played, and ShakeAnimaFinish is
            // then called directly.
            Play(stage, () => shake.played.Contains("stop"));
            stage.ShakeAnimaFinish();
            PlayTo(stage, "開始イベント4");
            // After the opening the stage is on "洋風(外)" and the dust object is inactive.
            Assert.True(stage.GetBgObj.GetBgTag == "洋風(外)" && !dust.gameObject.activeSelf);

            var toolbar = stage.GetUIManager.ToolBar;
            stage.OnGetSeal();
            Read(stage);
            stage.OnSeal();
            Read(stage);
            toolbar.OnUpClose();
            stage.stagebehavior.OnBgUpShow("中華風(内)の箱のロック");
            // Entering the right answer before the seal top is used neither opens the lock nor
            // shows a line.
            Enter(boxlock, 3, 0, 2);
            Assert.False(boxlock.IsAnswer || stage.GetTextWindow.IsActive);
            toolbar.OnBgUpClose();
            Slot(stage, 0).OnItem();
            stage.stagebehavior.OnBgUpShow("中華風(内)の箱のロック");
            stage.OnUseSealTop();
            // SealTopTweenFinish is called directly, in place of the seal top tween's end.
            stage.SealTopTweenFinish();
            PlayTo(stage, "箱に鍵使用");
            // The same entry opens the lock once the key has been used.
            Enter(boxlock, 3, 0, 2);
            PlayTo(stage, "開いた");

            stage.OnGetScop();
            Read(stage);
            toolbar.OnUpClose();
            Slot(stage, 0).OnItem();
            stage.OnBg07_Soil();
            PlayTo(stage, "bg7土消える");
            Slot(stage, 0).OnItem();
            stage.OnUseScop();
            PlayTo(stage, "スコップ使用後");
            // The second OnUseScop yields the clock, which takes slot 0.
            stage.OnUseScop();
            Read(stage);
            Assert.Equal("時計", Slot(stage, 0).ItemUpobjTag);

            stage.stagebehavior.OnBgUpShow("洋風(中)の土");
            stage.OnWoodBox();
            // The wooden box lock uses OK input; 1, 2, 0 matches woodboxlock_answer.
            Enter(woodlock, 1, 2, 0);
            PlayTo(stage, "木箱開ける");
            Assert.True(woodbox.IsOpen);
            stage.OnCharcoal();
            stage.OnGetPoker();
            Read(stage);
            toolbar.OnUpClose();
            Slot(stage, 2).OnItem();
            stage.OnUsePoker();
            // The poker is used from slot 2. The run ends on the clear screen, with the letter
            // shown in the close-up.
            Play(stage, () => Clear(stage).IsClearScreen);
            Assert.Equal("手紙", stage.GetUpScreen.GetUpObjTag);
            Assert.Equal(1, PlayerPrefs.GetInt("stage7_release"));
            Assert.Equal(new[] { "つづらゲット", "クリア" }, lines.GetRange(lines.Count - 2, 2));
        }

        [Fact]
        public void Stage08IsPlayedFromTheGeyserThroughThePhotosTheBagAndTheRaftPartsToTheEnding()
        {
            var stage = Scene<Stage08>("Stage08", new[] { "間欠泉", "和風(中)", "洞窟" },
                new[] { "間欠泉のバッグ", "メモと設計図", "イカダ設計図", "写真1", "写真2枚", "写真3枚", "バッグのロック", "縄梯子" }, new string[0],
                "st8_item_memo", "st8_item_photo_1", "st8_item_photo_2", "st8_item_photo_3", "st8_item_ladder");
            // Stage08 reads the camera rig, so it is built before the stage starts.
            Cameras(stage);
            // The ship icon on the tool bar is given its item box and icon objects. The first
            // check of the test expects it to be active.
            var uiship = stage.GetUIManager.ToolBar.gameObject.AddComponent<UIShip>();
            Set(uiship, "itembox", new GameObject("itembox"));
            Set(uiship, "self", new GameObject("icon"));
            var photo2 = Animated(stage, "和風(中)", "photo2");
            Set(stage, "item", new Stage08.Item
            {
                shipmemos = new BgObjEventList { Obj(stage, "間欠泉のバッグ", "memo") }, photos = new BgObjEventList { Obj(stage, "和風(中)", "photo") },
                oar = Animated(stage, "間欠泉", "oar"), photo_2 = photo2, wood = Obj(stage, "間欠泉のバッグ", "wood"), support = Obj(stage, "洞窟", "support"),
                rope = Obj(stage, "洞窟", "rope"), ropeladder = Obj(stage, "和風(中)", "ladder"), sail = Obj(stage, "洞窟", "sail"),
            });
            var geyser = Animated(stage, "間欠泉", "geyser");
            var ladder = Obj(stage, "間欠泉", "ladder");
            // The geyser's ladder starts with its renderer off.
            ladder.IsRender = false;
            var raft = Fade(stage, "raft");
            raft.gameObject.AddComponent<TweenExtension.TweenObject>();
            Set(stage, "bg", new Stage08.Bg { geyser = geyser, ropeladder = ladder, ikada = raft, geyser2 = Fade(stage, "geyser2") });
            var ship = In<Ship>(stage, "イカダ設計図");
            // Each part drawn on the ship plan starts inactive and is set on the Ship field of the
            // same name.
            foreach (var part in new[] { "oar", "woodbase", "support", "rope", "sail" })
            {
                var drawn = new GameObject(part);
                drawn.SetActive(false);
                Set(ship, part, drawn);
            }
            ship.gameObject.SetActive(true);
            var baglock = Cycle(stage, "バッグのロック", false);
            var bag = Cover<BagCover>(stage, "間欠泉のバッグ");
            var plan = new Stage08.BgUpObjects { ship = ship, baglock = baglock, bag = bag };
            // The plan's tappable parts are set by reflection on the public fields of those names.
            // A name with no such field would make GetField return null and the SetValue call
            // throw.
            foreach (var part in new[] { "oar", "support", "rope", "wood", "sail" })
            {
                var onplan = Obj(stage, "イカダ設計図", part);
                onplan.IsActive = false;
                typeof(Stage08.BgUpObjects).GetField(part).SetValue(plan, onplan);
            }
            Set(stage, "bgup", plan);
            Set(stage, "baglock_answer", new List<int> { 2, 2, 1 });
            stage.gameObject.SetActive(true);
            // The stage starts with the geyser's "firstevent" state. GeyserAnimaFinish is then
            // called directly.
            Play(stage, () => geyser.GetComponent<Animator>().played.Contains("firstevent"));
            Assert.True(uiship.IsActive && geyser.IsRender && !stage.IsBgUp);
            stage.GeyserAnimaFinish();
            PlayTo(stage, "間欠泉アニメーション後");

            stage.OnGetOar();
            PlayTo(stage, "オールゲット");
            // After the oar is taken, the plan close-up is shown and the oar on the plan is
            // inactive.
            Assert.True(FrameworkTests.Shown(stage, "イカダ設計図") && plan.oar.IsActive == false);
            // Going back starts the second photo's fall. The run waits for its "down" state, and
            // Photo2_AnimaFinish is then called directly.
            stage.GetUIManager.ToolBar.Bottombar.OnBack();
            Play(stage, () => photo2.GetComponent<Animator>().played.Contains("down"));
            Assert.Equal("和風(中)", stage.GetBgObj.GetBgTag);
            stage.Photo2_AnimaFinish();
            PlayTo(stage, "写真落ちてくる");
            stage.OnGetPhoto2();
            Read(stage);
            stage.OnGetPhoto();
            Read(stage);
            // After both photos are taken, slot 1 holds the three-photo item.
            Assert.Equal("写真3枚", Slot(stage, 1).ItemUpobjTag);

            stage.stagebehavior.OnBgUpShow("間欠泉のバッグ");
            stage.OnBagLock();
            Enter(baglock, 2, 2, 1);
            PlayTo(stage, "バッグ開ける");
            Assert.True(bag.IsOpen);
            stage.OnGetWoodBase();
            PlayTo(stage, "土台ゲット");
            stage.OnGetRopeLadder();
            Read(stage);
            Slot(stage, 2).OnItem();
            // The first OnUseRopeLadder call comes after the ladder is selected. The second is the
            // press that Go waits on to reach "洞窟".
            stage.OnUseRopeLadder();
            Go(stage, "洞窟", stage.OnUseRopeLadder);

            stage.OnGetSupport();
            PlayTo(stage, "支柱ゲット");
            stage.OnGetRope();
            PlayTo(stage, "ロープゲット");
            stage.OnGetSail();
            // The last raft part ends the stage with the ending scene, not with the clear screen.
            Play(stage, () => SceneManager.GetActiveScene().name == "ED");
            // Clearing stage 8 writes stage8_clear.
            Assert.Equal(1, PlayerPrefs.GetInt("stage8_clear"));
            Assert.Equal(new[] { "イカダ完成", "間欠泉前", "間欠泉後" }, lines.GetRange(lines.Count - 3, 3));
        }

        [Fact]
        public void TheEndingNarratesOverItsFlashesThenItsMenuReviewsAndGoesHomeOnce()
        {
            Load("ED");
            // The ending gets its own text window, and Play reads and taps that window as it does
            // for stages.
            var window = FrameworkTests.TextWindow(null);
            var ending = Make<Ending>();
            var gui = new GameObject("gui").AddComponent<Animator>();
            // The menu object starts inactive. The second run below waits until the ending
            // activates it.
            gui.gameObject.SetActive(false);
            var eye = new GameObject("eye").AddComponent<Animator>();
            var whale = new GameObject("whale").AddComponent<SpriteRenderer>();
            whale.enabled = false;
            var shake = new GameObject("shake").AddComponent<Animator>();
            shake.enabled = false;
            var effect = new GameObject("effectcamera");
            Set(ending, "toolbar", Bars());
            Set(ending, "textwindow", window);
            Set(ending, "gui", gui);
            Set(ending, "effectcamera", effect);
            Set(ending, "eye", eye);
            Set(ending, "fader", new GameObject("fader").AddComponent<SpriteRenderer>());
            Set(ending, "whale", whale);
            Set(ending, "shake", shake);
            ending.gameObject.SetActive(true);

            Play(window, () => eye.played.Contains("start"));
            // EyeAnimaFinish is called directly once the eye's "start" state has played.
            ending.EyeAnimaFinish();
            Play(window, () => gui.gameObject.activeSelf);
            // All the narration lines in order, from the opening lines to the last before the
            // menu.
            Assert.Equal(new[] { "ed1", "ed1_1", "ed2", "ed3", "ed3_1", "ed4", "ed5" }, lines);
            // By the end of the narration the whale is shown, and the effect camera and the shake
            // are off.
            Assert.True(whale.enabled && !effect.activeSelf && !shake.enabled);

            // OnReview writes the "レビュー" flag, opens a URL and sets AdInterstitial.IsExclusion,
            // which Dispose clears.
            ending.OnReview();
            Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
            Assert.Equal("https://store.example/review", Engine.OpenedURLs[Engine.OpenedURLs.Count - 1]);
            Assert.True(AdInterstitial.IsExclusion);
            ending.OnNotReview();
            ending.OnSelect();
            // After OnNotReview and OnSelect, the Home scene must load within 300 frames.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Home", 300));
            // Two more seconds must pass with Home still active. A second scene change started by
            // the ending would fail this check.
            Engine.Run(2f);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheCreditsRollOnTheirAnimationEventsThenTheMenuReviewsAndGoesToTheSelect()
        {
            Load("Result");
            var result = Make<Result>();
            var bg = new GameObject("bg").AddComponent<Animator>();
            var credit = new GameObject("credit").AddComponent<Animator>();
            var gui = new GameObject("gui").AddComponent<Animator>();
            var review = new GameObject("review");
            Set(result, "bg_anima", bg);
            Set(result, "credit", credit);
            Set(result, "gui", gui);
            Set(result, "review", review);
            // The fade lock is set before the result starts. The check below shows that the
            // result's start-up releases it.
            CameraFade.IsFadeLock = true;
            result.gameObject.SetActive(true);

            Assert.True(Engine.RunUntil(() => bg.played.Contains("move"), 300));
            Assert.False(CameraFade.IsFadeLock);
            // The background animation's events are called directly, in the order the animation
            // would fire them.
            result.BgAnimaEvent("app");
            result.BgAnimaEvent("finish");
            Engine.Run(1.6f);
            // After 1.6 seconds the credits have played two states and the menu has played one.
            Assert.Equal(new[] { "0_1_05", "1_0_1" }, credit.played);
            Assert.Equal(new[] { "0_1_05" }, gui.played);

            result.OnReview();
            Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
            Assert.Equal("https://store.example/review", Engine.OpenedURLs[Engine.OpenedURLs.Count - 1]);
            result.OnNotReview();
            // OnNotReview hides the object set as review.
            Assert.False(review.activeSelf);
            result.OnSelect();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Select", 300));
        }

        [Fact]
        public void OneTimeLinesShowOnceAndAnItemLineClosesTheOpenCloseUps()
        {
            var stage = Scene<RigStage>("Stage05", new[] { "中華風(外)" }, new[] { "棚" }, new string[0]);
            stage.gameObject.SetActive(true);
            Engine.Run(1.5f);
            var behavior = stage.stagebehavior;

            // The second call with the same key shows nothing, which is why only three lines are
            // recorded in all.
            behavior.OnOnceSerif_Stage("辞書ゲット");
            Read(stage);
            behavior.OnOnceSerif_Stage("辞書ゲット");
            behavior.OnBgUpShow("棚");
            // An item line closes the open close-up.
            behavior.GetItemSeif("棚の鍵", "");
            Read(stage);
            Assert.False(stage.IsBgUp);
            // The same item line does not show a second time. OnNoneGetItem then adds the third
            // line.
            behavior.GetItemSeif("棚の鍵", "");
            behavior.OnNoneGetItem();
            Read(stage);
            Assert.Equal(3, lines.Count);
            Assert.Equal("辞書ゲット", lines[0]);
            // Item lines and not-obtainable lines show under the stage's prefixes, so only the
            // prefixes are checked.
            Assert.StartsWith("アイテム入手時_", lines[1]);
            Assert.StartsWith("入手不可_", lines[2]);

            // SetOnData writes 1 under the key given.
            behavior.SetOnData("st5_data");
            Assert.Equal(1, PlayerPrefs.GetInt("st5_data"));
        }

        [Fact]
        public void AnItemCloseUpTurnsOnTheCloseUpCameraAndTheDarkOverlayTillItCloses()
        {
            var stage = Scene<RigStage>("Stage05", new[] { "中華風(外)" }, new string[0], new[] { "日記" });
            Cameras(stage);
            var cameras = stage.GetCameraCon;
            var overlay = new GameObject("overlay").AddComponent<SpriteRenderer>();
            // The dark overlay is set on the background camera and its effect is turned on before
            // the stage starts.
            Set(cameras.GetBgCamera, "upeffect_obj", overlay.gameObject);
            cameras.GetBgCamera.bgeffect = BgCamera.BgEffect.ON;
            stage.gameObject.SetActive(true);
            Engine.Run(1.5f);
            Assert.False(cameras.IsUpCamera || overlay.gameObject.activeSelf);
            // The overlay's alpha is 0.6 once the stage is running, compared to three decimal
            // places, while the overlay itself stays hidden.
            Assert.Equal(0.6f, overlay.color.a, 3);

            // Showing an item close-up turns on both the close-up camera and the overlay, and
            // closing it turns both off again.
            stage.GetUpScreen.Show("日記");
            Assert.True(cameras.IsUpCamera && overlay.gameObject.activeSelf);
            stage.GetUIManager.ToolBar.OnUpClose();
            Assert.False(cameras.IsUpCamera || overlay.gameObject.activeSelf);
        }

        [Fact]
        public void AWrongDiaryEntryShowsTheWrongAnswerTextAndLeavesTheLockShutTillItIsOpenedAfresh()
        {
            var stage = Stage01Scene();
            var diarylock = Get<CountLock>(stage, "diarylock");
            stage.OnGetDiary();
            stage.OnDiary();

            // Two of the three digits show no line yet, so the entry is not checked before it is
            // complete.
            Enter(diarylock, 3, 1);
            Assert.False(stage.GetTextWindow.IsActive);
            // The third digit, 5, completes a wrong entry. Its line is read, and two seconds more
            // let the error state settle.
            Enter(diarylock, 5);
            Read(stage);
            Engine.Run(2f);
            Assert.Equal("不正解", lines[lines.Count - 1]);
            Assert.True(diarylock.IsError && !diarylock.IsAnswer);
            Assert.Equal("日記ロック", stage.GetUpScreen.GetUpObjTag);
            Assert.False(Clear(stage).IsClearScreen);
            // A wrong entry leaves the lock close-up open and shows no clear screen; the stage 2
            // flag stays 0.
            Assert.Equal(0, PlayerPrefs.GetInt("stage2_release"));

            stage.GetUIManager.ToolBar.OnUpClose();
            // Closing the close-up and opening the diary again clears the lock's error state.
            stage.OnDiary();
            Assert.False(diarylock.IsError);
        }
    }
}
