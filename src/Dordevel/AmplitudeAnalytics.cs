/*
 * Adapts the Amplitude SDK to the shared analytics base class: Init passes the Amplitude token to
 * the loader and marks the network ready, the dictionary overload logs its properties as given,
 * and every string-only overload goes through one helper that builds the property dictionary
 * before logging.
 */
using System.Collections.Generic;
using Dordevel.IDChecker;

namespace Dordevel
{
    /// <summary>
    /// Sends events to Amplitude: p1 is the event name, the further strings become the properties
    /// "p2" to "p5".
    /// </summary>
    public class AmplitudeAnalytics : AbstractAnalytics
    {
        private readonly AnalyticsLoader loader = new AnalyticsLoader();

        public AmplitudeAnalytics()
        {
            // Records in the inherited type field which network this instance speaks for.
            type = AnalyticsNetwork.Amplitude;
        }

        public override void Init()
        {
            loader.InitAmplitude(DordevelIDChecker.GetTokenByType(TokenType.Amplitude));
            isInited = true;
        }

        public override void SendEvent(string p1)
        {
            LogEvent(p1);
        }

        public override void SendEvent(string p1, Dictionary<string, object> properties)
        {
            Amplitude.Instance.logEvent(p1, properties);
        }

        public override void SendEvent(string p1, string p2)
        {
            LogEvent(p1, p2);
        }

        public override void SendEvent(string p1, string p2, string p3)
        {
            LogEvent(p1, p2, p3);
        }

        public override void SendEvent(string p1, string p2, string p3, string p4)
        {
            LogEvent(p1, p2, p3, p4);
        }

        public override void SendEvent(string p1, string p2, string p3, string p4, string p5)
        {
            LogEvent(p1, p2, p3, p4, p5);
        }

        /// <summary>
        /// Keys start at p2 because p1 is the event name: SendEvent("a", "b", "c") logs event "a"
        /// with {p2: "b", p3: "c"}, and SendEvent("a") logs "a" with an empty dictionary.
        /// </summary>
        private static void LogEvent(string name, params string[] values)
        {
            var properties = new Dictionary<string, object>();
            for (int i = 0; i < values.Length; i++)
            {
                properties.Add("p" + (i + 2), values[i]);
            }

            Amplitude.Instance.logEvent(name, properties);
        }
    }
}
