using System;
using UnityEngine.UI;

namespace Dordevel
{
    public interface INetworkNative
    {
        void OnInitNative();

        void LoadNative();

        bool IsNativeLoaded();

        /// <summary>
        /// Fills the icon and label with the native ad; returns the ad's click action, or null.
        /// </summary>
        Action ShowNative(Image icon, Text label);
    }
}
