/*
 * Routes game analytics to the wrappers registered by SetValues. That call walks SettingsSDK's
 * network queue, fetches each cached wrapper from AnalyticsFactory, initializes it if needed and
 * adds it once to a shared list; every send method then filters that list by network type. Until
 * SetValues runs the list is empty and every call does nothing. Single-target overloads default to
 * Amplitude, and the params overloads loop over their targets and delegate to them. The
 * plain-string SendEvent overloads return early unless SettingsSDK.isLegalVersion is set, while
 * the Forced, dictionary, session, user-property and game-event methods skip that check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    public class AnalyticsManager : MonoBehaviour, IAnalyticsManager
    {
        /// <summary>
        /// Holds each registered wrapper once, in queue order; because the factory caches its
        /// instances, repeat entries are the same object, which the Contains checks rely on.
        /// </summary>
        readonly List<AbstractAnalytics> analyticsNetworksWrappers = new List<AbstractAnalytics>();

        /// <summary>
        /// A repeat call keeps the wrappers already listed and only adds networks new to the queue;
        /// wrappers are never removed.
        /// </summary>
        public void SetValues()
        {
            foreach (AnalyticsNetwork curAnalyticsNetwork in SettingsSDK.GetAnalyticsNetworksQueue())
            {
                var networkWrapper = AnalyticsFactory.GetWrapperFor(curAnalyticsNetwork);
                // A network that appears twice in the queue, or several networks that all fall
                // back to the dummy wrapper, resolve to the same object and are skipped here after
                // the first.
                if (analyticsNetworksWrappers.Contains(networkWrapper))
                {
                    continue;
                }

                // Init is called only for wrappers not yet initialized, and the wrapper is added
                // below whether or not Init managed to set isInited.
                if (!networkWrapper.isInited)
                {
                    networkWrapper.Init();
                }

                if (!analyticsNetworksWrappers.Contains(networkWrapper))
                {
                    analyticsNetworksWrappers.Add(networkWrapper);
                }
            }
        }

        public void GetStatus()
        {
        }

        /// <summary>
        /// Sends a Session_Start event with the given properties, but only through Amplitude-type
        /// wrappers; the dictionary is passed to each one unchanged.
        /// </summary>
        public void SessionStart(Dictionary<string, object> dict)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent("Session_Start", dict);
                }
            }
        }

        /// <summary>
        /// User properties go only to Amplitude-type wrappers; wrappers of other types are not
        /// called.
        /// </summary>
        public void setUserProperties(Dictionary<string, object> dict)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SetUserProperties(dict);
                }
            }
        }

        // полноценные методы ---------------------------------------
        public void SendEvent(string name, Dictionary<string, object> dict,
            AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            // Every registered wrapper whose type equals the target gets the event, so the default
            // sends only to Amplitude; a target with no registered wrapper sends nothing.
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(name, dict);
                }
            }
        }

        /// <summary>
        /// With zero or one network, C# overload resolution picks the single-target overload
        /// instead, because it prefers a normal-form match over a params expansion. This overload
        /// therefore runs for two or more networks or an explicit array, and a network listed twice
        /// gets the event twice.
        /// </summary>
        public void SendEvent(string name, Dictionary<string, object> dict, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(name, dict, curTargetNetwork);
            }
        }

        /// <summary>
        /// Example: SendEvent("Tutorial") with no network binds here and reaches only
        /// Amplitude-type wrappers; nothing at all is sent when the version check fails.
        /// </summary>
        public void SendEvent(string p1, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1);
                }
            }
        }

        /// <summary>
        /// The call inside the loop binds to the single-target overload, which repeats the version
        /// check for each network; an empty array sends nothing.
        /// </summary>
        public void SendEvent(string p1, params AnalyticsNetwork[] targetNetworks)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(p1, curTargetNetwork);
            }
        }

        /// <summary>
        /// The strings are passed by position to the wrapper's matching SendEvent overload, and
        /// each wrapper decides how to read them; for example, DordevelAnalytics hands them
        /// straight to DordevelAds.
        /// </summary>
        public void SendEvent(string p1, string p2, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2);
                }
            }
        }

        /// <summary>
        /// Same fan-out as the one-string version; the overload it calls checks the version again
        /// for each target.
        /// </summary>
        public void SendEvent(string p1, string p2, params AnalyticsNetwork[] targetNetworks)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(p1, p2, curTargetNetwork);
            }
        }

        /// <summary>
        /// Like the two-string form, except that three values are forwarded, still only to wrappers
        /// of the target's type.
        /// </summary>
        public void SendEvent(string p1, string p2, string p3, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3);
                }
            }
        }

        public void SendEvent(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(p1, p2, p3, curTargetNetwork);
            }
        }

        /// <summary>
        /// The default target stays Amplitude, so passing four strings with no network never
        /// reaches a DordevelAnalytics wrapper.
        /// </summary>
        public void SendEvent(string p1, string p2, string p3, string p4,
            AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3, p4);
                }
            }
        }

        public void SendEvent(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(p1, p2, p3, p4, curTargetNetwork);
            }
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5,
            AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3, p4, p5);
                }
            }
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5, params AnalyticsNetwork[] targetNetworks)
        {
            if (!SettingsSDK.isLegalVersion)
            {
                return;
            }

            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEvent(p1, p2, p3, p4, p5, curTargetNetwork);
            }
        }

        //------------------------------------------------------------------------------------------------

        public void SendEventForced(string name, Dictionary<string, object> dict)
        {
            // Uses the same routing as the dictionary SendEvent with its default target: only
            // Amplitude-type wrappers, no version check, and no parameter for choosing another
            // network.
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent(name, dict);
                }
            }
        }

        /// <summary>
        /// The Forced overloads mirror the string SendEvent overloads without the isLegalVersion
        /// check, so they still send when that flag is false.
        /// </summary>
        public void SendEventForced(string p1, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1);
                }
            }
        }

        /// <summary>
        /// Binds to the single-target Forced overload for each entry; as with SendEvent, a call
        /// with one or no network resolves directly to the single-target overload.
        /// </summary>
        public void SendEventForced(string p1, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEventForced(p1, curTargetNetwork);
            }
        }

        public void SendEventForced(string p1, string p2, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2);
                }
            }
        }

        public void SendEventForced(string p1, string p2, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEventForced(p1, p2, curTargetNetwork);
            }
        }

        public void SendEventForced(string p1, string p2, string p3, AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3);
                }
            }
        }

        public void SendEventForced(string p1, string p2, string p3, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEventForced(p1, p2, p3, curTargetNetwork);
            }
        }

        public void SendEventForced(string p1, string p2, string p3, string p4,
            AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3, p4);
                }
            }
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEventForced(p1, p2, p3, p4, curTargetNetwork);
            }
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5,
            AnalyticsNetwork targetNetwork = AnalyticsNetwork.Amplitude)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == targetNetwork)
                {
                    analyticsNetwork.SendEvent(p1, p2, p3, p4, p5);
                }
            }
        }

        public void SendEventForced(string p1, string p2, string p3, string p4, string p5, params AnalyticsNetwork[] targetNetworks)
        {
            foreach (AnalyticsNetwork curTargetNetwork in targetNetworks)
            {
                SendEventForced(p1, p2, p3, p4, p5, curTargetNetwork);
            }
        }

        // ивенты общие --------------------------------------------------

        // Reached Level
        public void LevelReached(int levelIndex)
        {
            // Builds the event name from the index, so level 5 gives "ReachLevel_5", and sends it
            // only to Amplitude-type wrappers.
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent("ReachLevel_" + levelIndex);
                }
            }
        }

        // Reward // rewardType - Request, Receive
        public void RewardRequested(string rewardType)
        {
            // Example: rewardType "Coins" sends "RequestReward_Coins" to Amplitude-type wrappers.
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent("RequestReward_" + rewardType);
                }
            }
        }

        /// <summary>
        /// Uses the "ReceiveReward_" prefix with the same rewardType suffix as RewardRequested, so
        /// both events for one reward share that suffix.
        /// </summary>
        public void RewardReceived(string rewardType)
        {
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent("ReceiveReward_" + rewardType);
                }
            }
        }

        // Open Creature
        public void NewCreatureWasOpened(string creatureInfo)
        {
            // The name keeps the space in "Open creature_", so creatureInfo "Dragon" yields "Open
            // creature_Dragon".
            foreach (var analyticsNetwork in analyticsNetworksWrappers)
            {
                if (analyticsNetwork.type == AnalyticsNetwork.Amplitude)
                {
                    analyticsNetwork.SendEvent("Open creature_" + creatureInfo);
                }
            }
        }

    }
}
