// Stand-in for the publisher's share, more-games, rating, tip and analytics SDKs: example URLs, logs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZallalinSDKManager : MonoBehaviour
{
    static ZallalinSDKManager instance;

    public string facebookUrl = "https://example.com/share/facebook";
    public string twitterUrl = "https://example.com/share/twitter";
    public string moreGamesUrl = "https://example.com/more-games";

    // The menu slots; a menu that registers after remove ads was bought takes that layout at once.
    internal readonly GameUImenuAdjust[] menus = new GameUImenuAdjust[6];
    public GameUImenuAdjust stopMenu { get => menus[0]; set => Register(0, value); }
    public GameUImenuAdjust overMenu { get => menus[1]; set => Register(1, value); }
    public GameUImenuAdjust winMenu { get => menus[2]; set => Register(2, value); }
    public GameUImenuAdjust startSurfaceControl { get => menus[3]; set => Register(3, value); }
    public GameUImenuAdjust chooseLevelControl { get => menus[4]; set => Register(4, value); }
    public GameUImenuAdjust helpControl { get => menus[5]; set => Register(5, value); }

    void Register(int slot, GameUImenuAdjust menu)
    {
        menus[slot] = menu;
        if (menu != null && SDKManager.AdsRemoved)
        {
            menu.SetHasRemoveAdsStateMenu();
        }
    }

    public static ZallalinSDKManager GetInstance()
    {
        return ServiceObject.Get(ref instance);
    }

    public void SetCurrentLastLevel(int level)
    {
        Debug.Log("ZallalinSDKManager: SetCurrentLastLevel " + level);
    }

    static void Open(string what, string url)
    {
        Debug.Log("ZallalinSDKManager: " + what + " " + url);
        Application.OpenURL(url);
    }

    public static void ShareFaceBook() => Open("ShareFaceBook", GetInstance().facebookUrl);

    public static void ShareTwitter() => Open("ShareTwitter", GetInstance().twitterUrl);

    public static void MoreGames() => Open("MoreGames", GetInstance().moreGamesUrl);

    public static void OnRemoveAds()
    {
        Debug.Log("ZallalinSDKManager: OnRemoveAds");
        // This stub's initiatePurchase always raises onPurchaseFailed, so no store dialog opens
        // and ads are never removed through this call.
        Unibiller.initiatePurchase("removeads");
    }

    public static void InstantiateInterstitialAds()
    {
        Debug.Log("ZallalinSDKManager: InstantiateInterstitialAds");
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
    }
}

public class RatemeLevelHandler : MonoBehaviour
{
    static RatemeLevelHandler instance;

    public int levelsPerRating = 3;

    readonly HashSet<string> completedLevels = new HashSet<string>();

    public static RatemeLevelHandler GetInstance()
    {
        return ServiceObject.Get(ref instance);
    }

    public void CompleteLevel(string id, Action askForRating)
    {
        bool isNew = completedLevels.Add(id);
        bool ask = isNew && completedLevels.Count % levelsPerRating == 0;
        Debug.Log("RatemeLevelHandler: CompleteLevel " + id + " (" + completedLevels.Count + " distinct"
            + (ask ? ", ask for a rating)" : ")"));
        if (ask && askForRating != null)
        {
            askForRating();
        }
    }
}

public static class MessageBox
{
    public static void ShowTip(string text, string button, Action onButton)
    {
        // The tip is only logged: no dialog appears and onButton is never called.
        Debug.Log("MessageBox: ShowTip \"" + text + "\" [" + button + "]");
    }
}

public static class MoreGameButton
{
    public static void OpenMoreGames(bool houseAd, string from)
    {
        Debug.Log("MoreGameButton: OpenMoreGames from " + from + " (houseAd " + houseAd + ")");
        Application.OpenURL(ZallalinSDKManager.GetInstance().moreGamesUrl);
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    static GoogleAnalyticsV4 current;

    public static GoogleAnalyticsV4 instance
    {
        get
        {
            return ServiceObject.Get(ref current);
        }
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        // This only logs, so unlike the Google Analytics plugin it sends no hit to the analytics
        // service.
        Debug.Log("GoogleAnalyticsV4: LogEvent " + category + " / " + action + " / " + label + " / " + value);
    }
}
