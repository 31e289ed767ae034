/*
 * Drives the ad test screen, the billing demo, the share and more-games links and the more-games
 * promotion inside EngineHost. EngineHost builds objects in Build, advances time with Frame and
 * Frames, and records log lines and opened URLs for the assertions. Each test calls the
 * components' public handlers directly, then checks their state against EngineHost.log. The
 * managers are reached through their Instance or GetInstance singletons, so flags set on them
 * before a build are the ones the built components see.
 */
using System.Linq;
using PromotSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : EngineTest
{
    [Fact]
    public void AdTestScreenNumbersEachAdStepInItsConsoleUntilDisabled()
    {
        AdsTestDemo demo = null;
        // Both flags are cleared before the screen is built, so the toggle calls below are what
        // turn them on, as the assertion after them checks.
        SDKManager.Instance().showHouseAdWhileNoInterstitialAds = false;
        IronSourceAdsManagers.Instance().autoRefetchWhileFetchFail = false;
        EngineHost.Build(() =>
        {
            demo = new GameObject("AdsTest").AddComponent<AdsTestDemo>();
            demo.console = demo.gameObject.AddComponent<ScrollableText>();
            demo.autoRefetch = demo.gameObject.AddComponent<Toggle>();
            demo.showHouseadWhileNoAds = new GameObject("HouseAd").AddComponent<Toggle>();
        });
        EngineHost.Frame();
        Assert.Same(IronSourceAdsManagers.Instance(), demo.manager);
        Assert.False(demo.autoRefetch.isOn || demo.showHouseadWhileNoAds.isOn);
        demo.ToggleAutoFetch(true);
        demo.ToggleShowHouseAdsWhileNoInterstitialAd(true);
        Assert.True(demo.manager.autoRefetchWhileFetchFail && SDKManager.Instance().showHouseAdWhileNoInterstitialAds);

        demo.HideBannerAd();
        demo.FetchAds();
        demo.ShowRewardVideo();
        // The count is taken before disabling, so the second FetchAds must add no line while the
        // component is off.
        int shown = demo.console.messages.Count;
        demo.enabled = false;
        demo.FetchAds();

        Assert.Equal(shown, demo.console.messages.Count);
        // Every console line starts with its own index and "--> ", counted from zero in the order
        // written.
        Assert.All(demo.console.messages, line => Assert.StartsWith(demo.console.messages.IndexOf(line) + "--> ", line));
        // The rewarded video's completion callback is the newest line, so its number is one less
        // than the count.
        Assert.Equal(shown - 1 + "--> OnRewardAdCompleted", demo.console.messages.Last());
    }

    [Fact]
    public void BillingAnswersUnpaidUntilATestCompletesTheRemoveAdsPurchase()
    {
        UnibillDemo billing = Make<UnibillDemo>();
        UnibillDemo second = Make<UnibillDemo>();
        // Builds a menu of the given type with a remove-ads object and one button, sets (5, 0, 0)
        // as the button start once ads are removed, then runs one frame.
        GameUImenuAdjust Menu(MenuType type)
        {
            GameUImenuAdjust made = null;
            EngineHost.Build(() =>
            {
                made = new GameObject(type + "Menu").AddComponent<GameUImenuAdjust>();
                made.menuType = type;
                made.removeAdsRectTransform = new GameObject("RemoveAds");
                made.buttonList = new[] { new GameObject("Next").AddComponent<GameUImenuAdjustElement>() };
                made.hasRemoveAdsStartPosition = new Vector3(5, 0, 0);
            });
            EngineHost.Frame();
            return made;
        }
        GameUImenuAdjust menu = Menu(MenuType.Win);
        // Under Unity's equality the second UnibillDemo compares equal to null, while the first
        // stays the Instance and the biller reports ready exactly once.
        Assert.True(second == null);
        Assert.Same(billing, UnibillDemo.Instance);
        Assert.Single(EngineHost.log, "onBillerReady:SUCCESS");

        // Before any purchase, asking to remove ads logs a failed purchase, and the open menu
        // keeps its remove-ads object.
        Make<GameLinkMethod>().OnRemoveAds();
        Assert.Contains("Purchase failed: removeads", EngineHost.log);
        Assert.True(menu.removeAdsRectTransform.activeSelf);

        // Completing the purchase updates the menu already open: remove-ads is hidden and its one
        // button moves to (5, 0, 0).
        Unibiller.CompletePurchaseForTest("removeads");
        Assert.Contains("Remove Ads has now been purchased 1 times.", EngineHost.log);
        Assert.False(menu.removeAdsRectTransform.activeSelf);
        Assert.Equal(new Vector3(5, 0, 0), menu.buttonList[0].transform.localPosition);
        // A menu built after the purchase starts in the same no-ads layout.
        GameUImenuAdjust later = Menu(MenuType.Pause);
        Assert.False(later.removeAdsRectTransform.activeSelf);
        Assert.Equal(new Vector3(5, 0, 0), later.buttonList[0].transform.localPosition);
    }

    [Fact]
    public void WithoutItsInventoryBillingDeactivatesAndNeverStarts()
    {
        // The resource is taken out of the build for this test only.
        string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "unibillInventory.json");
        // The finally block moves the file back even when an assertion throws, so later tests
        // still find the inventory.
        System.IO.File.Move(file, file + ".aside");
        try
        {
            UnibillDemo billing = Make<UnibillDemo>();
            EngineHost.Frame();
            Assert.False(billing.gameObject.activeSelf);
            Assert.DoesNotContain(EngineHost.log, line => line.StartsWith("Unibiller"));
        }
        finally
        {
            System.IO.File.Move(file + ".aside", file);
        }
    }

    [Fact]
    public void LinksOpenTheirUrlsAndPromotionPlaysEachIntervalThenShakes()
    {
        GameLinkMethod links = Make<GameLinkMethod>();
        links.OnShareFaceBook();
        links.OnShareTwitter();
        links.OnMoreGames();
        ZallalinSDKManager z = ZallalinSDKManager.GetInstance();
        Assert.Equal(new[] { z.facebookUrl, z.twitterUrl, z.moreGamesUrl }, EngineHost.openedUrls);

        MoreGameAnimation more = null;
        UITween shake = null;
        EngineHost.Build(() =>
        {
            more = new GameObject("MoreGames").AddComponent<MoreGameAnimation>();
            more.hasObject = new GameObject("Has");
            more.noObject = new GameObject("No");
            more.yoAnimation = more.hasObject.AddComponent<UiAnimation>();
            more.timeDuration = 2;
            shake = new GameObject("Shake").AddComponent<UITween>();
            shake.tweenName = "yojoShake";
            shake.tweenType = UITween.UITweenType.uiScale;
        });
        // Twenty 0.25 s frames make 5 s; with the promotion not enabled, the "No" object shows,
        // "Has" hides and no animation plays.
        EngineHost.Frames(20, 0.25f);
        Assert.True(more.noObject.activeSelf);
        Assert.False(more.hasObject.activeSelf);
        Assert.DoesNotContain(EngineHost.log, l => l.StartsWith("UiAnimation"));

        PromotSystemManagers.Instance().enablePromot = true;
        // With time scale 0 the promotion still runs, because its animation is logged on unscaled
        // time.
        Time.timeScale = 0;
        int Plays() => EngineHost.log.Count(l => l == "UiAnimation: PlayOnce Has (0.5 s, unscaled)");
        // Plays in the first frame, whose time the animation already counts: it ends in the second.
        EngineHost.Frames(2, 0.25f);
        Assert.False(more.noObject.activeSelf);
        Assert.Equal("UiAnimation: Has ended", EngineHost.log.Last());
        Assert.True(shake.isTweening);
        // The asserts place the next play 2 s (timeDuration, eight frames) after the 0.5 s
        // animation ends: there is still one play after ten frames and a second in the eleventh.
        EngineHost.Frames(8, 0.25f);
        Assert.Equal(1, Plays());
        EngineHost.Frame(0.25f);
        Assert.Equal(2, Plays());
    }
}
