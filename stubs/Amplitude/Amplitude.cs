// Stand-in for the Amplitude SDK's Amplitude class (an analytics service, not rebuilt): each event is
// written to the console as "Amplitude event: NAME {key: value, ...}" unless opted out.
using System;
using System.Collections.Generic;
using System.Linq;

public class Amplitude
{
    private static Amplitude instance;

    private bool isOptedOut;

    /// <summary>The SDK's own debug log; the stand-in has none.</summary>
    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Amplitude();
            }

            return instance;
        }
    }

    public void init(string apiKey)
    {
    }

    public void setOptOut(bool enabled)
    {
        isOptedOut = enabled;
    }

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        if (isOptedOut)
        {
            return;
        }

        string props = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + ": " + p.Value));
        Console.WriteLine("Amplitude event: " + evt + " {" + props + "}");
    }
}
