using System;
using System.Collections.Generic;
using System.Linq;
using Dordevel.IDChecker;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// The SDK's choices, read from the settings file's tokens.
    /// </summary>
    public static class SettingsSDK
    {
        /// <summary>
        /// True when the app's version is the one the settings file was made for.
        /// </summary>
        public static bool isLegalVersion
        {
            get { return Application.version == DordevelIDChecker.GetTokenByType(TokenType.App_version); }
        }

        /// <summary>
        /// The analytics networks whose token the settings file holds.
        /// </summary>
        public static AnalyticsNetwork[] GetAnalyticsNetworksQueue()
        {
            var queue = new List<AnalyticsNetwork>();
            if (!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Amplitude)))
            {
                queue.Add(AnalyticsNetwork.Amplitude);
            }

            if (!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Dordevel_Token)))
            {
                queue.Add(AnalyticsNetwork.Dordevel);
            }

            return queue.ToArray();
        }

        public static AdNetwork[] GetInterstitialNetworksQueue()
        {
            return GetAdNetworksQueue(TokenType.Queue_interstitial);
        }

        public static AdNetwork[] GetRewardedNetworksQueue()
        {
            return GetAdNetworksQueue(TokenType.Queue_rewarded);
        }

        public static AdNetwork[] GetNativeNetworksQueue()
        {
            return GetAdNetworksQueue(TokenType.Queue_native);
        }

        /// <summary>
        /// The token holds AdNetwork names joined by commas, e.g. "Mopub,DordevelAds"; no token
        /// gives an empty queue.
        /// </summary>
        private static AdNetwork[] GetAdNetworksQueue(TokenType queueToken)
        {
            string queue = DordevelIDChecker.GetTokenByType(queueToken);
            if (string.IsNullOrEmpty(queue))
            {
                return new AdNetwork[0];
            }

            return queue.Split(',').Select(name => (AdNetwork) Enum.Parse(typeof(AdNetwork), name.Trim())).ToArray();
        }
    }
}
