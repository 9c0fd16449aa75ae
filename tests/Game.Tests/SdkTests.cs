/*
 * Checks analytics and ads by running game or "ads" scenes, capturing console output, and matching
 * lines that start with "Amplitude" or counting fixed phrases. Log swaps Console.Out for a
 * StringWriter around an action, Lines keeps whole lines by prefix, and Count counts occurrences
 * of a phrase. Shared process state such as Application.version, PlayerPrefs, the Amplitude
 * opt-out and the static token table is changed inside try blocks and put back in finally, so one
 * test cannot leak into the next. Host.Run and Host.Frame advance time so loads, callbacks and
 * reloads can finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreScripts;
using CoreScripts.PlayerData;
using Dordevel;
using Dordevel.IDChecker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests
    {
        /// <summary>
        /// What the action writes to the console (Debug and the Amplitude stand-in write there).
        /// </summary>
        private static string Log(Action action)
        {
            var console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a throwing action does not leave later output going into
                // this writer.
                Console.SetOut(console);
            }

            return writer.ToString();
        }

        /// <summary>
        /// Lines come back in the order they were written, which the tests compare exactly.
        /// </summary>
        private static string[] Lines(string log, string start) =>
            log.Split(Environment.NewLine).Where(x => x.StartsWith(start)).ToArray();

        /// <summary>
        /// Split gives one more part than there are matches: "a x b x" split on "x" has three
        /// parts, so the count is two.
        /// </summary>
        private static int Count(string log, string text) => log.Split(text).Length - 1;

        [Fact]
        public void TheGameLogsALevelUpAndReportsANewHeroAndANewLocation()
        {
            using var scene = new GameScene();
            // The level-up, opening the crate at Place1, dragging it onto Place0 and moving to the
            // next location log exactly these three Amplitude events, in this order.
            string log = Log(() =>
            {
                PlayerData.DataResources.AddDeliveries(Balance.GetTargetDeliveriesForNextLevel(1));
                scene.Click("Shipyard/Place1");
                scene.Drag("Shipyard/Place1", "Shipyard/Place0");
                PlayerData.DataSpace.GoToNextLocation();
            });

            Assert.Equal(new[]
            {
                "Amplitude event: player_level {level: 2}",
                "Amplitude event: Open creature_1 {}",
                "Amplitude event: location_opened {p2: 1}"
            }, Lines(log, "Amplitude"));
        }

        [Fact]
        public void EventsReachOnlyTheirNetworkAndANonLegalVersionDropsOnlyStringEvents()
        {
            using var scene = new GameScene("ads");
            var plugin = DordevelLocator.getPlugin();
            scene.Find("SDK").GetComponent<AnalyticsManager>().SetValues();
            string version = Application.version;
            string log;
            try
            {
                log = Log(() =>
                {
                    // e2 goes to Facebook only, so it leaves no Amplitude line.
                    plugin.SendEvent("e1", AnalyticsNetwork.Amplitude);
                    plugin.SendEvent("e2", AnalyticsNetwork.Facebook);
                    // No network: AnalyticsManager's default, Amplitude.
                    plugin.SendEvent("e3", "v");
                    // The Dordevel wrapper hands the flattened dictionary to the plugin, with no network.
                    plugin.SendEvent("e4", new Dictionary<string, object> { { "a", 1 }, { "b", null } }, AnalyticsNetwork.Dordevel);
                    // The level and reward helpers are sent under derived names such as
                    // ReachLevel_3 and RequestReward_coins.
                    plugin.SendEventLevelReached(3);
                    plugin.SendEventRewardRequested("coins");
                    plugin.SendEventRewardReceived("coins");
                    // From here the version is 0.9: the plain SendEvent calls e5 and e6 log
                    // nothing, while forced e7 and e8 and the dictionary call e9 still reach
                    // Amplitude.
                    Application.version = "0.9";
                    plugin.SendEvent("e5", "v", AnalyticsNetwork.Amplitude);
                    plugin.SendEvent("e6");
                    plugin.SendEventForced("e7", "v", AnalyticsNetwork.Amplitude);
                    plugin.SendEventForced("e8");
                    plugin.SendEvent("e9", new Dictionary<string, object>(), AnalyticsNetwork.Amplitude);
                });
            }
            finally
            {
                // Application.version is shared by every test in the process, so it is restored
                // even if sending throws.
                Application.version = version;
            }

            // e4's dictionary is flattened into "a: 1; b: ; ", with the null value as empty text.
            Assert.Equal(new[]
            {
                "Amplitude event: e1 {}",
                "Amplitude event: e3 {p2: v}",
                "Amplitude event: e4 {p2: a: 1; b: ; }",
                "Amplitude event: ReachLevel_3 {}",
                "Amplitude event: RequestReward_coins {}",
                "Amplitude event: ReceiveReward_coins {}",
                "Amplitude event: e7 {p2: v}",
                "Amplitude event: e8 {}",
                "Amplitude event: e9 {}"
            }, Lines(log, "Amplitude"));
        }

        [Fact]
        public void AmplitudeIsInitialisedOncePerIdWithOptOutFromConsent()
        {
            using var scene = new GameScene("ads");
            var loader = new AnalyticsLoader();
            string log;
            try
            {
                log = Log(() =>
                {
                    // PersonalizedAds 0 makes id1's init set opt-out True, the repeated id1 init
                    // logs nothing, and PersonalizedAds 1 makes id2's init set opt-out False.
                    PlayerPrefs.SetInt("Dordevel_PersonalizedAds", 0);
                    loader.InitAmplitude("id1");
                    loader.InitAmplitude("id1");
                    PlayerPrefs.SetInt("Dordevel_PersonalizedAds", 1);
                    loader.InitAmplitude("id2");
                });
            }
            finally
            {
                // Amplitude.Instance outlives the test, so the opt-out set for id1 is cleared.
                Amplitude.Instance.setOptOut(false);
            }

            Assert.Equal(new[] { "Init amplitude id1, set optOut=True" }, Lines(log, "Init amplitude id1"));
            Assert.Equal(new[] { "Init amplitude id2, set optOut=False" }, Lines(log, "Init amplitude id2"));
        }

        [Fact]
        public void AdsLoadShowCallBackAndReloadInASecondSceneOfTheProcess()
        {
            using var scene = new GameScene("ads");
            // Lets the first scene start its ad networks before the restart.
            Host.Run(0.1f);
            // The networks outlive the scene: a second Init must not add their SDK handlers again.
            scene.Restart("ads");
            var plugin = DordevelLocator.getPlugin();
            // A further 0.1 s is enough for both ad types to load in the second scene.
            Host.Run(0.1f);
            Assert.True(plugin.IsInterstitialLoaded);
            Assert.True(plugin.IsRewardedVideoLoaded);

            string log = Log(() =>
            {
                // One show must log exactly one show and one new load, and the interstitial is
                // ready again within 0.1 s.
                plugin.ShowInterstitial();
                Host.Run(0.1f);
            });
            Assert.Equal(1, Count(log, "interstitial show"));
            Assert.Equal(1, Count(log, "interstitial ads begin to load"));
            Assert.True(plugin.IsInterstitialLoaded);

            var calls = new List<string>();
            // Frames run until both callbacks fire or ten frames pass; they must fire as reward,
            // then close.
            plugin.ShowRewardedVideoAd(() => calls.Add("reward"), () => calls.Add("close"));
            Assert.True(plugin.IsRewardedVideoShowing);
            for (int i = 0; i < 10 && calls.Count < 2; i++)
            {
                Host.Frame();
            }

            Assert.Equal(new[] { "reward", "close" }, calls);
            Assert.False(plugin.IsRewardedVideoShowing);
            // Reloading: none is ready, so only onClose runs, at once.
            Assert.False(plugin.IsRewardedVideoLoaded);
            plugin.ShowRewardedVideoAd(() => calls.Add("reward"), () => calls.Add("none"));
            Assert.Equal(new[] { "reward", "close", "none" }, calls);
            // Another 0.1 s brings a new rewarded ad.
            Host.Run(0.1f);
            Assert.True(plugin.IsRewardedVideoLoaded);

            // After DisableAds a show request logs no interstitial show.
            plugin.DisableAds();
            Assert.Equal(0, Count(Log(() => plugin.ShowInterstitial()), "interstitial show"));
        }

        [Fact]
        public void AnEmptyAdUnitDisablesOnlyItsTypeWhichIsNeverRequested()
        {
            using var scene = new GameScene("ads");
            Host.Run(0.1f);
            // A token is fetched before the private static table is read, and the table is copied
            // so it can be rebuilt in finally.
            DordevelIDChecker.GetTokenByType(TokenType.Amplitude);
            var tokens = (Dictionary<string, string>)typeof(DordevelIDChecker)
                .GetField("tokens", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var saved = new Dictionary<string, string>(tokens);
            var network = new MopubNetwork();
            int rewards = 0, closes = 0;
            try
            {
                // An empty interstitial id and a non-empty rewarded id, in force only while the
                // network initialises and begins loading.
                tokens["Mopub_interstitial"] = "";
                tokens["Mopub_rewarded"] = "sdk-tests-rewarded";
                network.OnInitInterstitial();
                network.OnInitRewarded(() => rewards++, () => closes++);
                network.OnBeginLoadInterstitial();
                network.OnBeginLoadRewarded();
            }
            finally
            {
                // The table is static and used by later tests, so it is cleared and refilled in
                // place from the copy.
                tokens.Clear();
                foreach (var token in saved)
                {
                    tokens.Add(token.Key, token.Value);
                }
            }

            // The SDK starts on the rewarded path, and the disabled interstitial is never requested.
            Assert.Equal(0, Count(Log(() => Host.Run(30.2f)), "interstitial ads failed to load"));
            // Only the interstitial is disabled: the rewarded type stays enabled and is ready
            // after the 30.2 s run.
            Assert.False(network.IsInterstitialEnabled());
            Assert.False(network.IsInterstitialReady());
            Assert.True(network.IsRewardedEnabled());
            Assert.True(network.IsRewardedReady());

            // One show gives exactly one reward and one close, and another rewarded ad is ready
            // 0.1 s later.
            network.ShowRewarded();
            Host.Run(0.1f);
            Assert.Equal((1, 1), (rewards, closes));
            Assert.True(network.IsRewardedReady());

            // MoPub has no native ads, nor has Dordevel's own network: both fall back to the dummy.
            Assert.IsType<DummyNetwork>(network.GetNative());
            Assert.IsType<DummyNetwork>(NetworksFactory.GetWrapperFor(AdNetwork.DordevelAds).GetRewarded());
        }

        [Fact]
        public void EachButtonOfTheExampleSceneDoesWhatItsMethodSays()
        {
            using var scene = new GameScene("ads");
            Host.Run(0.1f);
            string log = Log(() =>
            {
                // The buttons of the AdsExample panel are clicked by name; their output is checked
                // in the log and in its Text label.
                scene.Click("AdsExample/CheckInterstitialReady");
                scene.Click("AdsExample/ShowAd");
                scene.Click("AdsExample/ShowUnity");
                Host.Run(0.1f);
            });
            Assert.Contains("CheckInterstitialReady: True", log);
            Assert.Contains("Rewarded!", log);
            Assert.Contains("On reward closed", log);
            Assert.Equal("Rewarded!", scene.Text("AdsExample/Text"));

            scene.Click("AdsExample/ShowUnits");
            // ShowUnits writes each Mopub ad unit id followed by =$0, one per line.
            Assert.Equal(DordevelIDChecker.GetTokenByType(TokenType.Mopub_interstitial) + "=$0" + Environment.NewLine +
                         DordevelIDChecker.GetTokenByType(TokenType.Mopub_rewarded) + "=$0", scene.Text("AdsExample/Text"));

            // SendEvent logs five Amplitude events named test1, one of them with four string
            // parameters p2 to p5.
            log = Log(() => scene.Click("AdsExample/SendEvent"));
            Assert.Equal(5, Lines(log, "Amplitude event: test1").Length);
            Assert.Contains("Amplitude event: test1 {p2: test2, p3: test3, p4: test4, p5: test5}", log);
            Assert.Equal("Events sent", scene.Text("AdsExample/Text"));

            // The user ids are shown twice to check the text does not change.
            scene.Click("AdsExample/ShowUserIds");
            string ids = scene.Text("AdsExample/Text");
            Assert.StartsWith("UserId: ", ids);
            scene.Click("AdsExample/ShowUserIds");
            Assert.Equal(ids, scene.Text("AdsExample/Text"));

            log = Log(() =>
            {
                // No native ad exists, so the log holds "No native :(" and no Error, the text
                // clears, and after LoadScene there is exactly one AdsExample root.
                scene.Click("AdsExample/LoadButton");
                scene.Click("AdsExample/RunButtonAction");
                scene.Click("AdsExample/LoadScene");
                Host.Run(1);
            });
            Assert.Contains("No native :(", log);
            Assert.DoesNotContain("Error", log);
            Assert.Equal("", scene.Text("AdsExample/Text"));
            Assert.Single(Host.Roots, x => x.name == "AdsExample");

            // The second scene's buttons, and the id kept by PlayerPrefs through a new start.
            scene.Click("AdsExample/SendEvent");
            Assert.Equal("Events sent", scene.Text("AdsExample/Text"));
            scene.Click("AdsExample/ShowUserIds");
            Assert.Equal(ids, scene.Text("AdsExample/Text"));
            scene.Restart("ads");
            scene.Click("AdsExample/ShowUserIds");
            Assert.Equal(ids, scene.Text("AdsExample/Text"));
        }
    }
}
