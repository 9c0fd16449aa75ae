/*
 * Forwards two analytics events to the plugin from DordevelLocator: a hero id as a new-creature
 * event, and the current location id as "location_opened" sent to Amplitude.
 */
using CoreScripts.PlayerData;
using Dordevel;

namespace AnaliticsScripts
{
    /// <summary>
    /// The game's analytics events, sent through the publisher's SDK.
    /// </summary>
    public static class Analitics
    {
        public static void HeroWasOpened(int idHero)
        {
            DordevelLocator.getPlugin().SendEventNewCreatureWasOpened(idHero.ToString());
        }

        public static void LocationWasOpened()
        {
            DordevelLocator.getPlugin().SendEvent("location_opened",
                PlayerData.DataSpace.GetIdActualLocation.ToString(), AnalyticsNetwork.Amplitude);
        }
    }
}
