using UnityEngine;

namespace Dordevel
{
    public static class DordevelLocator
    {
        private static DordevelAds plugin;

        /// <summary>
        /// The scene's DordevelAds, found once and found again after it is destroyed.
        /// </summary>
        public static IDordevel getPlugin()
        {
            if (plugin == null)
            {
                plugin = Object.FindObjectOfType<DordevelAds>();
            }

            return plugin;
        }
    }
}
