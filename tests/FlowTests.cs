/*
 * Checks the flow between scenes: boot and splash, cover buttons, level tiles and level select,
 * the loading overlay, sound settings and the back key. A test registers scene builders with
 * OnScene, then opens a scene with Open, which loads it by name and runs one frame. The loaded
 * list, filled from SceneManager.sceneLoaded, records each load in order with a trailing plus for
 * additive ones, and most assertions compare it or read Application.loadedLevelName. Saved
 * progress lives in PlayerPrefs keys named Level followed by a level number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests : EngineTest
{
    /// <summary>
    /// Every scene load in this test, in order, with "+" added for additive loads.
    /// </summary>
    readonly List<string> loaded = new List<string>();

    public FlowTests()
    {
        // Runs in the constructor body, after the base constructor has reset the engine, so it
        // catches every load the test makes.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name + (mode == LoadSceneMode.Additive ? "+" : ""));
    }

    /// <summary>The host builds these objects each time the scene loads.</summary>
    static void OnScene(string name, Action build)
    {
        // The handler stays registered, so the objects are built again on every later load of that
        // scene name.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == name)
            {
                build();
            }
        };
    }

    static void Open(string scene)
    {
        // One frame after the load lets the new scene's objects start before the test looks at
        // them.
        Application.LoadLevel(scene);
        EngineHost.Frame();
    }

    /// <summary>A tile as the level grid holds it: two digit slots, a lock, three star slots.</summary>
    static LevelItem Tile(int index, List<Sprite> digits, Sprite light, Sprite dark)
    {
        // A tile's level is one more than the index in its name: indices 0, 1, 2 and 9 give levels
        // 1, 2, 3 and 10.
        var tile = new GameObject("Level" + index).AddComponent<LevelItem>();
        tile.levelNumFormatHead = "Level";
        tile.numberSpritArray = digits;
        tile.lightStartSprite = light;
        tile.darkStarSprite = dark;
        // Each digit image sits under its own slot, Tens first, then Ones; a hidden leading zero
        // shows up as an inactive slot.
        tile.levelNumImage = new[] { "Tens", "Ones" }.Select(n => Add<Image>("Digit", Add<RectTransform>(n, tile))).ToArray();
        tile.lockLevel = Add<Image>("Lock", tile);
        tile.starsParent = Add<RectTransform>("Stars", tile);
        // Each star image sits under its own slot within starsParent.
        Image[] stars = Enumerable.Range(1, 3).Select(i => Add<Image>("Star", Add<RectTransform>("Slot" + i, tile.starsParent))).ToArray();
        (tile.star1, tile.star2, tile.star3) = (stars[0], stars[1], stars[2]);
        return tile;
    }

    [Fact]
    public void BootReachesTheCoverAndKeepsSceneLoad()
    {
        // The boot scene holds only SceneLoad, which moves on to the cover by itself and survives
        // that load.
        OnScene("Boot", () => new GameObject("SceneLoad").AddComponent<SceneLoad>());
        Open("Boot");
        EngineHost.Frames(3);

        Assert.Equal(new[] { "Boot", "gamecover" }, loaded);
        Assert.NotNull(GameObject.Find("SceneLoad"));

        // The splash moves on to the cover within three frames as well.
        OnScene("Splash", () => new GameObject("Splash").AddComponent<SplashControl>());
        Open("Splash");
        EngineHost.Frames(3);
        Assert.Equal("gamecover", loaded.Last());
    }

    [Fact]
    public void CoverButtonsLoadLevelSelectAndHelp()
    {
        OnScene("gamecover", () => new GameObject("Cover").AddComponent<GameCover>());
        Open("gamecover");
        // OnStart loads level select on the next frame; after the cover is reopened, OnHelp loads
        // the how-to-play scene.
        Object.FindObjectOfType<GameCover>().OnStart();
        EngineHost.Frame();
        Assert.Equal("levelselect", Application.loadedLevelName);

        Open("gamecover");
        Object.FindObjectOfType<GameCover>().OnHelp();
        EngineHost.Frame();
        Assert.Equal("howtoplay", Application.loadedLevelName);
    }

    [Fact]
    public void LevelTilesShowDigitsStarsAndLocks()
    {
        var digits = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToList();
        Sprite light = new Sprite(), dark = new Sprite();
        // Level 1 holds two stars, which opens level 2; level 2 has no saved value, so level 3
        // stays locked.
        PlayerPrefs.SetInt("Level1", 2);
        LevelItem[] tiles = null;
        // Build makes the tiles as a scene would, so Awake runs once all four exist.
        EngineHost.Build(() => tiles = new[] { 0, 1, 2, 9 }.Select(i => Tile(i, digits, light, dark)).ToArray());
        EngineHost.Frame();

        Assert.Equal(new[] { 1, 2, 3, 10 }, tiles.Select(t => t.level));
        Assert.Same(digits[1], tiles[0].levelNumImage[1].sprite);
        // For level 1 the tens slot is hidden and the ones slot shows the 1.
        Assert.False(tiles[0].levelNumImage[0].transform.parent.gameObject.activeSelf);
        Assert.True(tiles[0].levelNumImage[1].transform.parent.gameObject.activeSelf);
        // Only leading zeros hide: level 10 keeps its 0.
        Assert.Same(digits[0], tiles[3].levelNumImage[1].sprite);
        Assert.True(tiles[3].levelNumImage[1].transform.parent.gameObject.activeSelf);
        // Two saved stars light the first two star images and leave the third dark.
        Assert.Equal(new[] { light, light, dark }, new[] { tiles[0].star1.sprite, tiles[0].star2.sprite, tiles[0].star3.sprite });
        Assert.False(tiles[1].lockFlag);
        Assert.Equal(new[] { dark, dark, dark }, new[] { tiles[1].star1.sprite, tiles[1].star2.sprite, tiles[1].star3.sprite });
        // A locked tile shows its lock at full scale and shrinks its digits to zero.
        Assert.True(tiles[2].lockFlag);
        Assert.Equal(Vector3.one, tiles[2].lockLevel.transform.localScale);
        Assert.Equal(Vector3.zero, tiles[2].levelNumImage[1].transform.localScale);

        // With debugVersion on, the level-3 tile opens even though level 2 has no stars.
        LevelTimeManager.GetInstance().debugVersion = true;
        LevelItem third = null;
        EngineHost.Build(() => third = Tile(2, digits, light, dark));
        EngineHost.Frame();
        Assert.False(third.lockFlag);
        Assert.Equal(Vector3.zero, third.lockLevel.transform.localScale);
    }

    [Fact]
    public void LevelSelectLoadsOnlyOpenLevels()
    {
        var digits = Enumerable.Range(0, 10).Select(i => new Sprite()).ToList();
        // With level 1 cleared, the level-2 tile is open and the level-3 tile locked.
        PlayerPrefs.SetInt("Level1", 1);
        OnScene("levelselect", () =>
        {
            var select = new GameObject("LevelSelect").AddComponent<LevelSelectCtrl>();
            select.removeGames = new GameObject("RemoveAds");
            Tile(1, digits, new Sprite(), new Sprite());
            Tile(2, digits, new Sprite(), new Sprite());
        });
        Open("levelselect");
        EngineHost.Frame();
        var ctrl = Object.FindObjectOfType<LevelSelectCtrl>();
        LevelItem[] tiles = Object.FindObjectsOfType<LevelItem>();

        // tiles[1] is the locked level-3 tile here, so picking it loads nothing even after 300
        // frames.
        ctrl.OnLevel(tiles[1]);
        EngineHost.Frames(300);
        Assert.Equal(new[] { "levelselect" }, loaded);

        ctrl.HideRemoveAdsButton();
        Assert.False(ctrl.removeGames.activeSelf);
        // tiles[0] is the open level-2 tile: it sets the current level, then loads Scene and adds
        // Level2 to it.
        ctrl.OnLevel(tiles[0]);
        Assert.Equal(2, Main.GetSingle().nowlevel);
        EngineHost.Frames(300);
        Assert.Equal(new[] { "levelselect", "Scene", "Level2+" }, loaded);

        Open("levelselect");
        // GoBack returns to the cover on the next frame.
        Object.FindObjectOfType<LevelSelectCtrl>().GoBack();
        EngineHost.Frame();
        Assert.Equal("gamecover", loaded.Last());
    }

    [Fact]
    public void LoadingOverlayWaitsLoadsAndGoes()
    {
        // A plain load with no overlay arguments puts timeScale back to 1, shows no overlay and
        // loads in the next frame.
        Time.timeScale = 0;
        Loading.LoadScene("Plain", LoadingType.Normal);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<Loading>());
        EngineHost.Frame();
        Assert.Equal(new[] { "Plain" }, loaded);

        // Each load type is run through the same overlay sequence; Additive and AdditiveAsync come
        // last in the enum, so only they record "+".
        foreach (LoadingType type in new[] { LoadingType.Normal, LoadingType.Async, LoadingType.Additive, LoadingType.AdditiveAsync })
        {
            loaded.Clear();
            int calls = 0;
            // The callback, the 0.5 and the true are passed alike for every type, so timings
            // differ only by load type.
            Loading.LoadScene("Target", type, () => calls++, 0.5f, true);
            Loading overlay = Loading.currentLoading;
            Assert.NotNull(overlay.percentText);
            float start = Time.unscaledTime, wait = overlay.loadingDelay + overlay.loadingDelayAfterShowAds;
            // The load happens within 0.05 s after the overlay's two delays added together,
            // whatever the type.
            EngineHost.FramesUntil(() => loaded.Count > 0, 600);
            Assert.InRange(Time.unscaledTime - start, wait, wait + 0.05f);
            Assert.Equal(type >= LoadingType.Additive ? "Target+" : "Target", loaded.Single());

            // The callback comes only after a further loadingDelayAfter, when the text reads 100%.
            EngineHost.FramesUntil(() => calls > 0, 600);
            Assert.True(Time.unscaledTime - start > wait + overlay.loadingDelayAfter);
            Assert.Equal("100%", overlay.percentText.text);
            EngineHost.Frames(30);
            // The callback runs exactly once and the overlay destroys itself within 30 more
            // frames.
            Assert.Equal(1, calls);
            Assert.True(overlay == null);
        }

        OnScene("Next", () => new GameObject("LoadAd").AddComponent<LoadAd>());
        // With a 10 s delay the overlay is still waiting when another scene, whose build adds a
        // LoadAd, is opened; after one more frame no overlay remains.
        Loading.LoadScene("Later", LoadingType.Async, null, 10, true);
        Open("Next");
        EngineHost.Frame();
        Assert.Null(Object.FindObjectOfType<Loading>());
    }

    [Fact]
    public void SettingAppliesSavedOffAndTogglesItsPanel()
    {
        // Sound is saved as off while music has no saved value, and the test expects music to show
        // as on.
        PlayerPrefs.SetString("isSoundOn", "False");
        Setting setting = null;
        UITween panel = null;
        EngineHost.Build(() =>
        {
            setting = new GameObject("Setting").AddComponent<Setting>();
            setting.music = Add<SoundButton>("Music", setting);
            setting.sound = Add<SoundButton>("Sound", setting);
            setting.sound.isMusic = false;
            setting.music.openSprite = Add<Image>("On", setting.music);
            setting.sound.openSprite = Add<Image>("On", setting.sound);
            panel = Add<UITween>("Panel", setting);
            (panel.tweenName, panel.tweenType, panel.showTargetScale) = ("Setting", UITween.UITweenType.uiScale, Vector3.one);
        });
        EngineHost.Frame();
        Assert.False(setting.sound.isOn);
        Assert.False(setting.sound.openSprite.enabled);
        Assert.True(setting.music.openSprite.enabled);
        // One click turns sound on and the test expects both keys to read "True" afterwards.
        setting.sound.OnClick();
        Assert.Equal("True", PlayerPrefs.GetString("isSoundOn"));
        Assert.Equal("True", PlayerPrefs.GetString("isMusicOn"));

        // Each Toggle flips the panel; 60 frames give the scale tween time to finish at one, then
        // at zero.
        setting.Toggle();
        EngineHost.Frames(60);
        Assert.Equal(Vector3.one, panel.transform.localScale);
        setting.Toggle();
        EngineHost.Frames(60);
        Assert.Equal(Vector3.zero, panel.transform.localScale);
    }

    /// <summary>
    /// Pressing and releasing across two frames makes one key-down per call.
    /// </summary>
    static void Escape()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.Frame();
    }

    [Fact]
    public void BackKeyPausesAndExitDialogOpensOnce()
    {
        // Two builders for the same scene both run on each load: one holds the back panel with a
        // link, the other listens for the back key.
        OnScene("Menu", () => new GameObject("Back").AddComponent<BackPressedControl>().url = "https://example.com/more");
        OnScene("Menu", () => new GameObject("ExitDown").AddComponent<ExitDown>());
        OnScene("Loading", () => new GameObject("ExitDown").AddComponent<ExitDown>());
        Open("Menu");
        var back = Object.FindObjectOfType<BackPressedControl>();
        Escape();
        // The first back press shows the panel, stops time and opens one exit dialog named
        // ExitGame.
        Assert.Equal(Vector3.one, back.transform.localScale);
        Assert.Equal(0, Time.timeScale);
        Assert.Single(Object.FindObjectsOfType<ExitGame>());
        Assert.Equal("ExitGame", Object.FindObjectOfType<ExitGame>().name);
        // A second press hides the panel and restarts time without opening a second dialog.
        Escape();
        Assert.Equal(Vector3.zero, back.transform.localScale);
        Assert.Equal(1, Time.timeScale);
        Assert.Single(Object.FindObjectsOfType<ExitGame>());

        back.moreGames();
        // With an empty address moreGames opens nothing, so only the first call is recorded.
        back.url = "";
        back.moreGames();
        Assert.Equal(new[] { "https://example.com/more" }, EngineHost.openedUrls);
        back.Quit();
        Assert.True(EngineHost.quitRequested);

        EngineHost.quitRequested = false;
        ExitGame exit = Object.FindObjectOfType<ExitGame>();
        exit.Yes();
        Assert.True(EngineHost.quitRequested);
        // No closes the dialog, which is gone after a frame; a new one opened by Escape closes
        // after ShowMoreGame too, opening the more-games address held by the SDK manager
        // singleton.
        exit.No();
        EngineHost.Frame();
        Assert.True(exit == null);
        Escape();
        Object.FindObjectOfType<ExitGame>().ShowMoreGame();
        EngineHost.Frame();
        Assert.Null(Object.FindObjectOfType<ExitGame>());
        Assert.Equal(ZallalinSDKManager.GetInstance().moreGamesUrl, EngineHost.openedUrls.Last());

        // In the Loading scene the same back-key listener opens no dialog.
        Open("Loading");
        Escape();
        Assert.Null(Object.FindObjectOfType<ExitGame>());
    }
}
