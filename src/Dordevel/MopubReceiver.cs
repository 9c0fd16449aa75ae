/*
 * Listens to MoPub impression events while its object exists. For an impression of the
 * interstitial or rewarded ad unit named in the settings file, it keeps that unit and its
 * publisher revenue as text, and each new impression overwrites the last.
 */
using Dordevel.IDChecker;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Keeps the ad unit and revenue of the last interstitial and the last rewarded impression
    /// that MoPub reports.
    /// </summary>
    public class MopubReceiver : MonoBehaviour
    {
        public string InterstitialString;
        public string InterstitialPrice;
        public string RewardedString;
        public string RewardedPrice;

        private void Awake()
        {
            MoPubManager.OnImpressionTrackedEvent += OnImpressionTracked;
        }

        private void OnDestroy()
        {
            // Removing the handler from the static event on destroy stops MoPub from calling a
            // destroyed receiver.
            MoPubManager.OnImpressionTrackedEvent -= OnImpressionTracked;
        }

        private void OnImpressionTracked(string adUnit, MoPubBase.ImpressionData impressionData)
        {
            string price = impressionData.PublisherRevenue.ToString();
            // Both tokens are read again for each impression, and an ad unit matching neither
            // leaves all four fields unchanged.
            if (adUnit == DordevelIDChecker.GetTokenByType(TokenType.Mopub_interstitial))
            {
                InterstitialString = adUnit;
                InterstitialPrice = price;
            }
            else if (adUnit == DordevelIDChecker.GetTokenByType(TokenType.Mopub_rewarded))
            {
                RewardedString = adUnit;
                RewardedPrice = price;
            }
        }
    }
}
