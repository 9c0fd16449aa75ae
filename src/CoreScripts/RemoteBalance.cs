using CoreScripts.RemoteValues;

namespace CoreScripts
{
    /// <summary>
    /// The balance values in force: the built-in defaults (nothing is fetched).
    /// </summary>
    public static class RemoteBalance
    {
        public static RemoteBalanceValues Values { get; } = new RemoteBalanceValues();
    }
}
