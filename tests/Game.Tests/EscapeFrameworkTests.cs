/*
 * Exercises the escape framework's pieces on scenes built with the FrameworkTests helpers. These
 * cover background navigation and close-ups in BgObjManager, item slots, tag-routed room handlers,
 * the sender, stage objects receiving their managers, and the shipped hint table. Started builds a
 * stage and passes it through Begin, so those tests start from a running stage with the fade
 * finished. The BgObjManager tests instead build the manager alone and start its Init coroutine
 * themselves, asserting right after without running frames.
 */
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The escape framework's jobs (shared/jobs.md §3): backgrounds, item slots, tag-routed handlers, the sender, stage objects, hint data.</summary>
    public class EscapeFrameworkTests : SceneTest
    {
        /// <summary>
        /// Gimmick and Question only republish protected members, so the test can compare what
        /// StageBehavior.Init handed them with the stage's own managers.
        /// </summary>
        class Gimmick : BgGimmickBase
        {
            public BgObjManager Bg { get { return GetBgObj; } }
            public ItemManager Items { get { return GetItem; } }
        }

        class Question : BaseQuestion<BaseGameManager>
        {
            public BaseGameManager Manager { get { return manager; } }
            public UpScreenManager Up { get { return GetUpScreen; } }
        }

        static BaseGameManager Started(string[] bgs, string[] bgups, string[] itemups)
        {
            return FrameworkTests.Begin(FrameworkTests.Stage<BaseGameManager>(bgs, bgups, itemups));
        }

        [Fact]
        public void BgObjManagerMovesBetweenLocationsAndOpensACloseUpOverTheView()
        {
            var bg = Make<BgObjManager>();
            var outside = FrameworkTests.Group(bg, "外", "外の壁");
            var desk = FrameworkTests.Group(bg, "中", "中の机");
            var shelf = FrameworkTests.Group(bg, "中", "中の棚");
            var drawer = FrameworkTests.Group(bg, "アップ", "引き出し");
            drawer.gameObject.SetActive(false);
            int shown = 0;
            var show = new UnityEvent();
            show.AddListener(() => shown++);
            Set(drawer, "showevent", show);
            bg.gameObject.SetActive(true);
            // StartCoroutine runs Init at once up to its first yield, and the asserts below follow
            // with no Engine frames in between.
            bg.StartCoroutine(bg.Init());

            bg.ActiveStage("中", "中の棚");
            Assert.True(shelf.gameObject.activeSelf);
            Assert.False(outside.gameObject.activeSelf || desk.gameObject.activeSelf);
            Assert.Equal("中の棚", bg.GetBgTag);
            Assert.Equal("中", bg.GetLocationName);
            // Location IDs follow the groups' order across the manager: 外の壁 is 0, 中の机 1 and 中の棚 2.
            // So 中 spans 1 to 2, and the next test's NowStageID for 中の机 is 1.
            Assert.Equal(new[] { 1, 2 }, new[] { bg.GetLocationMinID(), bg.GetLocationMaxID() });

            // A close-up opens over the current view instead of replacing it: both stay active,
            // its showevent runs once, and Hide turns off only the close-up.
            bg.Show("引き出し");
            Assert.True(drawer.gameObject.activeSelf && shelf.gameObject.activeSelf);
            Assert.Equal(1, shown);
            Assert.Equal("引き出し", bg.GetBgShowTag);
            bg.Hide("引き出し");
            Assert.True(!drawer.gameObject.activeSelf && shelf.gameObject.activeSelf);
        }

        [Fact]
        public void BgObjManagerShowsAViewByItsTagAloneAndForgetsAHiddenCloseUp()
        {
            var bg = Make<BgObjManager>();
            var outside = FrameworkTests.Group(bg, "外", "外の壁");
            var desk = FrameworkTests.Group(bg, "中", "中の机");
            var drawer = FrameworkTests.Group(bg, "アップ", "引き出し");
            drawer.gameObject.SetActive(false);
            bg.gameObject.SetActive(true);
            bg.StartCoroutine(bg.Init());

            // Index 0 is the first group made, 外の壁, which becomes the active view.
            bg.FirstEventGroupActive(0);
            Assert.True(outside.gameObject.activeSelf);

            // With only a tag given, ActiveStage still finds the view's location, 中.
            bg.ActiveStage("中の机");
            Assert.True(desk.gameObject.activeSelf && !outside.gameObject.activeSelf);
            Assert.Equal("中", bg.GetLocationName);
            Assert.Equal(1, bg.NowStageID());

            bg.Show("引き出し");
            Assert.Same(drawer, bg.NowBgUp);
            bg.Hide("引き出し");
            Assert.Null(bg.NowBgUp);
        }

        [Fact]
        public void BgObjManagerFindsATappableObjectByItsViewAndCleansTheMarkedViews()
        {
            var bg = Make<BgObjManager>();
            FrameworkTests.Group(bg, "洞窟", "洞窟");
            var chest = FrameworkTests.Group(bg, "アップ", "宝箱");
            // isautoclean marks this close-up as one that IClean removes.
            Set(chest, "isautoclean", true);
            var lid = Child<BgObjEvent>(chest, "lid");
            Set(lid, "eventtag", "蓋");
            bg.gameObject.SetActive(true);
            bg.StartCoroutine(bg.Init());

            // The lookup goes by view tag, then event tag, so the lid under 宝箱 is not found under
            // 洞窟.
            Assert.Same(lid, bg.GetBgObjEvent("宝箱", "蓋"));
            Assert.Null(bg.GetBgObjEvent("洞窟", "蓋"));

            // While IsCollLock is set, writing false to IsColl leaves it reading true.
            bg.IsCollLock = true;
            bg.IsColl = false;
            Assert.True(bg.IsColl);

            // IClean needs frames to finish. chest == null uses Unity's overloaded equality, which
            // is true for a destroyed object, and afterwards only the unmarked view is still
            // found.
            bg.StartCoroutine(bg.IClean());
            Engine.Run(0.1f);
            Assert.True(chest == null);
            Assert.Null(bg.GetBgObjEvent("宝箱", "蓋"));
            Assert.NotNull(bg.GetBg("洞窟", "洞窟"));
        }

        [Fact]
        public void AThirdTapDeselectsAndASlotPutAsideKeepsItsPlace()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new[] { "棒", "弦" });
            var items = stage.GetItem;
            var slots = Get<List<ItemBox>>(items, "itemboxes");
            var selected = new List<string>();
            slots[0].OnItemSelected += tag => selected.Add(tag);

            items.ItemGet("st1_item_a", "棒", false);
            slots[0].OnItem();
            // Selecting an item sets a session flag under its tag, which a later deselect clears.
            Assert.True(Session.GetBool("棒"));
            slots[0].OnItem();
            slots[0].OnItem();
            Assert.Equal(new[] { "棒", "棒" }, selected);
            stage.GetUpScreen.Close();
            slots[0].OnItem();
            // The earlier taps raised OnItemSelected with "棒" twice. Once the up screen is closed,
            // the next tap raises it with an empty tag and clears SelectedItem and the session
            // flag.
            Assert.Equal("", selected[selected.Count - 1]);
            Assert.Equal(string.Empty, items.SelectedItem);
            Assert.False(Session.GetBool("棒"));

            slots[0].ItemTempUsed();
            items.ItemGet("st1_item_b", "弦", false);
            // A slot emptied with ItemTempUsed is not refilled: "弦" goes to slot 1 while slot 0
            // stays empty.
            Assert.Equal("弦", slots[1].ItemUpobjTag);
            Assert.False(slots[0].IsItem);

            items.ItemGet("ない絵", "布", false);
            Assert.Equal("布", slots[2].ItemUpobjTag);
            // A sprite name missing from the atlas still takes the next slot with its tag, but
            // IsItem stays false.
            Assert.False(slots[2].IsItem);
        }

        [Fact]
        public void AWideItemIsFittedToTheSlotsWidth()
        {
            var stage = FrameworkTests.Stage<BaseGameManager>(new[] { "洞窟" }, new string[0], new string[0]);
            var items = stage.GetItem;
            Set(items, "itemsize", new Vector2(64f, 64f));
            items.GetComponentInChildren<UIAtlas>(true).spriteList.Add(new UISpriteData { name = "wide", width = 200, height = 100 });
            // The wide sprite is added before Begin. With itemsize 64×64, a 200×100 sprite keeps
            // its ratio: width 64 and height 100×64/200 = 32.
            FrameworkTests.Begin(stage);

            items.ItemGet("wide", "地図", false);
            var sprite = Get<UISprite>(Get<List<ItemBox>>(items, "itemboxes")[0], "item");
            Assert.Equal(new[] { 64, 32 }, new[] { sprite.width, sprite.height });
        }

        [Fact]
        public void OnTheLastStageTheSecondTapOpensTheItemAsABackgroundCloseUp()
        {
            SceneManager.LoadScene("Stage08");
            var stage = Started(new[] { "間欠泉" }, new[] { "宝箱" }, new string[0]);
            // On the "Stage08" scene the second tap opens the item under "アップ" in the background
            // manager, and the up screen stays closed.
            stage.stagebehavior.Init(stage);
            var slot = Get<List<ItemBox>>(stage.GetItem, "itemboxes")[0];

            stage.GetItem.ItemGet("st1_item_a", "宝箱", false);
            slot.OnItem();
            slot.OnItem();
            Assert.True(stage.GetBgObj.GetBg("アップ", "宝箱").activeSelf);
            Assert.True(stage.IsBgUp);
            Assert.False(stage.GetUpScreen.IsUp);
        }

        [Fact]
        public void StageObjectsGetTheStagesManagersWhenTheStageBehaviorStarts()
        {
            var stage = Started(new[] { "洞窟" }, new string[0], new string[0]);
            var gimmick = Child<Gimmick>(stage, "gimmick");
            var question = Child<Question>(gimmick, "question");
            // The question is inactive, yet Init still gives it the stage and the up screen.
            question.gameObject.SetActive(false);

            stage.stagebehavior.Init(stage);
            Assert.Same(stage.GetBgObj, gimmick.Bg);
            Assert.Same(stage.GetItem, gimmick.Items);
            Assert.Same(stage, question.Manager);
            Assert.Same(stage.GetUpScreen, question.Up);
        }

        [Fact]
        public void ARoomsTapRunsTheHandlerTheStageSetForItsTag()
        {
            var room = Make<CommonMethod>("room");
            var room01 = room.gameObject.AddComponent<Room01Method>();
            var room04 = room.gameObject.AddComponent<Room04Method>();
            Set(room01, "eventtags", new List<BaseBgMethod.Options> { new BaseBgMethod.Options("脱出ドア") });
            Set(room04, "eventtags", new List<BaseBgMethod.Options> { new BaseBgMethod.Options("トイレ流す") });
            room.gameObject.SetActive(true);
            var ran = new List<string>();

            room.Init(Make<BaseGameManager>());
            room.SetEvent(new List<Option>
            {
                new Option("脱出ドア", () => ran.Add("door")),
                new Option("トイレ流す", () => ran.Add("flush")),
                new Option("窓", () => ran.Add("window")),
            });
            room04.OnToiletFlow();
            room01.OnEscapeDoor();
            room04.OnValve();
            room.ExecutionEvent("窓");
            // OnValve runs nothing here, and ExecutionEvent("窓") runs nothing even though SetEvent
            // supplied "窓". Only tags listed in some method's eventtags reach their handler, and
            // in tap order.
            Assert.Equal(new[] { "flush", "door" }, ran);
        }

        [Fact]
        public void TheSenderPassesTheValueToTheLastReceiverOnly()
        {
            var sender = Make<SenderSystem>();
            sender.gameObject.SetActive(true);
            var got = new List<string>();
            // A value sent before any receiver is added is dropped without error.
            sender.OnStartEvent("before");
            sender.AddEvent(value => got.Add("first:" + value));
            sender.AddEvent(value => got.Add("last:" + value));
            sender.OnStartEvent("3");
            // Adding a receiver replaces the previous one, so "first" never runs.
            Assert.Equal(new[] { "last:3" }, got);
        }

        [Fact]
        public void TheShippedHintDataGivesEachStagesHintsByNumber()
        {
            Assert.Equal("hint1_03", HintDataUtility.Data.Hint1[3]);
            Assert.Equal("hint2_08", HintDataUtility.Data.Hint2[8]);
            Assert.Equal("answer_01", HintDataUtility.Data.Answer[1]);
            // Answer is indexed by stage number, and its unused ends 0 and 9 hold "None".
            Assert.Equal("None", HintDataUtility.Data.Answer[0]);
            Assert.Equal("None", HintDataUtility.Data.Answer[9]);
        }
    }
}
