/*
 * Adapts the analytics interface to a DordevelAds scene object. Init looks that object up and
 * records in isInited whether it was found, each string SendEvent overload hands its arguments
 * straight to the object, and the dictionary overload flattens its properties into one string
 * before reusing the two-string path. Status, session and user-property calls do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Forwards events to the DordevelAds scene object; sending before Init has found that object
    /// throws on the null reference.
    /// </summary>
    public class DordevelAnalytics : AbstractAnalytics
    {
        public bool isInited { get; private set; }

        private DordevelAds _dordevelAdsObject;

        public override void Init()
        {
            // The scene search runs only while nothing is cached, so calling Init again after a
            // success does no lookup.
            if (_dordevelAdsObject == null)
            {
                // FindObjectOfType only sees active objects, so Init must run after the
                // DordevelAds object exists in the scene.
                _dordevelAdsObject = FindObjectOfType<DordevelAds>();
            }

            isInited = _dordevelAdsObject != null;
        }

        public override void GetStatus()
        {
        }

        public override void SetUserProperties(Dictionary<string, object> dict)
        {
        }

        public override void SessionStart(Dictionary<string, object> dict)
        {
        }

        public override void SendEvent(string p1)
        {
            _dordevelAdsObject.SendEvent(p1);
        }

        public override void SendEvent(string p1, Dictionary<string, object> properties)
        {
            // Example: {level: 3, mode: null} becomes "level: 3; mode: ; ", with a trailing
            // separator and null shown as empty, in the dictionary's enumeration order; an empty
            // dictionary sends an empty string.
            string str = string.Empty;
            if (properties.Count > 0)
            {
                foreach (string key in properties.Keys)
                {
                    object obj = null;
                    properties.TryGetValue(key, out obj);
                    str += key + ": " + (obj == null ? "" : obj.ToString());
                    str += "; ";
                }
            }

            SendEvent(p1, str);
        }

        public override void SendEvent(string p1, string p2)
        {
            _dordevelAdsObject.SendEvent(p1, p2);
        }


        public override void SendEvent(string p1, string p2, string p3)
        {
            _dordevelAdsObject.SendEvent(p1, p2, p3);
        }


        public override void SendEvent(string p1, string p2, string p3, string p4)
        {
            _dordevelAdsObject.SendEvent(p1, p2, p3, p4);
        }

        public override void SendEvent(string p1, string p2, string p3, string p4, string p5)
        {
            _dordevelAdsObject.SendEvent(p1, p2, p3, p4, p5);
        }
    }
}
