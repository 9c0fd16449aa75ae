/*
 * Declares what game code shares with its ad and analytics layer: two enums that name ad and
 * analytics networks, an analytics contract, and a wider contract. The wider contract adds ad
 * readiness, ad display with callbacks, delayed callbacks and user ids to the same event calls.
 * Events are built from one to five string parts, or from a name plus a dictionary. Most of these
 * overloads come in pairs, one taking a single AnalyticsNetwork and one taking a params list of
 * them. Routing of each event is left to the implementing class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Values are implicit and positional, so None is 9, not 0, and default(AdNetwork) is
    /// DordevelAds. Inserting or moving members before None changes its number.
    /// </summary>
    public enum AdNetwork
    {
        DordevelAds,
        Admob,
        UnityAds,
        Vungle,
        Adcolony,
        Tapjoy,
        Facebook,
        Applovin,
        Chartboost,
        None,
        /// <summary>
        /// IronSource, AppNext, Mopub and Dummy come after None, so they are numbered 10 to 13 and
        /// fall outside any test of the form value &lt; AdNetwork.None.
        /// </summary>
        IronSource,
        AppNext,
        Mopub,
        Dummy
    }

    /// <summary>
    /// Numbered apart from AdNetwork: Facebook is 1 here but 6 there, and Dummy is 6 here but 13
    /// there. Casting one enum to the other through int therefore lands on a different member.
    /// </summary>
    public enum AnalyticsNetwork
    {
        Amplitude,
        Facebook,
        Kochava,
        UnityAnalytics,
        Dordevel,
        Tenjin,
        Dummy
    }

    /// <summary>
    /// Contract for fixed game events (rewards, creatures, levels, session start, user properties)
    /// plus generic events. SendEvent("x", AnalyticsNetwork.Amplitude) binds to the single-network
    /// overload, because C# prefers a method that applies in normal form over a params expansion.
    /// SendEvent("x") with no network binds to the params overload and passes an empty array.
    /// </summary>
    public interface IAnalyticsManager
    {
        void GetStatus();

        void SetValues();

        void RewardRequested(string rewardType);

        void RewardReceived(string rewardType);

        void NewCreatureWasOpened(string creatureInfo);

        void LevelReached(int levelIndex);

        void SessionStart(Dictionary<string, object> dict);

        void setUserProperties(Dictionary<string, object> dict);

        void SendEvent(string name, Dictionary<string, object> dict, AnalyticsNetwork targetNetwork);

        void SendEvent(string name, Dictionary<string, object> dict, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks);

        /// <summary>
        /// The forced variants mirror only the string-part overloads; unlike IDordevel, this
        /// contract has no forced form that takes a dictionary.
        /// </summary>
        void SendEventForced(string p1, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks);
    }

    /// <summary>
    /// One facade for both ads and analytics: readiness flags, Init and DisableAds, interstitial,
    /// rewarded and native display, and the same event overloads as IAnalyticsManager. The fixed
    /// events take a Send prefix here, such as SendSessionStart for SessionStart.
    /// </summary>
    public interface IDordevel
    {
        GameObject GetGameObject();

        /// <summary>
        /// The flags are get-only, so callers can read readiness before a show call but cannot set
        /// it.
        /// </summary>
        bool IsInterstitialLoaded { get; }
        bool IsRewardedVideoLoaded { get; }
        bool IsRewardedVideoShowing { get; }
        bool CanShowPersonalizedAds { get; }

        void Init();

        void DisableAds();

        void ShowInterstitial();

        /// <summary>
        /// onWatchCompleted is required, while onClose may be omitted and is then null.
        /// </summary>
        void ShowRewardedVideoAd(Action onWatchCompleted, Action onClose = null);

        Action ShowNativeOn(UnityEngine.UI.Image icon, UnityEngine.UI.Text label);

        void ExecuteWithDelay(float delay, Action callback);

        void SendSessionStart(Dictionary<string, object> dict);

        void setUserProperties(Dictionary<string, object> dict);

        void SendEvent(string name, Dictionary<string, object> dict, AnalyticsNetwork targetNetwork);

        void SendEvent(string name, Dictionary<string, object> dict, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks);

        void SendEvent(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork);

        void SendEvent(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks);

        /// <summary>
        /// This is the only event overload in the contract that declares no AnalyticsNetwork
        /// parameter at all.
        /// </summary>
        void SendEventForced(string name, Dictionary<string, object> dict);

        void SendEventForced(string p1, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, string p4, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks);

        void SendEventForced(string p1, string p2, string p3, string p4, string p5, AnalyticsNetwork targetNetwork);

        void SendEventForced(string p1, string p2, string p3, string p4, string p5,
            params AnalyticsNetwork[] targetNetworks);

        void SendEventLevelReached(int levelIndex);

        void SendEventRewardRequested(string rewardType);

        void SendEventRewardReceived(string rewardType);

        void SendEventNewCreatureWasOpened(string creatureInfo);

        string GetUserIds();
    }
}
