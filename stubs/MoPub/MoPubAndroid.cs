// Stand-in for the MoPub SDK's MoPubAndroid (an ad service, not rebuilt): every call is answered by
// MoPubManager's events on a later frame, as the real SDK answers asynchronously.
public class MoPubAndroid : MoPubBase
{
    /// <summary>Consent is not kept: no ad is served, personalized or not.</summary>
    public static class PartnerApi
    {
        public static void GrantConsent()
        {
        }

        public static void RevokeConsent()
        {
        }
    }

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        MoPubManager.AnswerInitialized(sdkConfiguration.AdUnitId);
    }

    /// <summary>No plugin to load: ads load on request.</summary>
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
    }

    /// <summary>No plugin to load: ads load on request.</summary>
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        MoPubManager.AnswerInterstitialRequest(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        MoPubManager.AnswerInterstitialShow(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        MoPubManager.AnswerRewardedRequest(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        MoPubManager.AnswerRewardedShow(adUnitId);
    }
}
