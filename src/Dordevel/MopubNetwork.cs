/*
 * Wraps the MoPub Android SDK as a source of interstitial and rewarded ads. OnInitInterstitial and
 * OnInitRewarded read the ad unit ids from DordevelIDChecker, enable a format only when its id is
 * non-empty, and start the SDK with the first enabled unit; when the SDK reports that it is
 * initialized, the callback loads each enabled format. OnBeginLoadInterstitial and
 * OnBeginLoadRewarded subscribe the SDK event handlers, which track loading state, retry failures
 * after a delay and reload after an ad expires or closes. Per-format flags keep one request in
 * flight, and lastShownAd lets a return to focus trigger a reload.
 */
using System;
using Dordevel.IDChecker;
using UnityEngine;

namespace Dordevel
{
    public class MopubNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        private bool isInterstitialEnabled;
        private bool isRewardedEnabled;

        /// <summary>
        /// Set true only by the SDK's loaded event and cleared when a new request starts, so it
        /// stays true after a show until the reload begins.
        /// </summary>
        private bool isInterstitialLoaded;
        private bool isRewardedLoaded;

        private Action onComplete;
        private Action onClose;

        private string interstitialAdUnit;
        private string rewardedAdUnit;

        /// <summary>
        /// True from a request until its loaded or failed event; while it is set, LoadInterstitial
        /// and LoadRewarded return without requesting again.
        /// </summary>
        private bool isInterstitialLoading;
        private bool isRewardedLoading;

        // 0 - non shown, 1 - shown interstitial, 2 - shown rewarded 
        private int lastShownAd;

        /// <summary>
        /// Set only inside the SDK-initialized callback, so Init is not skipped until the SDK has
        /// reported back.
        /// </summary>
        private bool isInited;

