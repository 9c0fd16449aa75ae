/*
 * Maps each ad network to one lazily created wrapper held in a static field, so every request for
 * a network shares the same state, such as MopubNetwork's load flags; any other network value gets
 * the shared DummyNetwork.
 */
namespace Dordevel
{
    public static class NetworksFactory
    {
        private static DummyNetwork instanceDummyNetwork;
        private static DordevelNetwork instanceDordevelAds;
        private static MopubNetwork instanceMopubNetwork;

        public static NetworkSingleton GetWrapperFor(AdNetwork network)
        {
            switch (network)
            {
                case AdNetwork.DordevelAds:
                    return instanceDordevelAds ?? (instanceDordevelAds = new DordevelNetwork());
                case AdNetwork.Mopub:
                    return instanceMopubNetwork ?? (instanceMopubNetwork = new MopubNetwork());
                default:
                    return GetDummy();
            }
        }

        public static NetworkSingleton GetDummy()
        {
            return instanceDummyNetwork ?? (instanceDummyNetwork = new DummyNetwork());
        }
    }
}
