/*
 * Builds a whole stage scene in code and checks how BaseGameManager and its managers work once
 * started. Stage builds the inactive object tree and fills each field through Set under its name.
 * Begin switches the stage on with the fade lock already held and waits until the stage releases
 * it. RigStage records the hooks the manager calls. The tests then drive close-ups, event locks,
 * the text window, items, move buttons, taps, the raft and the bar buttons, and assert on active
 * objects, colliders and recorded events. Stage, Group, Begin and Shown also serve
 * EscapeFrameworkTests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The framework's hub classes (BaseGameManager, the EscapeSystem managers, the bars, the text window, Ship) joined as a stage scene holds them.</summary>
    public class FrameworkTests : SceneTest
    {
        /// <summary>A stage that records the hooks the manager calls.</summary>
        class RigStage : BaseGameManager
        {
            /// <summary>
            /// Set only after the base fade end has finished, so true means the stage's start
            /// sequence is complete.
            /// </summary>
            public bool started;
            public readonly List<string> hooks = new List<string>();

            protected override IEnumerator IFadeEnd()
            {
                // Yielding the base enumerator runs it as a nested coroutine, so started waits for
                // all of it rather than its first step.
                yield return base.IFadeEnd();
                started = true;
            }

            /// <summary>
            /// The hooks list records item close-ups opening and closing in order. The up-screen
            /// tests compare it whole, so any extra hook call breaks them.
            /// </summary>
            protected override void ItemUpEvent(string itemuptag) { hooks.Add("up:" + itemuptag); }
            protected override void UpCloseEvent(string upobjtag) { hooks.Add("close:" + upobjtag); }
            /// <summary>
            /// These expose the protected close-up removal and the bottom bar's close-up close
            /// button to the tests.
            /// </summary>
            public void Remove(string bgtag) { BgUpRemove(bgtag); }
            public void CloseButton() { GetToolBar.OnBgUpClose(); }
        }

        /// <summary>A bar button: a sprite with a collider.</summary>
        static T Button<T>(T button, Component parent, string name) where T : ButtonObj
        {
            // The button is a sprite child with a BoxCollider2D; the lock test asserts on these
            // buttons through IsColl2D.
            var sprite = Child<UI2DSprite>(parent, name);
            sprite.gameObject.AddComponent<BoxCollider2D>();
            Set(button, "button", sprite);
            return button;
        }

        /// <summary>
        /// An inactive stage scene: backgrounds (and close-ups under "アップ"), item close-ups, three item slots, the tool bars,
        /// the text window and the clear screen under the UI manager; the item sprites go into the slots' atlas.
        /// SetActive(true) on its object starts it.
        /// </summary>
        internal static T Stage<T>(string[] bgs, string[] bgups, string[] itemups, params string[] sprites) where T : BaseGameManager
        {
            var stage = Make<T>("Stage");
            // stagebehavior is assigned here because the EscapeFrameworkTests call its Init on the
            // built stage.
            stage.stagebehavior = stage.gameObject.AddComponent<StageBehavior>();

            var bg = Child<BgObjManager>(stage, "bg");
            // Each background tag also serves as its own location. Close-ups share the location
            // "アップ" and start hidden, which Shown and the close-up tests rely on.
            foreach (var tag in bgs) Group(bg, tag, tag);
            foreach (var tag in bgups) Group(bg, "アップ", tag).gameObject.SetActive(false);
            Set(stage, "bgobjmanager", bg);

            var up = Child<UpScreenManager>(stage, "up");
            // Item close-ups are plain children named by their tag; the up-screen test finds them
            // again with transform.Find.
            foreach (var tag in itemups) new GameObject(tag).transform.SetParent(up.transform, false);
            Set(stage, "upscreenmanager", up);

            var items = Child<ItemManager>(stage, "items");
            var atlas = Child<UIAtlas>(items, "atlas");
            var boxes = new List<ItemBox>();
            // Exactly three slots, each with an item sprite on the shared atlas and a frame
            // object; tests index them 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                var box = Child<ItemBox>(items, "box" + i);
                box.gameObject.AddComponent<BoxCollider2D>();
                var sprite = Child<UISprite>(box, "item");
                sprite.atlas = atlas;
                Set(box, "item", sprite);
                Set(box, "active_frame", Child<UI2DSprite>(box, "frame").gameObject);
                boxes.Add(box);
            }
            // The atlas always holds st1_item_a and st1_item_b at 10×10 after any extra names. Any
            // other name given to ItemGet has no sprite.
            foreach (var name in sprites.Concat(new[] { "st1_item_a", "st1_item_b" })) atlas.spriteList.Add(new UISpriteData { name = name, width = 10, height = 10 });
            Set(items, "itemboxes", boxes);
            Set(stage, "itemmanager", items);

            var ui = Child<UIManager>(stage, "ui");
            var toolbar = Child<UIToolBar>(ui, "toolbar");
            var top = Child<UITopbar>(toolbar, "top");
            Set(top, "bgtaglabel", Child<UILabel>(top, "label"));
            Set(top, "home", Button(new ButtonObj(), top, "home"));
            Set(top, "select", Button(new ButtonObj(), top, "select"));
            var bottom = Child<UIBottombar>(toolbar, "bottom");
            Set(bottom, "leftarrow", Button(new UIBottombar.ArrowObj(), bottom, "left"));
            Set(bottom, "rightarrow", Button(new UIBottombar.ArrowObj(), bottom, "right"));
            Set(bottom, "backbutton", Button(new UIButtonObj(), bottom, "back"));
            Set(bottom, "upclose", Button(new ButtonObj(), bottom, "upclose"));
            Set(bottom, "bgupclose", Button(new ButtonObj(), bottom, "bgupclose"));
            Set(toolbar, "topbar", top);
            Set(toolbar, "bottombar", bottom);
            Set(toolbar, "bgfaders", new List<UI2DSprite>());
            Set(ui, "toolbar", toolbar);
            Set(stage, "uimanager", ui);

            Set(stage, "textwindow", TextWindow(ui));

            var clear = Child<UIStageClear>(ui, "clear");
            Set(clear, "panel", new GameObject("panel"));
            Set(clear, "clearfade", new GameObject("clearfade"));
            Set(clear, "fadesprite", new GameObject("fadesprite"));
            var clearbutton = Child<TweenAlpha>(clear, "clearbutton");
            clearbutton.enabled = false;
            clearbutton.gameObject.AddComponent<BoxCollider2D>();
            Set(clear, "clearbutton", clearbutton);
            Set(clear, "clearobj", new GameObject("clearobj"));
            Set(stage, "stageclear", clear);
            return stage;
        }

        /// <summary>A background (or, under the location "アップ", a close-up) of the stage.</summary>
        internal static BgObjGroup Group(BgObjManager bg, string location, string tag)
        {
            var group = Child<BgObjGroup>(bg, tag);
            Set(group, "location", location);
            Set(group, "bgtag", tag);
            return group;
        }

        /// <summary>The text window: its body, the name and line labels and the face.</summary>
        internal static UITextWindow TextWindow(Component parent)
        {
            var text = Child<UITextWindow>(parent, "text");
            Set(text, "body", new GameObject("body"));
            Set(text, "namelabel", Child<UILabel>(text, "name"));
            Set(text, "textlabel", Child<UILabel>(text, "line"));
            Set(text, "face", Child<UI2DSprite>(text, "face"));
            return text;
        }

        /// <summary>Starts the stage as after a scene change (the fade handed off) and waits until it runs.</summary>
        internal static T Begin<T>(T stage) where T : BaseGameManager
        {
            CameraFade.IsFadeLock = true;
            stage.gameObject.SetActive(true);
            // Holding CameraFade.IsFadeLock before activation makes the stage start as if a scene
            // change's fade were still running. It must clear the lock within RunUntil's limit of
            // 600, run one more frame and log no errors.
            Assert.True(Engine.RunUntil(() => !CameraFade.IsFadeLock, 600));
            Engine.Frame();
            Assert.Empty(Engine.Errors);
            return stage;
        }

        static RigStage Started(string[] bgs, string[] bgups, string[] itemups)
        {
            var stage = Begin(Stage<RigStage>(bgs, bgups, itemups));
            Assert.True(stage.started);
            return stage;
        }

        internal static bool Shown(BaseGameManager stage, string bgtag)
        {
            // Only finds close-ups, since it looks under the location "アップ".
            return stage.GetBgObj.GetBg("アップ", bgtag).activeSelf;
        }

        [Fact]
        public void TheStageStartsAfterItsOwnFadeInOrAfterTheHandedOffOne()
        {
            var stage = Stage<RigStage>(new[] { "壊れた船" }, new string[0], new string[0]);
            stage.gameObject.SetActive(true);
            // Without the handed-off lock the stage runs its own fade-in first, so it is not
            // started after 0.5 s but must start within the limit.
            Engine.Run(0.5f);
            Assert.False(stage.started);
            Assert.True(Engine.RunUntil(() => stage.started, 120));
            // Once started, the top bar shows the background tag, and neither the close-up close
            // button nor the text window is showing.
            Assert.Equal("壊れた船", stage.GetUIManager.ToolBar.Topbar.BgTagLabel);
            Assert.False(stage.GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive);
            Assert.False(stage.GetTextWindow.IsActive);

            Engine.Reset();
            var handed = Started(new[] { "壊れた船" }, new string[0], new string[0]);
            Assert.False(CameraFade.IsFadeLock);
            // With the fade handed off, the stage starts within the first 0.2 s of game time,
            // skipping its own fade-in.
            Assert.True(Time.time < 0.2f);
        }

        [Fact]
        public void CloseUpsStackAndTheCloseButtonGoesBackOneAtATime()
        {
            var stage = Started(new[] { "洞窟" }, new[] { "洞窟の二胡", "二胡の弦", "宝箱" }, new string[0]);
            var events = new List<string>();
            stage.OnBgShowEvent += tag => events.Add("show:" + tag);
            stage.OnBgCloseEvent += tag => events.Add("close:" + tag);
            var closebutton = stage.GetUIManager.ToolBar.Bottombar.BgUpClose;

            stage.BgUp("洞窟の二胡");
            stage.BgUp("二胡の弦", false);
            // Opening a close-up over another hides the lower one, and the close button appears
            // while any close-up is open.
            Assert.True(Shown(stage, "二胡の弦") && !Shown(stage, "洞窟の二胡") && closebutton.IsActive);

            stage.CloseButton();
            // The close button pops one level: 二胡の弦 closes and 洞窟の二胡 shows again, and IsBgUp stays
            // true.
            Assert.True(Shown(stage, "洞窟の二胡") && !Shown(stage, "二胡の弦") && stage.IsBgUp);

            stage.BgUp("宝箱");
            // Removing the top close-up goes back to the one below without a close event for 宝箱.
            stage.Remove("宝箱");
            Assert.True(Shown(stage, "洞窟の二胡") && !Shown(stage, "宝箱"));

            stage.AllBgUpClose();
            Assert.False(Shown(stage, "洞窟の二胡") || stage.IsBgUp || closebutton.IsActive);
            // AllBgUpClose raises a close event only for the close-up then showing, 洞窟の二胡, not for
            // every level.
            Assert.Equal(new[] { "show:洞窟の二胡", "show:二胡の弦", "close:二胡の弦", "show:宝箱", "close:洞窟の二胡" }, events);
        }

        [Fact]
        public void EventLockBlocksTheStageAndOnlyTheToolBarsItNames()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new string[0]);
            var bar = stage.GetUIManager.ToolBar;
            var slot = stage.GetItem.GetLastBoxTransform().GetComponent<ItemBox>();

            stage.EventLock(true);
            // IsColl true means locked. EventLock(true) locks the background and up screen and
            // turns off the slot colliders, but the bars keep theirs.
            Assert.True(stage.GetBgObj.IsColl && stage.GetUpScreen.IsColl && !slot.IsColl2D);
            Assert.True(bar.Topbar.Home.IsColl2D && bar.Bottombar.LeftArrow.IsColl2D);

            // The ToolBarType form locks only the named bar, here the top one.
            stage.EventLock(ToolBarType.Top, true);
            Assert.True(!bar.Topbar.Home.IsColl2D && bar.Bottombar.LeftArrow.IsColl2D);

            // The second argument extends the lock to the bottom bar, back button included.
            stage.EventLock(true, true);
            Assert.False(bar.Bottombar.LeftArrow.IsColl2D || bar.Bottombar.back.IsColl2D);

            stage.EventLock(false, true);
            // Unlocking with true as the second argument restores the stage, the slots and both
            // bars.
            Assert.True(!stage.GetBgObj.IsColl && slot.IsColl2D && bar.Topbar.Home.IsColl2D && bar.Bottombar.back.IsColl2D);
        }

        [Fact]
        public void TheTextWindowShowsALineATapAndTheEventFormHoldsTheLockUntilItCloses()
        {
            var stage = Stage<RigStage>(new[] { "洞窟" }, new string[0], new string[0]);
            var data = new TextDataAsset();
            var lines = new TextDataAsset.TextData { calltag = "開始" };
            lines.dataobjs.Add(new TextDataAsset.DataObj { charaname = "ロビン", charatag = "robin", text = "一行目" });
            lines.dataobjs.Add(new TextDataAsset.DataObj { charaname = "ロビン", charatag = "robin", text = "二行目" });
            var level = new TextDataAsset.LevelData { leveltag = "共通" };
            level.textdatas.Add(lines);
            var chara = new TextDataAsset.TextureData { charatag = "robin", chara = new Sprite() };
            Set(data, "leveldatas", new List<TextDataAsset.LevelData> { level });
            Set(data, "texturedatas", new List<TextDataAsset.TextureData> { chara });
            // The text data is built and set before Begin, with one level 共通 holding a two-line
            // block and robin's sprite.
            Set(stage.GetTextWindow, "textdata", data);
            Begin(stage);

            var window = stage.GetTextWindow;
            var routine = stage.StartCoroutine(stage.TextWindowEventShow_Common("開始"));
            var label = Get<UILabel>(window, "textlabel");
            // The first line shows at once, with its name and chara sprite, and the background
            // stays locked while the window is open.
            Assert.True(window.IsActive && stage.GetBgObj.IsColl);
            Assert.Equal("一行目", label.text);
            Assert.Equal("ロビン", Get<UILabel>(window, "namelabel").text);
            Assert.Same(chara.chara, Get<UI2DSprite>(window, "face").sprite2D);

            // Each tap, followed by a frame, advances one line, and the tap after the last line
            // closes the window and releases the lock.
            window.OnTap();
            Engine.Frame();
            Assert.Equal("二行目", label.text);
            Assert.True(window.IsActive && stage.GetBgObj.IsColl);

            window.OnTap();
            Engine.Frame();
            Assert.False(window.IsActive || stage.GetBgObj.IsColl);

            // A block the data lacks leaves the window shut and does not hold the caller.
            stage.TextWindowShow("共通", "ない");
            Assert.False(window.IsActive);
        }

        [Fact]
        public void ItemsFillTheFirstFreeSlotAndTheSecondTapShowsTheirCloseUp()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new[] { "棒", "弦" });
            var items = stage.GetItem;
            var slots = Get<List<ItemBox>>(items, "itemboxes");
            var upclose = stage.GetUIManager.ToolBar.Bottombar.UpClose;

            items.ItemGet("st1_item_a", "棒", false);
            items.ItemGet("st1_item_b", "弦", false);
            slots[0].OnItem();
            // Items fill the first free slots in order. Tapping another slot moves the selection
            // and turns off the first slot's frame.
            Assert.Equal("棒", items.SelectedItem);
            slots[1].OnItem();
            Assert.Equal("弦", items.SelectedItem);
            Assert.False(slots[0].IsActiveFrame);

            // A second tap on the selected slot opens its close-up in the up screen, shows the
            // close button and calls ItemUpEvent.
            slots[1].OnItem();
            Assert.Equal("弦", stage.GetUpScreen.GetUpObjTag);
            Assert.True(upclose.IsActive);
            Assert.Equal(new[] { "up:弦" }, stage.hooks);

            // Closing through the bar calls UpCloseEvent with the same tag.
            stage.GetUIManager.ToolBar.OnUpClose();
            Assert.False(stage.GetUpScreen.IsUp || upclose.IsActive);
            Assert.Equal(new[] { "up:弦", "close:弦" }, stage.hooks);

            // ItemUsed frees the slot, so the next item fills slot 0 again.
            items.ItemUsed("棒");
            Assert.False(slots[0].IsItem);
            items.ItemGet("st1_item_a", "新しい棒", false);
            Assert.Equal("新しい棒", slots[0].ItemUpobjTag);
        }

        [Fact]
        public void AnItemCloseUpOverAnotherGoesBackToItAndARemovedOneIsGone()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new[] { "日記", "弦" });
            var up = stage.GetUpScreen;

            // NoEventShow opens 日記 without calling ItemUpEvent, which is why hooks end up holding
            // only 弦's pair.
            up.NoEventShow("日記");
            up.Show("弦", true);
            Assert.False(up.transform.Find("日記").gameObject.activeSelf);
            // Closing a close-up shown over another reopens the one below.
            up.Close();
            Assert.Equal("日記", up.GetUpObjTag);
            Assert.True(up.transform.Find("日記").gameObject.activeSelf);

            // A removed close-up closes the up screen and cannot be shown again.
            up.RemoveUpObj("日記");
            Assert.False(up.IsUp);
            up.Show("日記");
            Assert.False(up.IsUp);
            Assert.Equal(new[] { "up:弦", "close:弦" }, stage.hooks);
        }

        [Fact]
        public void AMoveButtonShowsOnlyWhereItLeadsToABackgroundOfTheStage()
        {
            // The back, left and right buttons are hidden or shown per current background. Among
            // these three backgrounds, back shows at 壊れた船 but hides at 中華風(外), left hides at
            // 中華風(外) and right hides at 洞窟.
            var stage = Started(new[] { "壊れた船", "洞窟", "中華風(外)" }, new string[0], new string[0]);
            Assert.False(stage.IsBackHide("壊れた船"));
            Assert.True(stage.IsBackHide("中華風(外)"));
            Assert.True(stage.IsLeftArrowHide("中華風(外)"));
            Assert.True(stage.IsRightArrowHide("洞窟"));

            // BgMove switches the current tag and makes the new background the only active one.
            stage.BgMove("洞窟", "洞窟");
            Assert.Equal("洞窟", stage.GetBgObj.GetBgTag);
            Assert.True(stage.GetBgObj.GetBg("洞窟", "洞窟").activeSelf);
            Assert.False(stage.GetBgObj.GetBg("壊れた船", "壊れた船").activeSelf);
        }

        [Fact]
        public void ATapRunsTheObjectsEventUnlessTheStageIsLocked()
        {
            var cam = MainCamera();
            var bg = Make<BgObjManager>();
            var obj = Child<BgObjEvent>(bg, "rod");
            obj.gameObject.AddComponent<BoxCollider2D>();
            int taps = 0;
            var tap = new UnityEvent();
            tap.AddListener(() => taps++);
            Set(obj, "tapevent", tap);
            bg.gameObject.SetActive(true);

            // The pointer goes down and up over the world origin, where the object's collider
            // sits, once with the stage unlocked and once locked. Only the unlocked
            // press-and-release counts as a tap.
            var screen = cam.WorldToScreenPoint(Vector3.zero);
            foreach (var locked in new[] { false, true })
            {
                bg.IsColl = locked;
                Engine.SetPointer(screen, true);
                Engine.Frame();
                Engine.SetPointer(screen, false);
                Engine.Frame();
            }
            Assert.Equal(1, taps);
        }

        [Fact]
        public void TheRaftIsCompleteWhenTheLastPartsFinishEventRuns()
        {
            var ship = Make<Ship>();
            var parts = new[] { "oar", "woodbase", "support", "rope", "sail" };
            foreach (var part in parts)
            {
                var go = new GameObject(part);
                go.SetActive(false);
                Set(ship, part, go);
            }
            ship.gameObject.SetActive(true);
            var finished = new List<string>();
            ship.OnOarFinish += () => finished.Add("oar:" + ship.IsComplete);
            ship.OnWoodBaseFinish += () => finished.Add("woodbase:" + ship.IsComplete);
            ship.OnSupportFinish += () => finished.Add("support:" + ship.IsComplete);
            ship.OnRopeFinish += () => finished.Add("rope:" + ship.IsComplete);
            ship.OnSailFinish += () => finished.Add("sail:" + ship.IsComplete);

            ship.GetSail();
            ship.GetOar();
            ship.GetRope();
            ship.GetSupport();
            // No finish event has run 0.5 s after the four parts start.
            Engine.Run(0.5f);
            Assert.Empty(finished);
            Engine.Run(1f);
            ship.GetWoodBase();
            Engine.Run(1.5f);
            // Finish events arrive in the order the parts were started, and IsComplete is true
            // only inside the last one, woodbase.
            Assert.Equal(new[] { "sail:False", "oar:False", "rope:False", "support:False", "woodbase:True" }, finished);
        }

        [Fact]
        public void TheBarsButtonsReachTheirListenersAndHomeLeavesTheStage()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new string[0]);
            var bottom = stage.GetUIManager.ToolBar.Bottombar;
            var got = new List<string>();
            bottom.back.OnEvent += () => got.Add("back");
            bottom.back.OnEvent += () => got.Add("back2");
            bottom.LeftArrow.SetEvent(tag => got.Add("left:" + tag));
            bottom.OnBack();
            stage.GetUIManager.ToolBar.OnArrow(bottom.LeftArrow.CachedTransform);
            // Both back listeners run in order, and the left arrow's listener receives the current
            // background tag when OnArrow is given that arrow's transform.
            Assert.Equal(new[] { "back", "back2", "left:洞窟" }, got);

            stage.GetUIManager.ToolBar.OnHome();
            // Home must load the "Home" scene within RunUntil's limit.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Home", 120));
        }
    }
}
