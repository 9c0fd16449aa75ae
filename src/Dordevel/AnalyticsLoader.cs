/*
 * Starts Amplitude once per distinct id, applying opt-out from the plugin's personalized-ads
 * setting and turning off logging before init.
 */
using UnityEngine;

namespace Dordevel
{
    public class AnalyticsLoader
    {
        private string amplitudeId;

        public void InitAmplitude(string amplitudeId)
        {
            // A repeat call with the current id changes nothing; a null id throws on this Equals
            // call.
            if (!amplitudeId.Equals(this.amplitudeId))
            {
                this.amplitudeId = amplitudeId;
                Amplitude.Instance.setOptOut(!DordevelLocator.getPlugin().CanShowPersonalizedAds);
                Amplitude.Instance.logging = false;
                Amplitude.Instance.init(amplitudeId);
                Debug.Log("Init amplitude " + amplitudeId + ", set optOut=" +
                          !DordevelLocator.getPlugin().CanShowPersonalizedAds);
            }
        }
    }
}
