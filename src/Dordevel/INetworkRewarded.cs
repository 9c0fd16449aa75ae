using System;

namespace Dordevel
{
    public interface INetworkRewarded
    {
        /// <summary>
        /// onComplete runs when the reward is granted, onClose when the ad closes.
        /// </summary>
        void OnInitRewarded(Action onComplete, Action onClose);

        void OnBeginLoadRewarded();

        bool IsRewardedReady();

        void ShowRewarded();

        bool IsRewardedEnabled();
    }
}
