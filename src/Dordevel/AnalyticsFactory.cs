/*
 * Returns one lazily created analytics wrapper per network, kept in static fields so repeat
 * requests get the same object, which lets AnalyticsManager skip duplicates with Contains; any
 * network without its own case shares the single dummy wrapper.
 */
using UnityEngine;

namespace Dordevel
{
    public class AnalyticsFactory : MonoBehaviour
    {
        private static DummyAnalytics instanceDummyAnalytics;
        private static AmplitudeAnalytics instanceAmplitudeAnalytics;
        private static DordevelAnalytics instanceDordevelAnalytics;

        public static AbstractAnalytics GetWrapperFor(AnalyticsNetwork network)
        {
            switch (network)
            {
                case AnalyticsNetwork.Amplitude:
                    return instanceAmplitudeAnalytics ?? (instanceAmplitudeAnalytics = new AmplitudeAnalytics());
                case AnalyticsNetwork.Dordevel:
                    return instanceDordevelAnalytics ?? (instanceDordevelAnalytics = new DordevelAnalytics());
                default:
                    return GetDummy();
            }
        }

        public static AbstractAnalytics GetDummy()
        {
            return instanceDummyAnalytics ?? (instanceDummyAnalytics = new DummyAnalytics());
        }
    }
}
