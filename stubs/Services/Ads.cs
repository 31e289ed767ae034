// Stand-in for the ad mediation SDK: placeholder ads fetched, shown once and logged; no network.
using System;
using System.Collections.Generic;
using UnityEngine;

// Makes a service on its own kept GameObject, again once the host's world reset has destroyed it.
internal static class ServiceObject
{
    internal static T Get<T>(ref T instance) where T : MonoBehaviour, new()
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
            UnityEngine.Object.DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }
}

public class SDKManager : MonoBehaviour
{
    public enum InterstitialAdsType
    {
        InterstitialAd,
        InterstitialHouseAd,
    }

    static SDKManager instance;

    public bool showHouseAdWhileNoInterstitialAds = true;

    bool bannerLoaded;
    bool bannerShown;

    public static SDKManager Instance()
    {
        return ServiceObject.Get(ref instance);
    }

    internal static bool AdsRemoved => PlayerPrefs.GetInt("SDKManager.removeAds", 0) == 1;

    static IronSourceAdsManagers Ads => IronSourceAdsManagers.Instance();

    static void Log(string step, string result)
    {
        Ads.Report("SDKManager: " + step + " (" + (AdsRemoved ? "ads removed" : result) + ")");
    }

    public void ShowInterstitialAds(InterstitialAdsType type)
    {
        bool house = type == InterstitialAdsType.InterstitialHouseAd;
        Log("ShowInterstitialAds " + type, AdsRemoved ? "" : house ? "shown" : Ads.Use(ref Ads.interstitial) ? "shown"
            : showHouseAdWhileNoInterstitialAds ? "none loaded, house ad shown" : "none loaded");
    }

    public void LoadBannerAd(string placement, bool hide)
    {
        bannerLoaded = !AdsRemoved;
        bannerShown = bannerLoaded && !hide;
        Log("LoadBannerAd", hide ? "loaded, hidden" : "loaded, shown");
    }

    public void ShowBannerAd(string placement)
    {
        bannerShown = bannerLoaded;
        Log("ShowBannerAd", bannerLoaded ? "shown" : "none loaded");
    }

    public void HideBannerAd()
    {
        Log("HideBannerAd", bannerShown ? "hidden" : "none shown");
        bannerShown = false;
    }

    public void DestroyBannerAd()
    {
        Log("DestroyBannerAd", bannerLoaded ? "destroyed" : "none loaded");
        bannerLoaded = bannerShown = false;
    }

    public void WatchRewardAd(SDKComponent component)
    {
        bool shown = !AdsRemoved && Ads.Use(ref Ads.rewardVideo);
        Log("WatchRewardAd", shown ? "shown" : "none loaded");
        // The reward is granted in this same call with no video played; a real reward ad grants it
        // only after the player has watched it.
        if (shown && component != null)
        {
            component.OnRewardAdCompleted();
        }
    }

    public void onTransactionsRestoredEvent(bool success)
    {
        Log("onTransactionsRestoredEvent", success ? "restored" : "failed");
    }

    public void OnBuy()
    {
        PlayerPrefs.SetInt("SDKManager.removeAds", 1);
        bannerLoaded = bannerShown = false;
        Log("OnBuy", "");
        foreach (GameUImenuAdjust menu in ZallalinSDKManager.GetInstance().menus)
        {
            if (menu != null)
            {
                menu.SetHasRemoveAdsStateMenu();
            }
        }
    }
}

public class SDKComponent : MonoBehaviour
{
    public virtual void OnRewardAdCompleted()
    {
        Debug.Log("SDKComponent: OnRewardAdCompleted");
    }
}

public class IronSourceAdsManagers : MonoBehaviour
{
    static IronSourceAdsManagers instance;

    public bool autoRefetchWhileFetchFail = true;
    public event Action<string> additionLogInfo;

    internal bool interstitial;
    internal bool rewardVideo;

    public static IronSourceAdsManagers Instance()
    {
        return ServiceObject.Get(ref instance);
    }

    internal void Report(string text)
    {
        Debug.Log(text);
        additionLogInfo?.Invoke(text);
    }

    void Log(string text) => Report("IronSourceAdsManagers: " + text);

    internal bool Use(ref bool loaded)
    {
        bool had = loaded;
        loaded = false;
        return had;
    }

    public void validateIntegration()
    {
        Log("validateIntegration (placeholder ads; interstitial " + interstitial + ", reward video " + rewardVideo + ")");
    }

    public void FetchAds()
    {
        Log("FetchAds (autoRefetchWhileFetchFail " + autoRefetchWhileFetchFail + ")");
        // Both ads count as loaded at once and the fetch cannot fail, whereas the mediation SDK
        // loads over the network and reports availability later through its callbacks.
        interstitial = rewardVideo = true;
        Log("interstitial loaded");
        Log("reward video loaded");
    }
}

public class ScrollableText : MonoBehaviour
{
    public List<string> messages = new List<string>();

    public void Append(string text)
    {
        messages.Add(text);
    }
}
