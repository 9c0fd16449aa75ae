namespace Dordevel
{
    /// <summary>
    /// The publisher's own ad server, which this build does not hold: every capability falls back
    /// to the dummy network.
    /// </summary>
    public class DordevelNetwork : NetworkSingleton
    {
    }
}
