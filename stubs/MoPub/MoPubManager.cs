// Stand-in for the MoPub SDK's MoPubManager (an ad service, not rebuilt): its events answer MoPubAndroid's
// calls on later frames (after their Updates), as the real SDK answers asynchronously. A call made in frame F
// (or between frames F-1 and F) is answered in frame F+1; a show: shown and impression in F+1, the close in F+2.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MoPubManager
{
    private static readonly List<KeyValuePair<long, Action>> answers = new List<KeyValuePair<long, Action>>();

#pragma warning disable CS0067 // no ad expires here
    public static event Action<string> OnInterstitialExpiredEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
#pragma warning restore CS0067

    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string, MoPubBase.ImpressionData> OnImpressionTrackedEvent;

    internal static void AnswerInitialized(string adUnitId)
    {
        Later(1, () => OnSdkInitializedEvent?.Invoke(adUnitId));
    }

    internal static void AnswerInterstitialRequest(string adUnitId)
    {
        if (string.IsNullOrEmpty(adUnitId))
        {
            Later(1, () => OnInterstitialFailedEvent?.Invoke(adUnitId, "NO_FILL"));
        }
        else
        {
            Later(1, () => OnInterstitialLoadedEvent?.Invoke(adUnitId));
        }
    }

    internal static void AnswerRewardedRequest(string adUnitId)
    {
        if (string.IsNullOrEmpty(adUnitId))
        {
            Later(1, () => OnRewardedVideoFailedEvent?.Invoke(adUnitId, "NO_FILL"));
        }
        else
        {
            Later(1, () => OnRewardedVideoLoadedEvent?.Invoke(adUnitId));
        }
    }

    internal static void AnswerInterstitialShow(string adUnitId)
    {
        Later(1, () =>
        {
            OnInterstitialShownEvent?.Invoke(adUnitId);
            TrackImpression(adUnitId);
        });
        Later(2, () => OnInterstitialDismissedEvent?.Invoke(adUnitId));
    }

    internal static void AnswerRewardedShow(string adUnitId)
    {
        Later(1, () =>
        {
            OnRewardedVideoShownEvent?.Invoke(adUnitId);
            TrackImpression(adUnitId);
        });
        Later(2, () =>
        {
            OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "", 0);
            OnRewardedVideoClosedEvent?.Invoke(adUnitId);
        });
    }

    private static void TrackImpression(string adUnitId)
    {
        var data = new MoPubBase.ImpressionData { AdUnitId = adUnitId, PublisherRevenue = 0 };
        OnImpressionTrackedEvent?.Invoke(adUnitId, data);
    }

    /// <summary>Runs `answer` after the Updates of the `frames`-th frame after the current one.</summary>
    private static void Later(int frames, Action answer)
    {
        // Answers still pending at Host.Reset arrive in the next scene's frames: the SDK outlives a scene.
        answers.Add(new KeyValuePair<long, Action>(updates + frames + 1, answer));
        Engine.UpdateSubscribers -= Update;
        Engine.UpdateSubscribers += Update;
    }

    /// <summary>The frames whose Updates this stand-in has seen run.</summary>
    private static long updates;

    private static void Update()
    {
        updates++;
        foreach (var answer in answers.ToArray())
        {
            if (updates >= answer.Key)
            {
                answers.Remove(answer);
                answer.Value();
            }
        }
    }
}