        private void Init(string adUnitToInit)
        {
            if (!isInited)
            {
                var config = new MoPubBase.SdkConfiguration
                {
                    AdUnitId = adUnitToInit,
                    MediatedNetworks = new MoPubBase.MediatedNetwork[]
                    {
                        new MoPubBase.SupportedNetwork.AdMob(),
                        new MoPubBase.SupportedNetwork.Unity(),
                        new MoPubBase.SupportedNetwork.AppLovin(),
                        new MoPubBase.SupportedNetwork.Facebook(),
                        new MoPubBase.SupportedNetwork.IronSource()
                    }
                };

                // Consent is granted or revoked from the plugin's personalized-ads setting before
                // InitializeSdk runs.
                if (DordevelLocator.getPlugin().CanShowPersonalizedAds)
                {
                    MoPubAndroid.PartnerApi.GrantConsent();
                }
                else
                {
                    MoPubAndroid.PartnerApi.RevokeConsent();
                }

                MoPubAndroid.InitializeSdk(config);

                // The callback reads the enabled flags and ad units when it fires, so both OnInit
                // methods must have run by then for both formats to load; a rewarded unit set up
                // after that point is not loaded here.
                MoPubManager.OnSdkInitializedEvent += s =>
                {
                    if (isInterstitialEnabled)
                    {
                        MoPubAndroid.LoadInterstitialPluginsForAdUnits(new[] {interstitialAdUnit});
                    }

                    if (isRewardedEnabled)
                    {
                        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new[] {rewardedAdUnit});
                    }

                    isInited = true;
                    // Only the enabled ad types are loaded; a disabled one has no ad unit to request.
                    if (isInterstitialEnabled)
                    {
                        LoadInterstitial();
                    }

                    if (isRewardedEnabled)
                    {
                        LoadRewarded();
                    }
                };
            }
        }

        // --------------------------------------------------------------
        // Interstitial
        // --------------------------------------------------------------
        public void OnInitInterstitial()
        {
            // A missing or empty id leaves interstitials disabled, and Init is not called from
            // here.
            interstitialAdUnit = DordevelIDChecker.GetTokenByType(TokenType.Mopub_interstitial);
            isInterstitialEnabled = !string.IsNullOrEmpty(interstitialAdUnit);
            isInterstitialLoading = false;

            if (isInterstitialEnabled)
            {
                // Interstitials take precedence: OnInitRewarded starts the SDK only when
                // interstitials are disabled.
                Init(interstitialAdUnit);
            }
        }

        /// <summary>
        /// The delayed retry goes through this method, so a retry that arrives after another
        /// request has already succeeded does nothing.
        /// </summary>
        private void LoadInterstitialIfNotLoaded()
        {
            if (!isInterstitialLoaded)
            {
                LoadInterstitial();
            }
        }

        private void LoadInterstitial()
        {
            if (isInterstitialLoading)
            {
                return;
            }

            // Clearing the loaded flag first makes IsInterstitialReady report false for the whole
            // request.
            isInterstitialLoaded = false;
            isInterstitialLoading = true;
            MoPubAndroid.RequestInterstitialAd(interstitialAdUnit);

            Debug.Log(GetType().Name + " interstitial ads begin to load...");
        }

        /// <summary>
        /// Each call adds another set of handlers, so a second call would run every reaction twice;
        /// each handler ignores events for other ad units.
        /// </summary>
        public void OnBeginLoadInterstitial()
        {
            MoPubManager.OnInterstitialFailedEvent += (adUnit, error) =>
            {
                if (adUnit != interstitialAdUnit)
                {
                    return;
                }

                isInterstitialLoading = false;
                // The retry is scheduled through the plugin's ExecuteWithDelay with a value of 30
                // and runs LoadInterstitialIfNotLoaded.
                DordevelLocator.getPlugin().ExecuteWithDelay(30, LoadInterstitialIfNotLoaded);
                Debug.Log(GetType().Name + " interstitial ads failed to load... " + error);
            };

            MoPubManager.OnInterstitialLoadedEvent += adUnit =>
            {
                if (adUnit != interstitialAdUnit)
                {
                    return;
                }

                isInterstitialLoading = false;
                isInterstitialLoaded = true;
                Debug.Log(GetType().Name + " interstitial ads loaded...");
            };

            MoPubManager.OnInterstitialExpiredEvent += adUnit =>
            {
                if (adUnit != interstitialAdUnit)
                {
                    return;
                }

                // Expiry and dismissal both request a new ad; if a request is already loading,
                // LoadInterstitial returns early.
                LoadInterstitial();
            };

            MoPubManager.OnInterstitialDismissedEvent += adUnit =>
            {
                if (adUnit != interstitialAdUnit)
                {
                    return;
                }

                LoadInterstitial();
            };
        }

        public bool IsInterstitialReady()
        {
            Debug.Log("MopubNetwork IsInterstitialReady");
            return isInterstitialLoaded;
        }

        public void ShowInterstitial()
        {
            Debug.Log(GetType().Name + " interstitial show...");
            // Recorded so that OnApplicationFocus can reload this format when focus returns.
            lastShownAd = 1;
            MoPubAndroid.ShowInterstitialAd(interstitialAdUnit);
        }

        public bool IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        // --------------------------------------------------------------
        // Rewarded
        // --------------------------------------------------------------
        public void OnInitRewarded(Action onComplete, Action onClose)
        {
            // A later call replaces both callbacks; null callbacks are allowed, since the handlers
            // check for null before invoking them.
            this.onComplete = onComplete;
            this.onClose = onClose;
            rewardedAdUnit = DordevelIDChecker.GetTokenByType(TokenType.Mopub_rewarded);
            isRewardedEnabled = !string.IsNullOrEmpty(rewardedAdUnit);
            isRewardedLoading = false;

            if (isRewardedEnabled && !isInterstitialEnabled)
            {
                Init(rewardedAdUnit);
            }
        }

        private void LoadRewardedIfNotLoaded()
        {
            if (!isRewardedLoaded)
            {
                LoadRewarded();
            }
        }

        private void LoadRewarded()
        {
            if (isRewardedLoading)
            {
                return;
            }

            isRewardedLoaded = false;
            isRewardedLoading = true;
            MoPubAndroid.RequestRewardedVideo(rewardedAdUnit);

            Debug.Log(GetType().Name + " rewarded ads begin to load...");
        }

        public void OnBeginLoadRewarded()
        {
            MoPubManager.OnRewardedVideoFailedEvent += (adUnit, error) =>
            {
                if (adUnit != rewardedAdUnit)
                {
                    return;
                }

                isRewardedLoading = false;
                DordevelLocator.getPlugin().ExecuteWithDelay(30, LoadRewardedIfNotLoaded);
                Debug.Log(GetType().Name + " rewarded ads failed to load... " + error);
            };

            MoPubManager.OnRewardedVideoLoadedEvent += adUnit =>
            {
                if (adUnit != rewardedAdUnit)
                {
                    return;
                }

                isRewardedLoaded = true;
                isRewardedLoading = false;
                Debug.Log(GetType().Name + " rewarded ads loaded...");
            };

            MoPubManager.OnRewardedVideoExpiredEvent += adUnit =>
            {
                if (adUnit != rewardedAdUnit)
                {
                    return;
                }

                LoadRewarded();
            };

            MoPubManager.OnRewardedVideoClosedEvent += adUnit =>
            {
                if (adUnit != rewardedAdUnit)
                {
                    return;
                }

                // onClose runs on every close of this unit, before the reload request, whether or
                // not a reward was granted.
                if (onClose != null)
                {
                    onClose();
                }

                LoadRewarded();
            };

            // onComplete runs only on the SDK's reward event, which is separate from the close
            // event, so one rewarded show can trigger both callbacks.
            MoPubManager.OnRewardedVideoReceivedRewardEvent += (adUnit, reward, rewardValue) =>
            {
                if (adUnit != rewardedAdUnit)
                {
                    return;
                }

                Debug.Log(GetType().Name + " rewarded shown...");
                if (onComplete != null)
                {
                    onComplete();
                }
            };
        }

        public bool IsRewardedReady()
        {
            return isRewardedLoaded;
        }

        public void ShowRewarded()
        {
            Debug.Log(GetType().Name + " rewarded show...");
            lastShownAd = 2;
            MoPubAndroid.ShowRewardedVideo(rewardedAdUnit);
        }

        public bool IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }

        /// <summary>
        /// A value of 2 schedules LoadRewarded and 1 schedules LoadInterstitial, each after a 0.5
        /// delay. The value is then reset to 0, so only the first focus after a show reloads, and
        /// the loading guard drops the request if a close or dismiss handler already started one.
        /// </summary>
        public void OnApplicationFocus()
        {
            Debug.Log("OnApplicationFocus " + lastShownAd);
            if (lastShownAd == 2)
            {
                DordevelLocator.getPlugin().ExecuteWithDelay(.5f, LoadRewarded);
            }
            else if (lastShownAd == 1)
            {
                DordevelLocator.getPlugin().ExecuteWithDelay(.5f, LoadInterstitial);
            }

            lastShownAd = 0;
        }
    }
}
