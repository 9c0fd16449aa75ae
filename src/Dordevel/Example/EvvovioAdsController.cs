/*
 * Unity UI button handlers that exercise an ad and analytics plugin, fetched from
 * DordevelLocator.getPlugin() on every call. Start runs the plugin's Init, so the other handlers
 * assume it has already run. Results go to the text field or to the Unity log. The only state kept
 * between calls is the action returned when a native ad is placed, which a second button runs
 * later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Dordevel.Example
{
    public class EvvovioAdsController : MonoBehaviour
    {
        public MopubReceiver Receiver;
        public Text textField;
        public Text buttonText;

        public Image image;

        Action buttonAction;

        void Start()
        {
            DordevelLocator.getPlugin().Init();
        }

        public void ShowUnits()
        {
            // Builds two lines of "name=$price", one for the interstitial unit and one for the
            // rewarded unit, from the receiver's fields.
            textField.text = Receiver.InterstitialString + "=$" + Receiver.InterstitialPrice + Environment.NewLine +
                             Receiver.RewardedString + "=$" + Receiver.RewardedPrice;
        }

        public void ShowAd()
        {
            DordevelLocator.getPlugin().ShowInterstitial();
        }


        public void LoadButton()
        {
            // The plugin fills the image and text field and returns the action to run on click;
            // null means no native ad was placed, and RunButtonAction then does nothing.
            buttonAction = DordevelLocator.getPlugin().ShowNativeOn(image, textField);
            if (buttonAction != null)
            {
                Debug.Log("Loaded native!");
            }
            else
            {
                Debug.Log("No native :(");
            }
        }

        public void RunButtonAction()
        {
            if (buttonAction != null)
            {
                buttonAction();
            }
        }

        public void CheckInterstitialReady()
        {
            Debug.Log("CheckInterstitialReady: " + DordevelLocator.getPlugin().IsInterstitialLoaded);
        }

        public void ShowUnity()
        {
            // The first callback runs on reward and updates the text field; the second runs when
            // the ad closes and only logs.
            DordevelLocator.getPlugin().ShowRewardedVideoAd(() =>
            {
                Debug.Log("Rewarded!");
                textField.text = "Rewarded!";
            },
                () => { Debug.Log("On reward closed"); });
        }

        public void SendEvent()
        {
            // Sends the same event name with one to five arguments, one call per argument count.
            DordevelLocator.getPlugin().SendEvent("test1");
            DordevelLocator.getPlugin().SendEvent("test1", "test2");
            DordevelLocator.getPlugin().SendEvent("test1", "test2","test3");
            DordevelLocator.getPlugin().SendEvent("test1", "test2", "test3","test4");
            DordevelLocator.getPlugin().SendEvent("test1", "test2", "test3","test4", "test5");
            textField.text = "Events sent";
        }

        public void ShowUserIds()
        {
            textField.text = DordevelLocator.getPlugin().GetUserIds();
            Debug.Log(textField.text);
        }

        public void LoadScene()
        {
            SceneManager.LoadScene("DordevelAdsTestScene2");
        }
    }
}
