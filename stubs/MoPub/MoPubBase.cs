// Stand-in for the MoPub SDK's MoPubBase (an ad service, not rebuilt): the SDK configuration, the
// mediated network configs (plain markers) and the impression data of a shown ad.
public class MoPubBase
{
    public struct SdkConfiguration
    {
        public string AdUnitId;
        public MediatedNetwork[] MediatedNetworks;
    }

    public class MediatedNetwork
    {
    }

    public class SupportedNetwork : MediatedNetwork
    {
        public class AdMob : SupportedNetwork
        {
        }

        public class Unity : SupportedNetwork
        {
        }

        public class AppLovin : SupportedNetwork
        {
        }

        public class Facebook : SupportedNetwork
        {
        }

        public class IronSource : SupportedNetwork
        {
        }
    }

    /// <summary>What MoPubManager.OnImpressionTrackedEvent carries: the ad unit and the revenue (0 here).</summary>
    public class ImpressionData
    {
        public string AdUnitId;
        public double PublisherRevenue;
    }
}
