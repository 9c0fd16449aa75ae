namespace Dordevel
{
    /// <summary>
    /// The publisher's own ad network. It supplies no ad type of its own, so interstitial, rewarded
    /// and native ads each fall back to the dummy network.
    /// </summary>
    public class DordevelNetwork : NetworkSingleton
    {
    }
}
