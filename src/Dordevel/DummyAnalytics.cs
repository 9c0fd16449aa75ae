namespace Dordevel
{
    /// <summary>
    /// Do-nothing wrapper for networks that have none.
    /// </summary>
    public class DummyAnalytics : AbstractAnalytics
    {
        public DummyAnalytics()
        {
            type = AnalyticsNetwork.Dummy;
        }
    }
}
