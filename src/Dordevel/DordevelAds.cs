using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// The SDK's scene object, with an AnalyticsManager on the same GameObject. Ads go to the
    /// networks of the settings' queues, each show to the first network in its queue that is ready;
    /// analytics go to the AnalyticsManager.
    /// </summary>
    public class DordevelAds : MonoBehaviour, IDordevel
    {
        private const string PersonalizedAdsKey = "Dordevel_PersonalizedAds";
        private const string UserIdKey = "Dordevel_UserId";

        // The networks live for the app's lifetime and add their SDK handlers on each begin-load,
        // so each begins to load once, whichever DordevelAds inits it.
        private static readonly HashSet<INetworkInterstitial> loadingInterstitials = new HashSet<INetworkInterstitial>();
        private static readonly HashSet<INetworkRewarded> loadingRewarded = new HashSet<INetworkRewarded>();

        private readonly List<INetworkInterstitial> interstitialNetworks = new List<INetworkInterstitial>();
        private readonly List<INetworkRewarded> rewardedNetworks = new List<INetworkRewarded>();
        private readonly List<INetworkNative> nativeNetworks = new List<INetworkNative>();

        private AnalyticsManager analyticsManager;
        private bool isInited;
        private bool isAdsDisabled;
        private Action onWatchCompleted;
        private Action onClose;

        public bool IsInterstitialLoaded
        {
            get { return interstitialNetworks.Exists(network => network.IsInterstitialReady()); }
        }

        public bool IsRewardedVideoLoaded
        {
            get { return rewardedNetworks.Exists(network => network.IsRewardedReady()); }
        }

        public bool IsRewardedVideoShowing { get; private set; }

        /// <summary>
        /// The player's consent, kept in PlayerPrefs under "Dordevel_PersonalizedAds" (1 by default).
        /// </summary>
        public bool CanShowPersonalizedAds
        {
            get { return PlayerPrefs.GetInt(PersonalizedAdsKey, 1) == 1; }
        }

        private AnalyticsManager Analytics
        {
            get
            {
                if (analyticsManager == null)
                {
                    analyticsManager = GetComponent<AnalyticsManager>();
                }

                return analyticsManager;
            }
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        /// <summary>
        /// Sets up the analytics wrappers and the ad networks of the settings' queues; a second
        /// call does nothing.
        /// </summary>
        public void Init()
        {
            if (isInited)
            {
                return;
            }

            isInited = true;
            Analytics.SetValues();

            foreach (AdNetwork network in SettingsSDK.GetInterstitialNetworksQueue())
            {
                var interstitial = NetworksFactory.GetWrapperFor(network).GetInterstitial();
                interstitial.OnInitInterstitial();
                if (loadingInterstitials.Add(interstitial))
                {
                    interstitial.OnBeginLoadInterstitial();
                }

                interstitialNetworks.Add(interstitial);
            }

            foreach (AdNetwork network in SettingsSDK.GetRewardedNetworksQueue())
            {
                var rewarded = NetworksFactory.GetWrapperFor(network).GetRewarded();
                rewarded.OnInitRewarded(OnRewardedCompleted, OnRewardedClosed);
                if (loadingRewarded.Add(rewarded))
                {
                    rewarded.OnBeginLoadRewarded();
                }

                rewardedNetworks.Add(rewarded);
            }

            foreach (AdNetwork network in SettingsSDK.GetNativeNetworksQueue())
            {
                var native = NetworksFactory.GetWrapperFor(network).GetNative();
                native.OnInitNative();
                native.LoadNative();
                nativeNetworks.Add(native);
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
            if (isAdsDisabled)
            {
                return;
            }

            var network = interstitialNetworks.Find(interstitial => interstitial.IsInterstitialReady());
            if (network != null)
            {
                network.ShowInterstitial();
            }
        }

        /// <summary>
        /// onWatchCompleted runs when the reward is granted, onClose when the ad closes; with no
        /// ad ready, only onClose runs, at once.
        /// </summary>
        public void ShowRewardedVideoAd(Action onWatchCompleted, Action onClose = null)
        {
            var network = rewardedNetworks.Find(rewarded => rewarded.IsRewardedReady());
            if (network == null)
            {
                if (onClose != null)
                {
                    onClose();
                }

                return;
            }

            this.onWatchCompleted = onWatchCompleted;
            this.onClose = onClose;
            IsRewardedVideoShowing = true;
            network.ShowRewarded();
        }

        private void OnRewardedCompleted()
        {
            var callback = onWatchCompleted;
            onWatchCompleted = null;
            if (callback != null)
            {
                callback();
            }
        }

        private void OnRewardedClosed()
        {
            var callback = onClose;
            onWatchCompleted = null;
            onClose = null;
            IsRewardedVideoShowing = false;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Shows the first loaded native ad on the icon and label; returns its click action, or
        /// null when none is loaded.
        /// </summary>
        public Action ShowNativeOn(Image icon, Text label)
        {
            var network = nativeNetworks.Find(native => native.IsNativeLoaded());
            return network == null ? null : network.ShowNative(icon, label);
        }

        public void ExecuteWithDelay(float delay, Action callback)
        {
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
            string userId = PlayerPrefs.GetString(UserIdKey, string.Empty);
            if (userId.Length == 0)
            {
                userId = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(UserIdKey, userId);
            }

            return "UserId: " + userId;
        }

        public void SendSessionStart(Dictionary<string, object> dict)
        {
            Analytics.SessionStart(dict);
        }

        public void setUserProperties(Dictionary<string, object> dict)
        {
            Analytics.setUserProperties(dict);
        }

        public void SendEvent(string name, Dictionary<string, object> dict, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(name, dict, targetNetwork);
        }

        public void SendEvent(string name, Dictionary<string, object> dict, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(name, dict, targetNetworks);
        }

        public void SendEvent(string p1, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(p1, targetNetwork);
        }

        public void SendEvent(string p1, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(p1, targetNetworks);
        }

        public void SendEvent(string p1, string p2, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(p1, p2, targetNetwork);
        }

        public void SendEvent(string p1, string p2, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(p1, p2, targetNetworks);
        }

        public void SendEvent(string p1, string p2, string p3, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(p1, p2, p3, targetNetwork);
        }

        public void SendEvent(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(p1, p2, p3, targetNetworks);
        }

        public void SendEvent(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(p1, p2, p3, p4, targetNetwork);
        }

        public void SendEvent(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(p1, p2, p3, p4, targetNetworks);
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEvent(p1, p2, p3, p4, p5, targetNetwork);
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEvent(p1, p2, p3, p4, p5, targetNetworks);
        }

        public void SendEventForced(string name, Dictionary<string, object> dict)
        {
            Analytics.SendEventForced(name, dict);
        }

        public void SendEventForced(string p1, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEventForced(p1, targetNetwork);
        }

        public void SendEventForced(string p1, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEventForced(p1, targetNetworks);
        }

        public void SendEventForced(string p1, string p2, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEventForced(p1, p2, targetNetwork);
        }

        public void SendEventForced(string p1, string p2, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEventForced(p1, p2, targetNetworks);
        }

        public void SendEventForced(string p1, string p2, string p3, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEventForced(p1, p2, p3, targetNetwork);
        }

        public void SendEventForced(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEventForced(p1, p2, p3, targetNetworks);
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEventForced(p1, p2, p3, p4, targetNetwork);
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEventForced(p1, p2, p3, p4, targetNetworks);
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5,
            AnalyticsNetwork targetNetwork)
        {
            Analytics.SendEventForced(p1, p2, p3, p4, p5, targetNetwork);
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks)
        {
            Analytics.SendEventForced(p1, p2, p3, p4, p5, targetNetworks);
        }

        public void SendEventLevelReached(int levelIndex)
        {
            Analytics.LevelReached(levelIndex);
        }

        public void SendEventRewardRequested(string rewardType)
        {
            Analytics.RewardRequested(rewardType);
        }

        public void SendEventRewardReceived(string rewardType)
        {
            Analytics.RewardReceived(rewardType);
        }

        public void SendEventNewCreatureWasOpened(string creatureInfo)
        {
            Analytics.NewCreatureWasOpened(creatureInfo);
        }
    }
}
