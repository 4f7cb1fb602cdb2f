/*
 * Drives the game's ad code against the ad SDK classes and the local game server that the tests
 * use. Each test seeds ActData values through Config and cached settings files through Cache,
 * builds the ad component with Scene, acts on it, and then checks what was recorded: Java calls,
 * BannerView instances, web view addresses and margins, and reported banner events. The
 * constructor resets every static switch and record on those classes, deletes the settings cache
 * and clears AdDataUtility's loaded data. Dispose writes back every ActData value the test
 * changed. Together these keep tests from leaking state into one another through statics and the
 * shared settings asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AdExtension;
using GameServerStub;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using ZucksAdNetwork;

namespace Game.Tests
{
    /// <summary>
    /// An empty behaviour that only gives the download tests an object to run a coroutine on.
    /// </summary>
    public class AdHost : MonoBehaviour
    {
    }

    /// <summary>The ad code on the server stand-in, with the ad SDKs' stand-ins answering.</summary>
    public class AdTests : SceneTest
    {
        /// <summary>
        /// Original ActData values by key. Config fills an entry the first time it changes a key,
        /// and Dispose writes them all back.
        /// </summary>
        readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        public AdTests()
        {
            GameServer.Start();
            BannerView.Views.Clear();
            // The failure switches are static, so one set by an earlier test would otherwise make
            // this test's loads fail.
            BannerView.FailToLoad = WebViewObject.FailToLoad = ZucksJava.FailToLoad = false;
            // By default Unity Ads is ready and every video ends as Finished; the video test
            // changes both.
            Advertisement.Ready = true;
            Advertisement.Result = ShowResult.Finished;
            Advertisement.Shown.Clear();
            UnityAdsUtility.Release();
            // A tap in an earlier test leaves IsExclusion set, which would hold back the stage
            // select interstitial here.
            AdInterstitial.IsExclusion = false;
            NoSettings();
        }

        /// <summary>A fresh install: no cached settings file, none loaded.</summary>
        internal static void NoSettings()
        {
            // Deleting every cached .json in the shared cache folder makes the next load behave as
            // on a fresh install.
            foreach (var file in Directory.GetFiles(Application.temporaryCachePath, "*.json")) File.Delete(file);
            // Nulls every static non-public field of AdDataUtility whose type is in the AdData
            // namespace. Settings loaded by an earlier test are then read again from the cache or
            // the server instead of being reused.
            foreach (var f in typeof(AdDataUtility).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.FieldType.Namespace == "AdData") f.SetValue(null, null);
        }

        public override void Dispose()
        {
            // Each key gets back the value it had before this test's first Config of it, however
            // many times Config changed it.
            foreach (var s in settings) Setting(s.Key).SetValue(s.Value);
            base.Dispose();
        }

        /// <summary>
        /// Single throws when the key is missing or appears twice, so a misspelt key fails the test
        /// instead of changing nothing.
        /// </summary>
        static global::Act.Data Setting(string key) { return Act.Extensions.ActDataUtility.GetAssetData.GetDatas.Single(d => d.Key == key); }

        /// <summary>Sets an ActData value for this test.</summary>
        void Config(string key, string value)
        {
            // Only the first change of a key records its original value. A second Config of the
            // same key, as in the fallback and stage select tests, therefore still restores the
            // true starting value.
            if (!settings.ContainsKey(key)) settings[key] = Setting(key).Value;
            Setting(key).SetValue(value);
        }

        /// <summary>
        /// The server's own files under the test output folder. Tests compare the cache against
        /// them, and the file-list test rewrites jsoncheck.php and restores it in finally.
        /// </summary>
        static string Served(string file) { return Path.Combine(AppContext.BaseDirectory, "Server", "www", "whale", "json", file); }
        static string Cached(string name) { return Path.Combine(Application.temporaryCachePath, name + ".json"); }

        /// <summary>Puts a settings file in the cache as a finished download leaves it (the server's, or the text given).</summary>
        internal static void Cache(string name, string json = null) { File.WriteAllText(Cached(name), json ?? File.ReadAllText(Served(name + ".json"))); }

        /// <summary>
        /// Activating the component and running one frame lets its start-up work, such as building
        /// nend spots or loading an interstitial, happen before the test acts.
        /// </summary>
        static T Scene<T>() where T : Component
        {
            var c = Make<T>();
            c.gameObject.SetActive(true);
            Engine.Frame();
            return c;
        }

        /// <summary>
        /// Fails unless exactly one child web view has that name.
        /// </summary>
        static WebViewObject View(Component ad, string name) { return ad.GetComponentsInChildren<WebViewObject>().Single(v => v.name == name); }
        /// <summary>
        /// Includes calls made while the scene was starting, which is why some tests expect a load
        /// call before doing anything.
        /// </summary>
        static List<Engine.JavaCall> Java(string method) { return Engine.JavaCalls.Where(c => c.methodName == method).ToList(); }

        [Fact]
        public void SettingsDownloadIntoTheCacheAndASecondRunWithTheSameVersionReadsTheCache()
        {
            var host = Scene<AdHost>();
            bool done = false;
            // IDataDeserialize is itself a coroutine, so Run waits on it and then sets done, which
            // Until polls.
            IEnumerator Run() { yield return AdDataUtility.IDataDeserialize(); done = true; }
            host.StartCoroutine(Run());
            Assert.True(Until(() => done));
            // jsoncheck.php lists the settings names separated by commas; each one must reach the
            // cache as an exact copy of the server's name.json.
            var names = File.ReadAllText(Served("jsoncheck.php")).Split(',');
            Assert.Equal(9, names.Length);
            foreach (var name in names) Assert.Equal(File.ReadAllText(Served(name + ".json")), File.ReadAllText(Cached(name)));
            // The version kept in PlayerPrefs is the number adcheck.php serves. A second run with
            // this same stored version is expected to leave the files alone.
            Assert.Equal(int.Parse(File.ReadAllText(Served("adcheck.php"))), PlayerPrefs.GetInt("adcode_version"));

            // Unchanged write times after the second run show nothing was downloaded again. The
            // Zucks bottom frame ID still loads, this time from the cache.
            var written = names.Select(n => File.GetLastWriteTimeUtc(Cached(n))).ToList();
            done = false;
            host.StartCoroutine(Run());
            Assert.True(Until(() => done));
            Assert.Equal(written, names.Select(n => File.GetLastWriteTimeUtc(Cached(n))).ToList());
            Assert.Equal("_frame_bottom", AdDataUtility.ZucksData.BottomBanners[0].ID);
        }

        [Fact]
        public void ABundledFileListWithWindowsLineEndsIsCachedAndASecondRunDownloadsNothing()
        {
            // The shipped file list is replaced with CRLF lines while the server's list is
            // emptied, so the names can only come from the bundled list. A cached zucks.json equal
            // to the server's shows each name was read without its carriage return.
            var list = Path.Combine(Application.streamingAssetsPath, "json_files.data");
            var shipped = new[] { File.ReadAllText(list), File.ReadAllText(Served("jsoncheck.php")) };
            File.WriteAllText(list, "nend\r\nzucks\r\n");
            File.WriteAllText(Served("jsoncheck.php"), "");
            try
            {
                var host = Scene<AdHost>();
                bool done = false;
                IEnumerator Run() { yield return AdDataUtility.IDataDeserialize(); done = true; }
                host.StartCoroutine(Run());
                Assert.True(Until(() => done));
                Assert.Equal(File.ReadAllText(Served("zucks.json")), File.ReadAllText(Cached("zucks")));
                var written = File.GetLastWriteTimeUtc(Cached("nend"));
                done = false;
                host.StartCoroutine(Run());
                Assert.True(Until(() => done));
                Assert.Equal(written, File.GetLastWriteTimeUtc(Cached("nend")));
            }
            finally
            {
                // Both files are on disk and shared by every test, so they are put back even when
                // an assertion fails.
                File.WriteAllText(list, shipped[0]);
                File.WriteAllText(Served("jsoncheck.php"), shipped[1]);
            }
        }

        [Fact]
        public void BottomBannerShowsThroughTheNetworkTheSettingsNameAndReportsLoadsFailuresAndTapsThroughOnBannerEvent()
        {
            // bottom_bannermode chooses the network for the bottom slot; the cached zucks.json
            // supplies its frame ID, _frame_bottom.
            Config("bottom_bannermode", "zucks");
            Cache("zucks");
            var ad = Scene<GameAd>();
            Assert.Same(ad, Singleton<AdManager>.Instance);
            var events = new List<string>();
            ad.OnBannerEvent += (asp, state) => events.Add(asp + " " + state);
            ad.BannerShow("下段バナー");
            var show = Assert.Single(Java("showBanner"));
            // Zucks gets the frame ID and the centre and bottom positions as ints. The fourth
            // argument is the listener proxy, which the test invokes with onTapAd to act out a
            // tap.
            Assert.Equal(new object[] { "_frame_bottom", (int)PositionX.CENTER, (int)PositionY.BOTTOM }, show.args.Take(3));
            Assert.Equal(AdBannerType.Zucks, AdManager.BottomType);

            ((AndroidJavaProxy)show.args[3]).Invoke("onTapAd", new object[0]);
            // Hiding, then showing again with FailToLoad set, makes the new load fail, which is
            // reported as FAILD.
            ad.BannerHide();
            ZucksJava.FailToLoad = true;
            ad.BannerShow("下段バナー");
            Assert.Equal(new[] { "zucks LOAD_COMPLETE", "zucks CLICK", "zucks FAILD" }, events);
            // The tap counts as the player leaving the app, which holds back the stage select
            // interstitial.
            Assert.True(AdInterstitial.IsExclusion);
        }

        [Fact]
        public void ABannerFallsBackToTheNextNetworkOfSubBannerWhenItsOwnFails()
        {
            Config("bottom_bannermode", "zucks");
            Config("sub_banner", "zucks,webview,nend");
            // With _frame_bottom removed, Zucks has no bottom frame. Its own slot and the zucks
            // entry of sub_banner both fail, and the slot lands on webview.
            Cache("zucks", File.ReadAllText(Served("zucks.json")).Replace("_frame_bottom", ""));
            Cache("webview");
            var ad = Scene<AdManager>();
            ad.BannerShow("下段バナー");
            Assert.Equal(AdBannerType.WebView, AdManager.BottomType);
            var view = View(ad, "WebViewBottomBanner0");
            Assert.True(view.IsVisible);
            // Margins run left, top, right, bottom in pixels; a top margin of 910 with a bottom
            // margin of 0 puts the banner at the foot of the screen.
            Assert.Equal(new[] { 160, 910, 160, 0 }, view.Margins);
            // The failed Zucks slot never made a native showBanner call.
            Assert.Empty(Java("showBanner"));

            // With every backup failing too, the slot falls to nend, which is not set up.
            Engine.Reset();
            Config("sub_banner", "webview");
            File.Delete(Cached("webview"));
            // Deleting webview's cache file and nulling its loaded data means webview cannot load
            // either.
            typeof(AdDataUtility).GetField("webviewdata", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Scene<AdManager>();
            Assert.Equal(AdBannerType.Nend, AdManager.BottomType);
        }

        [Fact]
        public void RectangleShowsInTheMenuThroughItsOwnNetworkAndStaysDarkWhenAllFail()
        {
            Config("rectanglemode", "webview");
            Cache("webview");
            var ad = Scene<AdManager>();
            ad.RectangleShow("レクタングル");
            var view = View(ad, "WebViewRectan1");
            // The page loads asynchronously, so the test waits for page text before checking the
            // address.
            Assert.True(Until(() => view.Page != null));
            Assert.EndsWith("/whale/webview/rectangle.html", view.Url);
            Assert.True(view.IsVisible);
            // Equal side margins and equal top and bottom margins centre the rectangle on the
            // screen.
            Assert.Equal(new[] { 170, 355, 170, 355 }, view.Margins);
            ad.RectangleHide();
            Assert.False(view.IsVisible);

            Engine.Reset();
            Config("rectanglemode", "zucks");
            // None of zucks, nend or imobile has a cached settings file, so the own network and
            // both backups fail and the slot stays at None.
            Config("sub_rectan", "nend,imobile");
            Scene<AdManager>().RectanShow("レクタングル");
            Assert.Equal(AdBannerType.None, AdManager.RectanType);
        }

        [Fact]
        public void GoogleBannersAreBuiltOnTheirFirstShowWithTheTestDevices()
        {
            // admob.json gives the unit ID, and testdevice.json gives the device IDs sent with the
            // ad request.
            Config("bottom_bannermode", "admob");
            Cache("admob");
            Cache("testdevice");
            var ad = Scene<AdManager>();
            // Start-up builds no BannerView; the first show does.
            Assert.Empty(BannerView.Views);
            ad.BannerShow("下段バナー");
            var view = Assert.Single(BannerView.Views);
            Assert.Equal("ca-app-pub-0000000000000000/1000000001", view.AdUnitId);
            Assert.Equal(AdPosition.Bottom, view.Position);
            Assert.Equal(new[] { "TEST_DEVICE_ID" }, view.Request.TestDevices);
            Assert.True(view.IsLoaded && view.IsVisible);
            // A click on the Google banner counts as leaving the app, just like a Zucks tap.
            view.Click();
            Assert.True(AdInterstitial.IsExclusion);
            ad.BannerHide();
            Assert.False(view.IsVisible);
            ad.BannerShow("下段バナー");
            // Showing again reuses the same view instead of building a second one.
            Assert.Single(BannerView.Views);
            Assert.True(view.IsVisible);
            UnityEngine.Object.Destroy(ad.gameObject);
            // The frame lets the destruction take effect, and the ad then destroys its BannerView
            // too.
            Engine.Frame();
            Assert.True(view.IsDestroyed);
        }

        [Fact]
        public void WithAdsDisabledJapanStillGetsNendAndTheWorldGetsFluctOnFirstShow()
        {
            // With adoff, a Japanese system language still gets the five nend spots from
            // nend.json.
            Config("adenable", "adoff");
            Cache("nend");
            Cache("fluct");
            var ad = Scene<AdManager>();
            var nend = ad.GetComponentsInChildren<NendAdBanner_Custom>();
            Assert.Equal(new[] { "100001", "100002", "100003", "100004", "100005" }, nend.Select(b => b.SpotID));
            ad.BannerShow("下段バナー");
            // Only the second spot, the one the bottom banner uses, is shown.
            Assert.Equal(new[] { false, true, false, false, false }, nend.Select(b => b.IsShow));

            Engine.Reset();
            // English switches to the world set-up: no nend spots, and one fluct BannerView, made
            // only when the banner first shows.
            Engine.SetLanguage(SystemLanguage.English);
            ad = Scene<AdManager>();
            Assert.Empty(ad.GetComponentsInChildren<NendAdBanner_Custom>());
            ad.BannerShow("下段バナー");
            Assert.Equal("/1000/s_game.example_320x50_banner_1", Assert.Single(BannerView.Views).AdUnitId);
        }

        [Fact]
        public void ImobileSpotsShowAndHideWithTheirSpotDataAndOnlyATapReportsAClick()
        {
            Config("top_bannermode", "imobile");
            Config("rectanglemode", "imobile");
            Cache("imobile");
            var ad = Scene<AdManager>();
            var events = new List<string>();
            ad.OnBannerEvent += (asp, state) => events.Add(asp + " " + state);
            ad.BannerShow("上段バナー");
            ad.RectangleShow("レクタングル");
            var spots = ad.GetComponentsInChildren<Imobile.ImobileAdBanner>();
            Assert.Equal(new[] { "300001", "300002", "300003", "300004", "300005" }, spots.Select(b => b.SpotID));
            // The top banner shows the first spot and the rectangle shows the fourth; the other
            // spots stay hidden.
            Assert.Equal(new[] { true, false, false, true, false }, spots.Select(b => b.IsShow));
            // SpotDidShow reports BACKED but leaves IsExclusion alone. Only SpotDidClick sets it
            // and reports CLICK.
            spots[0].SpotDidShow("300001");
            Assert.False(AdInterstitial.IsExclusion);
            spots[0].SpotDidClick("300001");
            Assert.True(AdInterstitial.IsExclusion);
            Assert.Equal(new[] { "imobile BACKED", "imobile CLICK" }, events);
            ad.BannerHide();
            ad.RectangleHide();
            Assert.DoesNotContain(true, spots.Select(b => b.IsShow));
        }

        [Fact]
        public void WebViewHouseBannerIsSizedByTheScreensDensityLoadsItsPageAndATapOpensTheAddressOutside()
        {
            // A 1080 by 1920 screen at 480 dpi; the banner margins checked below follow from this
            // size and density.
            Engine.SetScreen(1080, 1920, 480f);
            Config("top_bannermode", "webview");
            Config("rectanglemode", "zucks");
            Cache("webview");
            Cache("zucks");
            // Make is used here instead of Scene, so the event handler is attached before the
            // first frame runs.
            var ad = Make<AdManager>();
            var events = new List<string>();
            ad.OnBannerEvent += (asp, state) => events.Add(asp + " " + state);
            ad.gameObject.SetActive(true);
            Engine.Frame();
            ad.BannerShow("上段バナー");
            var view = View(ad, "WebViewTopBanner0");
            // Waiting for the first event lets the page load, which reports LOAD_COMPLETE.
            Assert.True(Until(() => events.Count > 0));
            Assert.Contains("<div id=\"banner\">", view.Page);
            // A top margin of 0 and a bottom margin of 1770 out of 1920 leave a strip 150 pixels
            // tall at the top. Margins of 60 on each side leave it 960 pixels wide.
            Assert.Equal(new[] { 60, 0, 60, 1770 }, view.Margins);
            // The page calls back with an address; the ad opens it outside the game, reports CLICK
            // and sets IsExclusion.
            view.CallFromJS("https://store.example/app");
            Assert.Equal(new[] { "https://store.example/app" }, Engine.OpenedURLs);
            Assert.Equal(new[] { "webview LOAD_COMPLETE", "webview CLICK" }, events);
            Assert.True(AdInterstitial.IsExclusion);
        }

        [Fact]
        public void EnteringStageSelectShowsTheInterstitialAtItsRate()
        {
            Cache("zucks");
            Scene<AdInterstitial>();
            // Java calls are not cleared between the two rounds. Exactly one showInterstitial
            // after each round therefore means rate 100 showed it and rate 0 did not.
            foreach (var rate in new[] { "100", "0" })
            {
                Config("stselect_showrate", rate);
                var select = Make<UI.StageSelect.UIStageSelectUGUI>();
                // The stage select gets an empty level button list in place of its scene's
                // buttons.
                Set(select, "buttons", new UI.StageSelect.UIStageLevelUGUIList());
                select.gameObject.SetActive(true);
                // One second of play gives the stage select time to decide whether to show the
                // interstitial.
                Engine.Run(1f);
                Assert.Single(Java("showInterstitial"));
            }
        }

        [Fact]
        public void StageSelectInterstitialShowsOnlyWhileThePlayerHasNotLeftTheApp()
        {
            Cache("zucks");
            var ads = Scene<AdInterstitial>();
            // Starting AdInterstitial with zucks.json cached loads the Zucks interstitial for
            // _frame_interstitial straight away.
            Assert.Equal("_frame_interstitial", Assert.Single(Java("loadInterstitial")).args[0]);
            // While IsExclusion is true, as after an ad tap, StageSelectAdShow shows nothing.
            AdInterstitial.IsExclusion = true;
            AdInterstitial.Instance.StageSelectAdShow();
            Assert.Empty(Java("showInterstitial"));
            AdInterstitial.IsExclusion = false;
            AdInterstitial.Instance.StageSelectAdShow();
            Assert.Single(Java("showInterstitial"));
        }

        [Fact]
        public void ZucksInterstitialShowsAndLoadsTheNextWhenClosed()
        {
            Cache("zucks");
            var zucks = Scene<Zucks.ZucksAdInterstitial>();
            var events = new List<string>();
            zucks.OnShow += (s, e) => events.Add("show");
            zucks.OnShowFailed += (s, e) => events.Add("show failed");
            zucks.OnClose += (s, e) => events.Add("close");
            // Init with the Zucks settings' interstitial data makes the first loadInterstitial
            // call.
            zucks.Init(AdDataUtility.ZucksData.Inste);
            zucks.Show();
            // Dismiss reports close and loads the next ad, which is the second load call, so Show
            // works again.
            zucks.Dismiss();
            zucks.Show();
            Assert.Equal(new[] { "show", "close", "show" }, events);
            Assert.Equal(2, Java("loadInterstitial").Count);
            // With loads now failing, the load after this Dismiss fails, and the next Show reports
            // show failed instead of showing.
            ZucksJava.FailToLoad = true;
            zucks.Dismiss();
            zucks.Show();
            Assert.Equal("show failed", events.Last());
        }

        [Fact]
        public void ActPackageLoadsThisPlayersPageAndShowsItOnceLoaded()
        {
            // The player's ID comes from this PlayerPrefs key and is sent as unique_id.
            PlayerPrefs.SetString("クッキー", "player-1");
            var pack = Make<ActPackage>();
            Set(pack, "canvas", pack.gameObject.AddComponent<Canvas>());
            Set(pack, "close", pack.gameObject.AddComponent<CanvasGroup>());
            pack.gameObject.SetActive(true);
            Config("actadrate", "10");
            // An actadrate of 10 lets EnableDisplay return true; the value 1 at the end makes it
            // false.
            Assert.True(pack.EnableDisplay());
            pack.Load();
            var view = pack.GetComponent<WebViewObject>();
            Assert.Equal("https://game-server.example/api/escape/actpackage.php?fid=10226&os=android&version=101&unique_id=player-1", view.Url);
            Assert.Equal(new[] { 200, 300, 200, 300 }, view.Margins);
            // Show does nothing before the page has loaded; once it has, the same call shows it.
            pack.Show();
            Assert.False(pack.IsShow);
            Assert.True(Until(() => view.Page != null));
            pack.Show();
            Assert.True(pack.IsShow && view.IsVisible);
            Assert.Contains("actpackage", view.Page);

            Config("actadrate", "1");
            Assert.False(pack.EnableDisplay());
        }

        [Fact]
        public void CrewAdShowsItsPageOnceLoaded()
        {
            var data = new AdData.CrewData();
            // The and field, set by reflection, holds the page address the crew ad loads.
            Set(data, "and", "https://game-server.example/whale/webview/banner.html");
            var crew = Scene<CrewAd>();
            bool loaded = false;
            crew.OnLoaded += (ok, message) => loaded = ok;
            crew.Init(data);
            crew.Show();
            // Until OnLoaded reports success, Show leaves the ad hidden.
            Assert.False(crew.IsShow);
            Assert.True(Until(() => loaded));
            crew.Show();
            var view = crew.GetComponent<WebViewObject>();
            Assert.True(crew.IsShow && view.IsVisible);
            // Zero margins let the web view fill the screen.
            Assert.Equal(new[] { 0, 0, 0, 0 }, view.Margins);
        }

        [Fact]
        public void UnityAdsVideoReportsHowThePlayerEndedIt()
        {
            var ends = new List<string>();
            UnityAdsUtility.OnFinished += () => ends.Add("finished");
            UnityAdsUtility.OnSkipped += () => ends.Add("skipped");
            UnityAdsUtility.OnFailed += () => ends.Add("failed");
            // The rewarded show asks for the rewardedVideo placement and, with the Finished
            // result, raises OnFinished.
            Assert.True(UnityAdsUtility.UnityAdsShow_Rewarded());
            Advertisement.Result = ShowResult.Skipped;
            // The plain show passes no placement, so it is recorded as null.
            Assert.True(UnityAdsUtility.UnityAdsShow());
            Advertisement.Ready = false;
            // When Unity Ads is not ready, the show returns false, requests nothing and raises no
            // event, not even OnFailed.
            Assert.False(UnityAdsUtility.UnityAdsShow());
            Assert.Equal(new[] { "rewardedVideo", null }, Advertisement.Shown);
            Assert.Equal(new[] { "finished", "skipped" }, ends);
        }

        [Fact]
        public void PlayersOutsideJapanGetTheWorldNetworksUnlessWorldIsAdIsOff()
        {
            Engine.SetLanguage(SystemLanguage.English);
            Config("bottom_bannermode", "zucks");
            // Outside Japan, world_bottom_bannermode takes the place of bottom_bannermode.
            Config("world_bottom_bannermode", "admob");
            var ad = Scene<AdManager>();
            Assert.Equal(AdBannerType.Admob, AdManager.BottomType);
            Config("worldisad", "off");
            // Init is run again by hand, so the changed worldisad is read without building a new
            // scene; with it off, the Japanese setting applies.
            ad.Init();
            Assert.Equal(AdBannerType.Zucks, AdManager.BottomType);
        }
    }
}
