/*
 * Fronts the ad networks and analytics for the game. Init must run before any show: it builds one
 * array per ad type from the SDK settings queues, registers each network's callbacks and starts
 * loading. Before Init every array is empty, so ready checks are false, interstitial and native
 * shows do nothing, and a rewarded show only runs onClose. A rewarded show keeps its two callbacks
 * in fields until the network reports close. The player's ad consent and a generated user id are
 * kept in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// The SDK's scene object, with an AnalyticsManager on the same GameObject. Each show goes to the
    /// first ready network of its settings queue; analytics go to the AnalyticsManager, and a call
    /// that names no network goes to its default, Amplitude.
    /// </summary>
    public class DordevelAds : MonoBehaviour, IDordevel
    {
        private const string PersonalizedAdsKey = "Dordevel_PersonalizedAds";
        /// <summary>
        /// PlayerPrefs keys; changing either loses the consent or user id already stored on a
        /// device.
        /// </summary>
        private const string UserIdKey = "Dordevel_UserId";

        // The networks live as long as the app and add their SDK handlers at each begin-load, so
        // they begin to load once, at the first Init of the process.
        private static bool isLoadingBegun;

        /// <summary>
        /// These start as empty arrays rather than null, so the ready checks and shows below work
        /// before Init and simply find no network.
        /// </summary>
        private INetworkInterstitial[] interstitials = new INetworkInterstitial[0];
        private INetworkRewarded[] rewardeds = new INetworkRewarded[0];
        private INetworkNative[] natives = new INetworkNative[0];
        private bool isAdsDisabled;
        /// <summary>
        /// Callbacks of the rewarded ad now showing; a second show before the close replaces this
        /// pair.
        /// </summary>
        private Action onWatchCompleted;
        private Action onClose;

        public bool IsInterstitialLoaded => interstitials.Any(x => x.IsInterstitialReady());

        public bool IsRewardedVideoLoaded => rewardeds.Any(x => x.IsRewardedReady());

        /// <summary>
        /// Set only when an ad was actually handed to a network; cleared in OnRewardedClosed, so it
        /// stays true until the network calls back.
        /// </summary>
        public bool IsRewardedVideoShowing { get; private set; }

        /// <summary>
        /// The player's consent, kept in PlayerPrefs under "Dordevel_PersonalizedAds" (1 by default).
        /// </summary>
        public bool CanShowPersonalizedAds => PlayerPrefs.GetInt(PersonalizedAdsKey, 1) == 1;

        /// <summary>
        /// Looked up with GetComponent on each use, so an AnalyticsManager must sit on this same
        /// GameObject whenever Init or any analytics call runs.
        /// </summary>
        private AnalyticsManager Analytics => GetComponent<AnalyticsManager>();

        public GameObject GetGameObject() => gameObject;

        /// <summary>
        /// Calling Init again rebuilds the arrays and runs each network's init hook again; only the
        /// begin-load step is guarded.
        /// </summary>
        public void Init()
        {
            Analytics.SetValues();
            // Select and ToArray keep the settings queue order, and that order is the priority
            // FirstOrDefault uses in the show methods.
            interstitials = SettingsSDK.GetInterstitialNetworksQueue().Select(x => NetworksFactory.GetWrapperFor(x).GetInterstitial()).ToArray();
            rewardeds = SettingsSDK.GetRewardedNetworksQueue().Select(x => NetworksFactory.GetWrapperFor(x).GetRewarded()).ToArray();
            natives = SettingsSDK.GetNativeNetworksQueue().Select(x => NetworksFactory.GetWrapperFor(x).GetNative()).ToArray();
            foreach (var network in interstitials)
            {
                network.OnInitInterstitial();
            }

            foreach (var network in rewardeds)
            {
                // Every rewarded network gets the same two handlers, so whichever network shows
                // the ad routes its reward and close into this object's stored callbacks.
                network.OnInitRewarded(OnRewardedCompleted, OnRewardedClosed);
            }

            foreach (var network in natives)
            {
                network.OnInitNative();
                // Natives start loading on every Init, unlike interstitials and rewarded ads,
                // whose loading is guarded below.
                network.LoadNative();
            }

            if (!isLoadingBegun)
            {
                isLoadingBegun = true;
                foreach (var network in interstitials)
                {
                    network.OnBeginLoadInterstitial();
                }

                foreach (var network in rewardeds)
                {
                    network.OnBeginLoadRewarded();
                }
            }
        }

        /// <summary>
        /// Stops interstitials; rewarded ads, which the player asks for, still show.
        /// </summary>
        public void DisableAds()
        {
            isAdsDisabled = true;
        }

        public void ShowInterstitial()
        {
            var network = interstitials.FirstOrDefault(x => x.IsInterstitialReady());
            // With ads disabled, or with no ready network, the call returns silently and the
            // caller is not told.
            if (!isAdsDisabled && network != null)
            {
                network.ShowInterstitial();
            }
        }

        /// <summary>
        /// onWatchCompleted runs when the reward is granted, onClose when the ad closes; with no ad
        /// ready, only onClose runs, at once.
        /// </summary>
        public void ShowRewardedVideoAd(Action onWatchCompleted, Action onClose = null)
        {
            var network = rewardeds.FirstOrDefault(x => x.IsRewardedReady());
            // No ready network: the stored callbacks and IsRewardedVideoShowing are left as they
            // were.
            if (network == null)
            {
                onClose?.Invoke();
                return;
            }

            // The callbacks are stored before ShowRewarded, so a network that calls back during
            // the show call itself still finds them.
            this.onWatchCompleted = onWatchCompleted;
            this.onClose = onClose;
            IsRewardedVideoShowing = true;
            network.ShowRewarded();
        }

        private void OnRewardedCompleted()
        {
            // Leaves both callbacks in place; they are cleared only on close.
            onWatchCompleted?.Invoke();
        }

        private void OnRewardedClosed()
        {
            // The callback is copied and the fields cleared before it runs, so an onClose that
            // starts another rewarded show keeps its new callbacks instead of having them wiped
            // afterwards.
            var callback = onClose;
            onWatchCompleted = onClose = null;
            IsRewardedVideoShowing = false;
            callback?.Invoke();
        }

        /// <summary>
        /// The first loaded native ad on the icon and label: its click action, or null when none is loaded.
        /// </summary>
        public Action ShowNativeOn(Image icon, Text label)
        {
            // The null-conditional skips ShowNative when no native in the queue is loaded.
            return natives.FirstOrDefault(x => x.IsNativeLoaded())?.ShowNative(icon, label);
        }

        public void ExecuteWithDelay(float delay, Action callback)
        {
            // Runs the callback once after delay seconds of scaled game time, through a coroutine
            // on this component; if the GameObject is disabled or destroyed first, the coroutine
            // stops and the callback never runs.
            StartCoroutine(ExecuteAfter(delay, callback));
        }

        private IEnumerator ExecuteAfter(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            callback();
        }

        /// <summary>
        /// The user id, made once and kept in PlayerPrefs under "Dordevel_UserId".
        /// </summary>
        public string GetUserIds()
        {
            // The id is a GUID in "N" format, 32 hex digits with no hyphens, made on the first
            // call and read back on every later one.
            if (!PlayerPrefs.HasKey(UserIdKey))
            {
                PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString("N"));
            }

            // The returned string carries a fixed "UserId: " label in front of the id.
            return "UserId: " + PlayerPrefs.GetString(UserIdKey);
        }

        private static AnalyticsNetwork[] OrDefault(AnalyticsNetwork[] targetNetworks)
        {
            return targetNetworks.Length == 0 ? new[] { AnalyticsNetwork.Amplitude } : targetNetworks;
        }

        public void SendSessionStart(Dictionary<string, object> dict) => Analytics.SessionStart(dict);

        public void setUserProperties(Dictionary<string, object> dict) => Analytics.setUserProperties(dict);

        public void SendEvent(string name, Dictionary<string, object> dict, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEvent(name, dict, targetNetwork);

        /// <summary>
        /// C# picks the single-network overload whenever exactly one network is named, so only
        /// these params overloads can see an empty list and need OrDefault.
        /// </summary>
        public void SendEvent(string name, Dictionary<string, object> dict, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(name, dict, OrDefault(targetNetworks));

        public void SendEvent(string p1, AnalyticsNetwork targetNetwork) => Analytics.SendEvent(p1, targetNetwork);

        public void SendEvent(string p1, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(p1, OrDefault(targetNetworks));

        public void SendEvent(string p1, string p2, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEvent(p1, p2, targetNetwork);

        public void SendEvent(string p1, string p2, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(p1, p2, OrDefault(targetNetworks));

        public void SendEvent(string p1, string p2, string p3, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEvent(p1, p2, p3, targetNetwork);

        public void SendEvent(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(p1, p2, p3, OrDefault(targetNetworks));

        public void SendEvent(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEvent(p1, p2, p3, p4, targetNetwork);

        public void SendEvent(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(p1, p2, p3, p4, OrDefault(targetNetworks));

        public void SendEvent(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEvent(p1, p2, p3, p4, p5, targetNetwork);

        public void SendEvent(string p1, string p2, string p3, string p4, string p5, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEvent(p1, p2, p3, p4, p5, OrDefault(targetNetworks));

        /// <summary>
        /// Forced sends go to separate AnalyticsManager methods, and this dictionary variant takes
        /// no target network at all.
        /// </summary>
        public void SendEventForced(string name, Dictionary<string, object> dict) => Analytics.SendEventForced(name, dict);

        public void SendEventForced(string p1, AnalyticsNetwork targetNetwork) => Analytics.SendEventForced(p1, targetNetwork);

        public void SendEventForced(string p1, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEventForced(p1, OrDefault(targetNetworks));

        public void SendEventForced(string p1, string p2, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEventForced(p1, p2, targetNetwork);

        public void SendEventForced(string p1, string p2, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEventForced(p1, p2, OrDefault(targetNetworks));

        public void SendEventForced(string p1, string p2, string p3, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEventForced(p1, p2, p3, targetNetwork);

        public void SendEventForced(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEventForced(p1, p2, p3, OrDefault(targetNetworks));

        public void SendEventForced(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEventForced(p1, p2, p3, p4, targetNetwork);

        public void SendEventForced(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEventForced(p1, p2, p3, p4, OrDefault(targetNetworks));

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork) =>
            Analytics.SendEventForced(p1, p2, p3, p4, p5, targetNetwork);

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5, params AnalyticsNetwork[] targetNetworks) =>
            Analytics.SendEventForced(p1, p2, p3, p4, p5, OrDefault(targetNetworks));

        /// <summary>
        /// These typed events forward one value to dedicated AnalyticsManager methods, with no
        /// network choice at this level.
        /// </summary>
        public void SendEventLevelReached(int levelIndex) => Analytics.LevelReached(levelIndex);

        public void SendEventRewardRequested(string rewardType) => Analytics.RewardRequested(rewardType);

        public void SendEventRewardReceived(string rewardType) => Analytics.RewardReceived(rewardType);

        public void SendEventNewCreatureWasOpened(string creatureInfo) => Analytics.NewCreatureWasOpened(creatureInfo);
    }
}
