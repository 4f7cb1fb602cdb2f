/*
 * Exercises the in-stage and stage-select screens against a test engine. Each test builds a stage
 * or a bare component, sets the fields a scene would hold, starts it, and then calls the same
 * handlers a tap, animation event or drag would. Shared helpers build the menu, the volume panel,
 * the hint-download menu and the stage-select entry, so each test only adds what it checks.
 * Progress comes from stepping frames and time on the test engine, and scene changes are found by
 * polling the active scene's name. Every test ends in Dispose, which fails it if any script logged
 * an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EscapeSystem;
using GameServerStub;
using UI;
using UI.StageSelect;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The screens: menu, clear screen, stage selects, tool bar, status bar, stage numbers, character switch, raft icon and ninja-tool drawer.</summary>
    public class ScreenTests : SceneTest
    {
        /// <summary>
        /// A shared empty array, passed where a stage is built without close-up or item lists.
        /// </summary>
        static readonly string[] none = new string[0];

        /// <summary>No script threw along the way.</summary>
        public override void Dispose()
        {
            // The errors are copied before base.Dispose runs, so the check sees what the test
            // itself logged. The assertion comes last, so teardown still happens when it fails.
            var errors = Engine.Errors.ToList();
            base.Dispose();
            Assert.Empty(errors);
        }

        /// <summary>Calls a handler the engine or NGUI would call (an animation event, a drag message).</summary>
        static void Send(object target, string method, params object[] args)
        {
            // Searches public and non-public instance methods by name, so private handlers can be
            // reached. An unknown name makes GetMethod return null and Invoke then throws; an
            // overloaded name makes GetMethod throw AmbiguousMatchException.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        static BaseGameManager Stage(string[] bgs, string[] bgups, string[] itemups)
        {
            return FrameworkTests.Stage<BaseGameManager>(bgs, bgups, itemups);
        }

        static void Begin(BaseGameManager stage) { FrameworkTests.Begin(stage); }

        /// <summary>
        /// Read fresh on each access, so polling loops see a scene change as soon as it happens.
        /// </summary>
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        static UIMenu Menu(BaseGameManager stage)
        {
            // Sets the menu fields that the stage scene would otherwise provide: the body object,
            // a 2D box collider, a centred ad point and a fresh ButtonObj for each of the five
            // buttons. Every test calls Begin on the stage after this.
            var menu = Child<UIMenu>(stage.GetUIManager, "menu");
            Set(menu, "body", Child<Transform>(menu, "body").gameObject);
            Set(menu, "coll", menu.gameObject.AddComponent<BoxCollider2D>());
            Set(menu, "adpoint", UIMenu.AdPoint.Center);
            Set(menu, "button", new UIMenu.Button { home = new ButtonObj(), stageselect = new ButtonObj(), back = new ButtonObj(), mail = new ButtonObj(), escape = new ButtonObj() });
            return menu;
        }

        /// <summary>The sound volume panel: its canvas and the three sliders.</summary>
        internal static UGUISoundVolume Volume()
        {
            var volume = Make<UGUISoundVolume>();
            Set(volume, "self", volume.gameObject.AddComponent<Canvas>());
            // Each slider gets its own GameObject, named after the field it fills.
            foreach (var slider in new[] { "global", "bgm", "se" })
                Set(volume, slider, new GameObject(slider).AddComponent<Slider>());
            // Activated only after the canvas and sliders are set, so anything the panel does on
            // enable already finds them.
            volume.gameObject.SetActive(true);
            return volume;
        }

        [Fact]
        public void TheMenuOpensOverTheStagePausingTheMusicAndTheBannerAndClosesAgain()
        {
            // The ad settings as downloaded: zucks banners, a web-view rectangle.
            GameServer.Start();
            AdTests.NoSettings();
            AdTests.Cache("zucks");
            AdTests.Cache("webview");
            Audio();
            var ad = Make<AdManager>();
            ad.gameObject.SetActive(true);
            var volume = Volume();
            var stage = Stage(new[] { "洞窟" }, none, none);
            var menu = Menu(stage);
            Begin(stage);
            AudioController.PlayMusic("stage");
            ad.BannerShow("下段バナー");
            // Find looks the banner up by child name; if BannerShow created no such child, this
            // line throws.
            var banner = ad.transform.Find("ZucksBottomBanner0").GetComponent<Zucks.ZucksAdBanner>();
            Assert.False(menu.IsActive);
            Assert.True(banner.IsShow);

            // Opening the menu must stop the stage music, hide the banner, turn on the background
            // collider and show the rectangle. The rectangle may appear later, so it is waited
            // for, with a limit of 10f, before the checks.
            menu.OnMenu();
            var rectangle = ad.GetComponentsInChildren<WebViewObject>().Single(v => v.name == "WebViewRectan1");
            Until(() => rectangle.IsVisible, 10f);
            Assert.True(menu.IsActive && stage.GetBgObj.IsColl && rectangle.IsVisible);
            Assert.False(AudioController.IsPlaying("stage") || banner.IsShow);

            // The volume panel hides the rectangle; its close, joined by the stage's start, brings it back.
            menu.OnSV();
            Assert.True(menu.IsColl);
            Assert.False(rectangle.IsVisible);
            volume.Hide();
            Assert.True(rectangle.IsVisible);
            Assert.False(menu.IsColl);

            // The back callback must run exactly once, across OnBack followed by the explicit
            // MenuClose.
            var backs = 0;
            menu.SetBackEvent(() => backs++);
            menu.OnBack();
            menu.MenuClose();
            // Closing undoes every effect of OnMenu at once: no menu, collider or rectangle, and
            // the music and banner are back.
            Assert.False(menu.IsActive || stage.GetBgObj.IsColl || rectangle.IsVisible);
            Assert.True(AudioController.IsPlaying("stage") && banner.IsShow);
            Assert.Equal(1, backs);

            // Home, wired by the UI manager, forgets the stage's session first.
            Session.SetBool("st1_event", true);
            menu.OnHome();
            Assert.False(Session.GetBool("st1_event"));
            // The scene load does not happen at once, so the name is polled with a limit of 120.
            Assert.True(Engine.RunUntil(() => Scene == "Home", 120));
        }

        [Fact]
        public void TheMenusSoundButtonOpensTheVolumePanelWhichStoresTheThreeSlidersOnClose()
        {
            Audio();
            var volume = Volume();
            // The canvas starts disabled, so its enabled state after OnSV shows that the sound
            // button turned it on.
            Get<Canvas>(volume, "self").enabled = false;
            var stage = Stage(new[] { "洞窟" }, none, none);
            var menu = Menu(stage);
            Begin(stage);

            menu.OnMenu();
            menu.OnSV();
            Assert.True(Get<Canvas>(volume, "self").enabled && menu.IsColl);
            // The change handlers are not hooked to the sliders here, so each one is called by
            // hand after its value is set.
            Get<Slider>(volume, "global").value = 0.2f;
            volume.OnGlobalVolChanged();
            Get<Slider>(volume, "bgm").value = 0.4f;
            volume.OnBGMVolChanged();
            Get<Slider>(volume, "se").value = 0.6f;
            volume.OnSEVolChanged();
            Assert.Equal(0.2f, AudioController.GetGlobalVolume());
            Assert.Equal(0.4f, AudioController.GetCategoryVolume("BGM"));

            volume.Hide();
            Assert.False(Get<Canvas>(volume, "self").enabled || menu.IsColl);
            // Hide writes all three values to PlayerPrefs; the keys are read back in order and
            // must give 0.2, 0.4 and 0.6.
            Assert.Equal(new[] { 0.2f, 0.4f, 0.6f }, new[] { "global_volume", "bgm_volume", "se_volume" }.Select(k => PlayerPrefs.GetFloat(k)));

            // The panel outlives the scene: the next stage's menu takes its close over, the first one's is let go.
            var first = Get<Collider2D>(menu, "coll");
            SceneManager.LoadScene("Stage02");
            var next = Stage(new[] { "洞窟" }, none, none);
            var nextmenu = Menu(next);
            Begin(next);
            nextmenu.OnSV();
            // The first menu's collider is re-enabled by hand. Because it stays enabled after the
            // next Hide, the old menu no longer receives the panel's close.
            first.enabled = true;
            volume.Hide();
            Assert.False(nextmenu.IsColl);
            Assert.True(first.enabled);
        }

        /// <summary>
        /// An empty coroutine for the OnShow handler, which must return an IEnumerator but has
        /// nothing to wait for.
        /// </summary>
        static IEnumerator Nothing() { yield break; }

        [Fact]
        public void ClearingStage05UnlocksStage06LogsTheClearOnceAndNextLoadsStage06()
        {
            GameServer.Start();
            SceneManager.LoadScene("Stage05");
            Audio();
            var stage = Stage(new[] { "洞窟" }, none, none);
            var clear = stage.GetComponentInChildren<UIStageClear>(true);
            // The fade object is given a UI2DSprite here, so its alpha can be read while the fade
            // runs.
            var fade = Get<GameObject>(clear, "fadesprite").AddComponent<UI2DSprite>();
            var clearbutton = Get<TweenAlpha>(clear, "clearbutton");
            Get<GameObject>(clear, "clearobj").SetActive(false);
            Begin(stage);
            var shown = 0;
            clear.OnShow += done => { shown++; return Nothing(); };
            // Counts only posts to a path ending in /log.php whose body is exactly the stage-5
            // clear entry. The count taken before clearing is kept, so earlier posts do not
            // matter.
            Func<int> logs = () => { lock (GameServer.Posted) return GameServer.Posted.Count(p => p.Path.EndsWith("/log.php") && p.Body == "type=clearstage&value=5"); };
            var before = logs();

            // The stage's IInit sets the fade up; its IClear starts it; the clear button then leads to the clear screen.
            clear.FadeInit(1f, clear.EventStart);
            clear.FadeStart();
            // With a 1f fade, 0.6 of running must leave the sprite alpha at 0.3, to three decimal
            // places, and the clear button's collider enabled.
            Engine.Run(0.6f);
            Assert.Equal(0.3f, fade.alpha, 3);
            Assert.True(clearbutton.GetComponent<Collider2D>().enabled);
            clear.OnClearButton();
            // Within 1.1 of running, the clear button must lead to the clear screen with the fade
            // screen gone and OnShow raised exactly once.
            Engine.Run(1.1f);
            Assert.True(clear.IsClearScreen);
            Assert.False(clear.IsFadeScreen);
            Assert.Equal(1, shown);
            clear.SetData();

            // SetData stores the progress as 1 under the stage 6 release key and the stage 5 clear
            // key.
            Assert.Equal(1, PlayerPrefs.GetInt("stage6_release"));
            Assert.Equal(1, PlayerPrefs.GetInt("stage5_clear"));
            // First the log post is awaited. A further 0.5 of waiting then lets a duplicate post
            // show up, and exactly one new log must have arrived.
            Until(() => logs() > before, 10f);
            Until(() => false, 0.5f);
            Assert.Equal(before + 1, logs());

            clear.OnNext();
            Assert.True(Engine.RunUntil(() => Scene == "Stage06", 300));
        }

        [Fact]
        public void TheMenusMailButtonSendsTheClearScreensBugReportKeepingTheInterstitialBack()
        {
            var stage = Stage(new[] { "洞窟" }, none, none);
            var menu = Menu(stage);
            Begin(stage);
            // IsExclusion is static, so it is reset both before and after the test to keep it from
            // leaking into other tests.
            AdInterstitial.IsExclusion = false;
            menu.OnMenu();
            menu.OnMail();
            Assert.True(AdInterstitial.IsExclusion);
            // Assert.Single fails unless exactly one URL was opened, and that URL must begin with
            // the expected mail link and subject.
            Assert.StartsWith("mailto:support@studio.example?subject=android%201.0.1", Assert.Single(Engine.OpenedURLs));
            AdInterstitial.IsExclusion = false;
        }

        [Fact]
        public void TheMenusTutorialButtonOpensTheStagesTutorial()
        {
            Audio();
            var stage = Stage(new[] { "洞窟" }, none, none);
            var menu = Menu(stage);
            // The tutorial is created under the UI manager before Begin, so the stage finds it
            // when it starts.
            var tutorial = HelperJobTests.Tutorial(stage.GetUIManager.transform);
            Begin(stage);
            menu.OnMenu();
            menu.OnTutorialButton();
            Assert.True(Get<Canvas>(tutorial, "body").enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        }

        /// <summary>A stage of the scene given whose menu holds the hint download (split on lines), started and downloaded.</summary>
        static UIMenu HintMenu(string scene)
        {
            GameServer.Start();
            SceneManager.LoadScene(scene);
            var stage = Stage(new[] { "洞窟" }, none, none);
            var menu = Menu(stage);
            var hints = Child<HintTextDL>(menu, "hints");
            // The downloaded text is split into entries on newlines.
            Set(hints, "splittags", new List<string> { "\n" });
            Set(menu, "hinttext", hints);
            Begin(stage);
            // Begin starts the download. The helper waits until at least one entry has been parsed
            // into datas and fails if none arrive.
            Assert.True(Until(() => Get<Dictionary<string, string>>(hints, "datas").Count > 0));
            // The menu is left open, so each hint test starts where a player is after tapping the
            // menu button.
            menu.OnMenu();
            return menu;
        }

        /// <summary>The line the stage's text window shows.</summary>
        static string TextLine(UIMenu menu)
        {
            // The window is reached through the stage that holds the menu. The assertion makes a
            // closed window fail here, instead of returning stale text.
            var window = menu.GetComponentInParent<BaseGameManager>().GetTextWindow;
            Assert.True(window.IsActive);
            return Get<UILabel>(window, "textlabel").text;
        }

        [Fact]
        public void TheMenusHintButtonShowsTheStagesDownloadedHintAndClosesTheMenu()
        {
            // In Stage05 the hint shows the stage-5 entry from the download. It closes the menu
            // and does not enter answer mode.
            var menu = HintMenu("Stage05");
            menu.OnHint();
            Assert.Equal("hint_05", TextLine(menu));
            Assert.False(menu.IsActive || menu.IsAnswer);
        }

        [Fact]
        public void TheMenusAnswerButtonShowsTheStagesDownloadedAnswer()
        {
            var menu = HintMenu("Stage02");
            // In Stage02 the answer shows the stage-2 entry, and the menu records that it is in
            // answer mode while closing.
            menu.OnAnswer();
            Assert.Equal("answer_02", TextLine(menu));
            Assert.True(menu.IsAnswer);
            Assert.False(menu.IsActive);
        }

        [Fact]
        public void AStageTheDownloadLacksShowsTheBundledHint()
        {
            // Temporarily rewrites the stub server's hint file so it holds only a stage-1 entry;
            // the shipped text is restored in finally, even when the test fails.
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Server", "www", "whale", "hint", "hint.txt");
            var shipped = System.IO.File.ReadAllText(file);
            System.IO.File.WriteAllText(file, "//stage 1 only\nhint_01＝hint_01");
            try
            {
                var menu = HintMenu("Stage06");
                menu.OnHint();
                // hint1_06 differs from the downloaded hint_NN form, so matching it shows the text
                // came from the stage's bundled hint and not from the download.
                Assert.Equal("hint1_06", TextLine(menu));
            }
            finally { System.IO.File.WriteAllText(file, shipped); }
        }

        static UIStageLevel Level(Transform grid)
        {
            // Builds one stage entry under the grid, with its three state sprites, number and
            // selection labels and a collider, then activates it.
            var level = Make<UIStageLevel>("level", grid);
            foreach (var sprite in new[] { "release", "disable", "clear" }) Set(level, sprite, Child<UI2DSprite>(level, sprite));
            Set(level, "number", Child<UILabel>(level, "number"));
            Set(level, "selection", Child<UILabel>(level, "selection"));
            Set(level, "coll", level.gameObject.AddComponent<BoxCollider2D>());
            level.gameObject.SetActive(true);
            return level;
        }

        [Fact]
        public void TheStageSelectListsEachStageAsStoredAndATapLoadsIt()
        {
            Audio();
            var grid = new GameObject("grid").AddComponent<UIGrid>();
            var select = Make<UIStageSelect>();
            Set(select, "baselevel", Level(grid.transform));
            Fill(select, "labels", "浜辺", "洞窟", "滝", "神殿", "虹");
            select.gameObject.SetActive(true);
            // Stage 1 comes out released without the test setting it, so the select must release
            // it by default.
            Assert.Equal(1, PlayerPrefs.GetInt("stage1_release"));
            // These are set after activation; the entries are only checked after frames have run,
            // so the stored values are what the entries must show.
            PlayerPrefs.SetInt("stage2_release", 1);
            PlayerPrefs.SetInt("stage3_release", 1);
            PlayerPrefs.SetInt("stage1_clear", 1);

            // Waits until the camera fade has ended and the grid holds one entry per label, five
            // in all.
            Assert.True(Engine.RunUntil(() => !CameraFade.IsActive && grid.transform.childCount == 5, 300));
            // The entries are sorted by Index, so child order does not affect the checks.
            var levels = grid.GetComponentsInChildren<UIStageLevel>().OrderBy(l => l.Index).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, levels.Select(l => l.Index));
            Assert.Equal(new[] { true, true, true, false, false }, levels.Select(l => l.IsRelease));
            Assert.Equal(new[] { true, false, false, false, false }, levels.Select(l => l.IsClear));
            // Locked stages show a placeholder instead of their label. The fourth entry's collider
            // must be off, so it cannot be tapped.
            Assert.Equal(new[] { "浜辺", "洞窟", "滝", "？？？？？？", "？？？？？？" }, levels.Select(l => l.Selection));
            Assert.False(levels[3].GetComponent<Collider2D>().enabled);
            Assert.True(AudioController.IsPlaying("op_end"));

            // Entry 1 is stage 2, which is released, so tapping it must load Stage02.
            levels[1].OnButtonTap();
            Assert.True(Engine.RunUntil(() => Scene == "Stage02", 300));
        }

        [Fact]
        public void TheUGUIStageSelectIgnoresALockedStageAndLoadsAReleasedOne()
        {
            // Only stage 2 is stored here; stage 1 must still come out released, and stage 3 stays
            // locked.
            PlayerPrefs.SetInt("stage2_release", 1);
            var select = Make<UIStageSelectUGUI>();
            var buttons = new List<UIStageLevelUGUI>();
            var images = new List<Image>();
            for (int i = 0; i < 3; i++)
            {
                var button = Make<UIStageLevelUGUI>("stage" + (i + 1));
                var tint = Child<uGUIChildColor>(button, "button");
                images.Add(Child<Image>(tint, "image"));
                Set(tint, "childs", new List<Image> { images[i] });
                Set(button, "button", tint);
                Set(button, "release", Child<Transform>(button, "release").gameObject);
                Set(button, "clear", new GameObject("clear"));
                // pre_color is the gray the locked third button's image keeps, while released
                // buttons turn white.
                Set(button, "pre_color", Color.gray);
                button.gameObject.SetActive(true);
                buttons.Add(button);
            }
            Fill(select, "buttons", buttons.ToArray());
            select.gameObject.SetActive(true);
            // Waits until the fade is over and more than 0.6 of game time has passed.
            Assert.True(Engine.RunUntil(() => !CameraFade.IsActive && Time.time > 0.6f, 300));
            Assert.True(buttons[0].IsRelease && buttons[1].IsRelease && !buttons[2].IsRelease);
            Assert.Equal(new[] { Color.white, Color.white, Color.gray }, images.Select(image => image.color));
            Assert.Equal(new[] { true, true, false }, buttons.Select(b => Get<GameObject>(b, "release").activeSelf));

            // IsExclusion is set first, so it can be seen that the locked button's tap leaves it
            // alone. A released button clears it and then loads its stage.
            AdInterstitial.IsExclusion = true;
            buttons[2].OnLevel();
            Assert.True(AdInterstitial.IsExclusion);
            buttons[1].OnLevel();
            Assert.False(AdInterstitial.IsExclusion);
            Assert.True(Engine.RunUntil(() => Scene == "Stage02", 300));
        }

        [Fact]
        public void LoopArrowsStepThroughTheRoomsOfALocationAndWrapAtItsEnds()
        {
            var stage = Stage(new[] { "部屋1", "部屋2", "部屋3" }, none, none);
            // Giving all three backgrounds one location makes the arrows loop through them as its
            // rooms.
            foreach (var group in stage.GetBgObj.GetComponentsInChildren<BgObjGroup>(true)) Set(group, "location", "部屋");
            Begin(stage);
            var bar = stage.GetUIManager.ToolBar;
            var left = bar.Bottombar.LeftArrow;
            var right = bar.Bottombar.RightArrow;
            Assert.True(left.IsActive && right.IsActive);
            var moves = new List<string>();
            right.SetEvent(tag => moves.Add("right:" + tag));
            left.SetEvent(tag => moves.Add("left:" + tag));
            bar.OnBgMove = now => moves.Add(now.ToString());

            // Starting in room 1 at index 0, left wraps to index 2, and its event gets the tag of
            // the room being left. Right from room 3 wraps to 0, and right again gives 1.
            bar.OnArrow(left.CachedTransform);
            bar.OnArrow(right.CachedTransform);
            bar.OnArrow(right.CachedTransform);
            Assert.Equal(new[] { "left:部屋1", "2", "right:部屋3", "0", "right:部屋1", "1" }, moves);
        }

        [Fact]
        public void TheStatusBarShowsTheClockAndTheBatteryEachFrame()
        {
            var status = Make<UIStatus>();
            var time = Child<UITime>(status, "time");
            Set(time, "timelabel", Child<UILabel>(time, "label"));
            var battery = Child<UIBattery>(status, "battery");
            var level = Child<UILabel>(battery, "label");
            Set(battery, "batterylabel", level);
            Set(status, "uitime", time);
            Set(status, "uibattery", battery);
            // The battery level is forced to 0.42 and put back to -1, Unity's value when the level
            // is unknown, in finally.
            SystemInfo.batteryLevel = 0.42f;
            try
            {
                status.gameObject.SetActive(true);
                // One frame must be enough for both the clock and the battery label to update.
                Engine.Frame();
                Assert.Equal(DateTime.Now.ToShortTimeString(), status.GetTime());
                Assert.Equal("42%", level.text);
                // At 42%, GetBatteryLevel(40, 50) is true and (0, 20) is false, so its bounds are
                // in percent.
                Assert.True(status.GetBatteryLevel(40, 50));
                Assert.False(status.GetBatteryLevel(0, 20));
            }
            finally { SystemInfo.batteryLevel = -1f; }
        }

        [Fact]
        public void TheMenuNumberStageNumberAndLocationBarShowTheStageTheyAreIn()
        {
            SceneManager.LoadScene("Stage05");
            var stage = Stage(new[] { "洞窟" }, none, none);
            var ui = stage.GetUIManager;
            var menunumber = Child<UIMenuNumber>(ui, "menunumber");
            var digits = new List<UISprite> { Child<UISprite>(menunumber, "a"), Child<UISprite>(menunumber, "b") };
            Set(menunumber, "stageids", digits);
            var number = Child<UIStageNumber>(ui, "number");
            Set(number, "number_label", Child<UILabel>(number, "label"));
            var bar = Child<LocationBar>(ui, "location");
            Set(bar, "label", Child<UILabel>(bar, "label"));
            Begin(stage);

            // Both digit sprites and the number label must be set from the Stage05 scene by the
            // time Begin returns.
            Assert.Equal(new[] { "menu_number_05", "menu_number_00" }, digits.Select(s => s.spriteName));
            Assert.Equal("5", Get<UILabel>(number, "number_label").text);
            // The label must equal the background's name, and that name must not be empty, so an
            // empty label matching an empty name cannot pass.
            Assert.Equal(stage.GetBgObj.GetBgName, Get<UILabel>(bar, "label").text);
            Assert.False(string.IsNullOrEmpty(stage.GetBgObj.GetBgName));
        }

        [Fact]
        public void TheCharacterSwitchTogglesAndStoresThePortraitsAndClosesTheOpenText()
        {
            var audio = Audio();
            // CharaSwitch's private static Init is called through reflection, so IsChara starts
            // true whatever earlier tests stored.
            typeof(CharaSwitch).GetMethod("Init", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.True(CharaSwitch.IsChara);
            var stage = Stage(new[] { "洞窟" }, none, none);
            var button = Child<UICharaSwitchButton>(stage.GetUIManager, "charaswitch");
            // The tween is disabled and given an x target of 40 and a 0.2 duration, so 0.3 of
            // running finishes each move.
            var slider = Child<TweenPosition>(button, "slider");
            slider.enabled = false;
            slider.to = new Vector3(40f, 0f, 0f);
            slider.duration = 0.2f;
            var tint = Child<NGUIChildColor>(button, "tint");
            var track = Child<UI2DSprite>(tint, "track");
            // The tint skips an empty entry (a sprite taken out of the scene).
            Set(tint, "childs", new List<UI2DSprite> { track, null });
            Set(button, "sliderbutton", slider);
            Set(button, "charaswitch", tint);
            Begin(stage);
            var pressed = 0;
            button.buttonevent += () => pressed++;

            // A text window is opened first; the switch must close it without playing btn_close.
            stage.TextWindowShow_Common("不正解");
            Assert.True(stage.GetTextWindow.IsActive);
            button.OnSwitch();
            Engine.Run(0.3f);
            Assert.False(CharaSwitch.IsChara || stage.GetTextWindow.IsActive);
            Assert.DoesNotContain("btn_close", audio.played);
            // Switching off stores ischara as 0, greys the track and moves the slider to its
            // target.
            Assert.Equal(0, PlayerPrefs.GetInt("ischara"));
            Assert.Equal(Color.gray, track.color);
            Assert.Equal(slider.to, slider.transform.localPosition);

            button.OnSwitch();
            Engine.Run(0.3f);
            Assert.True(CharaSwitch.IsChara);
            // Switching back on stores 1, whitens the track and returns the slider to zero.
            // buttonevent fires once per switch, so the count is 2.
            Assert.Equal(1, PlayerPrefs.GetInt("ischara"));
            Assert.Equal(Color.white, track.color);
            Assert.Equal(Vector3.zero, slider.transform.localPosition);
            Assert.Equal(2, pressed);
        }

        [Fact]
        public void TheRaftIconTakesTheItemBoxsPlaceAndOpensThePlan()
        {
            SceneManager.LoadScene("Stage08");
            var stage = Stage(new[] { "間欠泉" }, new[] { "イカダ設計図" }, none);
            var ship = Child<UIShip>(stage.GetUIManager, "ship");
            var itembox = new GameObject("itembox");
            Set(ship, "itembox", itembox);
            Set(ship, "self", Child<Transform>(ship, "icon").gameObject);
            Begin(stage);
            stage.stagebehavior.Init(stage);

            // Activating the icon hides the item box it stands in for, and tapping the icon shows
            // the plan close-up.
            ship.IsActive = true;
            Assert.False(itembox.activeSelf);
            ship.OnIcon();
            Assert.True(FrameworkTests.Shown(stage, "イカダ設計図"));
        }

        [Fact]
        public void TheNinjaToolDrawerShowsANewToolAndReportsDragsOntoNinguTargets()
        {
            SceneManager.LoadScene("Stage01");
            var audio = Audio();
            var stage = Stage(new[] { "洞窟" }, none, new[] { "口寄せ(忍具)" });
            StageTests.Cameras(stage);

            var ningu = Child<UINingu>(stage.GetUIManager, "ningu");
            Set(ningu, "body", ningu.gameObject.AddComponent<UIWidget>());
            var anima = ningu.gameObject.AddComponent<Animator>();
            Set(ningu, "scroll_anima", anima);
            Set(ningu, "scroll", ningu.gameObject.AddComponent<UIScrollView>());
            var grid = Child<UIGrid>(ningu, "grid");
            Set(ningu, "grid", grid);
            Set(ningu, "uicamera", Child<Camera>(ningu, "uicamera"));
            var tools = new List<DragDropNingu>();
            // One draggable tool per value of UINingu.Index, each with its index taken from the
            // enum and its icon starting hidden.
            foreach (UINingu.Index index in Enum.GetValues(typeof(UINingu.Index)))
            {
                var tool = Make<DragDropNingu>(index.ToString(), grid.transform);
                var icon = Child<UI2DSprite>(tool, "icon");
                icon.gameObject.SetActive(false);
                Set(tool, "manager", ningu);
                Set(tool, "self", icon);
                Set(tool, "move_sprite", Child<UI2DSprite>(tool, "move"));
                Set(tool, "notuse", Child<UI2DSprite>(tool, "notuse"));
                Set(tool, "init_color", Color.white);
                Set(tool, "index", (int)index);
                tool.gameObject.SetActive(true);
                tools.Add(tool);
            }
            Fill(ningu, "items", tools.ToArray());
            Begin(stage);
            Assert.False(ningu.IsActive);

            // The coroutine first shows the given text. Only after the window is tapped does the
            // drawer open, after 1.2 of running.
            var routine = stage.StartCoroutine(ningu.IGetNingu(UINingu.Index.口寄せ, "日記ゲット"));
            Engine.Frame();
            Assert.Equal("日記ゲット", Get<UILabel>(stage.GetTextWindow, "textlabel").text);
            stage.GetTextWindow.OnTap();
            Engine.Run(1.2f);
            // At that point the drawer must be active and open, tool 0 owned and tool 1 not, the
            // tool's close-up on the upper screen, and the open animation and scroll sound played.
            Assert.True(ningu.IsActive && ningu[0] && !ningu[1] && ningu.IsOpen);
            Assert.Equal("口寄せ(忍具)", stage.GetUpScreen.GetUpObjTag);
            Assert.Equal(new[] { "open" }, anima.played);
            Assert.Contains("scroll", audio.played);
            // The background collider stays on while the drawer animates, and the OpenFinish
            // animation event turns it off.
            Assert.True(stage.GetBgObj.IsColl);
            Send(ningu, "OpenFinish");
            Engine.Run(0.1f);
            Assert.False(stage.GetBgObj.IsColl);

            // A drag over an object tagged "ningu" is reported; one that ends elsewhere greys out and is not used.
            var target = new GameObject("target");
            target.tag = "ningu";
            target.AddComponent<BoxCollider2D>();
            // The target and the tool are both placed at (3, 3), so they overlap for the drag
            // checks.
            target.transform.position = new Vector3(3f, 3f, 0f);
            var hits = new List<string>();
            ningu.OnDragDropMove += (hit, item) => hits.Add("move:" + hit.name + ":" + (UINingu.Index)item.Index);
            ningu.OnDragDropRelease += (hit, item) => hits.Add("release:" + hit.name);
            var kuchiyose = tools[0];
            kuchiyose.transform.position = new Vector3(3f, 3f, 0f);
            // First drag: no movement, then a release on the target, reported as one move and one
            // release.
            Send(kuchiyose, "OnDragDropStart");
            Send(kuchiyose, "OnDragDropMove", Vector2.zero);
            Send(kuchiyose, "OnDragDropRelease", target);
            // Second drag: a move of (1, 0) marks the tool unused and shows its notuse sprite
            // before release.
            Send(kuchiyose, "OnDragDropStart");
            Send(kuchiyose, "OnDragDropMove", new Vector2(1f, 0f));
            Assert.False(kuchiyose.IsUse);
            Assert.True(Get<UI2DSprite>(kuchiyose, "notuse").enabled);
            // This release adds no report of its own; the hits hold only the first drag's two
            // entries, and the tool ends usable again at unit scale.
            Send(kuchiyose, "OnDragDropRelease", target);
            Assert.Equal(new[] { "move:target:口寄せ", "release:target" }, hits);
            Assert.True(kuchiyose.IsUse);
            Assert.Equal(Vector3.one, kuchiyose.LocalScale);
        }
    }
}
