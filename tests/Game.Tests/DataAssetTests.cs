/*
 * Fills the data assets from JSON the way the loader does and checks their lookups. Asset makes a
 * bare instance and overwrites its fields with JsonUtility, and the tests read back keys, text
 * blocks and sprites. The tests also check the colour and hiragana string extensions, and run
 * AddEventSystem and AddEventsSystem to see which listeners fire and in what order.
 */
using Act;
using Act.Extensions;
using EscapeSystem;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>The data assets as the loader fills them from their JSON, the string helpers and the inspector event lists (jobs §3.5, §3.7, §7).</summary>
    public class DataAssetTests : SceneTest
    {
        /// <summary>A new asset filled from JSON (written with ' for ") as Resources.Load fills it, OnEnable sent.</summary>
        static T Asset<T>(string json) where T : ScriptableObject, new()
        {
            var asset = new T();
            // Swapping ' for " lets the JSON sit in C# strings without escapes, so no value in
            // these tests can hold an apostrophe.
            JsonUtility.FromJsonOverwrite(json.Replace('\'', '"'), asset);
            return asset;
        }

        [Fact]
        public void ActDataAssetReadsTheAndroidOrCommonEntryOfAKey()
        {
            var data = Asset<ActDataAsset>("{'datas':[" +
                "{'key':'tool_top','value':'120','devicetype':2}," +
                "{'key':'tool_top','value':'96','devicetype':1}," +
                "{'key':'adenable','value':'TRUE','devicetype':0}," +
                "{'key':'stselect_showrate','value':'30','devicetype':2}]}");
            Assert.Equal(4, data.Count);
            // tool_top has entries with devicetype 2 and 1, and the devicetype 1 value, 96, wins
            // over 120. stselect_showrate exists only with devicetype 2, which the last assert
            // shows is DEVICE_TYPE.IOS. HasKey still finds it, but Convert gives the default 0.
            Assert.Equal(96, data.Convert<int>("tool_top"));
            Assert.True(data.Convert<bool>("adenable"));
            Assert.True(data.HasKey("stselect_showrate"));
            Assert.Equal(0, data.Convert<int>("stselect_showrate"));
            Assert.Null(data.Convert<string>("missing"));
            Assert.Equal(DEVICE_TYPE.IOS, data.GetDatas[0].DeviceType);
        }

        [Fact]
        public void ActDataAssetReadsAPointDecimalOnADeviceThatWritesCommaDecimals()
        {
            var data = Asset<ActDataAsset>("{'datas':[{'key':'tool_top','value':'1.5'}]}");
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so the assert passes only if Convert parses
            // "1.5" independently of the current culture. The finally block restores the culture
            // for later tests.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { Assert.Equal(1.5f, data.Convert<float>("tool_top")); }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void TextDataAssetGivesABlockOfALevelWithItsKnownLinesInChinese()
        {
            var text = Asset<TextDataAsset>("{'leveldatas':[{'leveltag':'op','textdatas':[" +
                "{'calltag':'op0','dataobjs':[]}," +
                "{'calltag':'op1','dataobjs':[{'charatag':'robin','text':'オレは冒険家のロビン\\nこんな嵐の中船を漕いでいるのには訳がある'},{'text':'op1_2'}]}]}]," +
                "'texturedatas':[{'charatag':'robin','chara':{},'faces':[{'tag':'smile','face':{}}]}]}");
            var block = text.GetTextData("op", "op1");
            // The stored line comes back as a different string, while "op1_2" comes back
            // unchanged. So GetTextData replaces only the lines it knows.
            Assert.Equal("我是冒险家罗宾\n在这暴风雨中划船是有原因的", block.dataobjs[0].text);
            Assert.Equal("op1_2", block.dataobjs[1].text);
            Assert.Equal("robin", block.dataobjs[0].charatag);
            Assert.Null(text.GetTextData("op", "op9"));
            Assert.Null(text.GetTextData("ed", "op1"));
            // robin has only a "smile" face, so "angry" gives null, while the call with no face
            // tag still returns a sprite.
            Assert.NotNull(text.GetCharaSprite("robin", "smile"));
            Assert.Null(text.GetCharaSprite("robin", "angry"));
            Assert.NotNull(text.GetCharaSprite("robin"));
        }

        [Fact]
        public void ToColorReadsHtmlColoursAndFallsBackToWhite()
        {
            Assert.Equal(new Color(1f, 0f, 0f, 1f), "#ff0000".ToColor());
            Assert.Equal(new Color(0f, 1f, 1f, 1f), "cyan".ToColor());
            // Four digits are read as RGBA shorthand, each digit doubled, so "#ff00" gives r=1,
            // g=1, b=0, a=0. Five digits or an unknown name fall back to white.
            Assert.Equal(new Color(1f, 1f, 0f, 0f), "#ff00".ToColor());
            Assert.Equal(Color.white, "abc".ToColor());
            Assert.Equal(Color.white, "#12345".ToColor());
            Assert.True("ひらがな".IsMatchHiragana());
            // IsHiragana also accepts the long-vowel mark, and IsRangeHiragana treats 'あ' to 'お'
            // as a range that contains 'う'.
            Assert.True("ひらがなー".IsHiragana());
            Assert.False("カタカナ".IsHiragana());
            Assert.True("う".IsRangeHiragana('あ', 'お'));
        }

        [Fact]
        public void AddEventSystemRunsTheScenesListenersThenTheAddedOnes()
        {
            var system = Make<AddEventSystem>();
            var calls = "";
            var ev = new UnityEvent();
            // The persistent listener stands in for one set in the inspector, so the expected
            // string shows scene listeners running before added ones, and RemoveEvent dropping
            // only the added one.
            Engine.AddPersistentListener(ev, () => calls += "scene;");
            Set(system, "addevent", ev);
            system.gameObject.SetActive(true);
            UnityAction added = () => calls += "added;";
            system.AddEvent(added);
            system.Execute();
            system.RemoveEvent(added);
            system.Execute();
            Assert.Equal("scene;added;scene;", calls);
        }

        [Fact]
        public void AddEventsSystemRunsEveryEntryOfTheTag()
        {
            var system = Make<AddEventsSystem>();
            var calls = "";
            var list = new AddEventsSystem.AddEventList();
            foreach (var tag in new[] { "a", "b", "a" })
            {
                var ev = new UnityEvent();
                // Since C# 5 each foreach pass has its own tag variable, so each listener appends
                // its own entry's tag. Both "a" entries run, and the unknown tag "c" runs nothing.
                ev.AddListener(() => calls += tag);
                list.Add(new AddEventsSystem.AddEventData(tag, ev));
            }
            Set(system, "addeventlist", list);
            system.gameObject.SetActive(true);
            system.Execute("a");
            system.Execute("c");
            Assert.Equal("aa", calls);
        }
    }
}
