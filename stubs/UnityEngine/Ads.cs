// Stand-ins for the ad services: the Unity Ads SDK (UnityEngine.Advertisements) and the AdMob
// plug-in's ad object (admobdemo). They show nothing and log what would show.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // False as on a platform without ad support: the SDK is then never initialized.
        public static bool isSupported = true;
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log($"Ads: SDK initialized for game {gameId}{(testMode ? " in test mode" : "")}");
        }

        // A placement is ready once the SDK is initialized and the placement id is not empty.
        public static bool IsReady(string placementId) => isInitialized && !string.IsNullOrEmpty(placementId);

        // A video shown plays to its end.
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log($"Ads: video {placementId} shown");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

// The AdMob plug-in's ad object: one persistent instance.
public class admobdemo : MonoBehaviour
{
    public static admobdemo instance;
    public bool bannerShown;
    public int interstitialsShown;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowBannerAd()
    {
        bannerShown = true;
        Debug.Log("AdMob: banner shown");
    }

    public void RemoveBannerAd()
    {
        bannerShown = false;
        Debug.Log("AdMob: banner removed");
    }

    public void ShowInterstitialAd()
    {
        interstitialsShown++;
        Debug.Log("AdMob: interstitial shown");
    }
}
