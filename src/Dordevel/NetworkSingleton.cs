/*
 * Gives each ad network wrapper three getters. Each returns the wrapper itself when it implements
 * the requested format's interface, and otherwise falls back to the shared DummyNetwork from
 * NetworksFactory. DummyNetwork implements all three interfaces with members that do nothing,
 * report false or return null, so a getter never returns null.
 */
using System;
using UnityEngine.UI;

namespace Dordevel
{
    public class DummyNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded, INetworkNative
    {
        /// <summary>
        /// The interstitial and rewarded members are explicit implementations, reachable only
        /// through the interface references that the getters return.
        /// </summary>
        void INetworkInterstitial.OnInitInterstitial()
        {
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return false;
        }

        void INetworkInterstitial.ShowInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return false;
        }

        void INetworkRewarded.OnInitRewarded(Action onComplete, Action onClose)
        {
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return false;
        }

        void INetworkRewarded.ShowRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return false;
        }

        public void OnInitNative()
        {
        }

        public void LoadNative()
        {
        }

        public bool IsSupported()
        {
            return false;
        }

        public void OnUpdateNative()
        {
        }

        public bool IsNativeLoaded()
        {
            return false;
        }

        /// <summary>
        /// A caller receives null rather than an action to run.
        /// </summary>
        public Action ShowNative(Image icon, Text label)
        {
            return null;
        }
    }

    public class NetworkSingleton
    {
        public INetworkInterstitial GetInterstitial()
        {
            // The dummy implements this interface, so its own getter returns itself and the
            // fallback never recurses.
            return this as INetworkInterstitial ?? NetworksFactory.GetDummy().GetInterstitial();
        }

        public INetworkRewarded GetRewarded()
        {
            return this as INetworkRewarded ?? NetworksFactory.GetDummy().GetRewarded();
        }
        
        public INetworkNative GetNative()
        {
            return this as INetworkNative ?? NetworksFactory.GetDummy().GetNative();
        }
    }
}
