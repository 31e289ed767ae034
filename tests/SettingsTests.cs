/*
 * Checks values the game reads at startup: level times from the resource, the music preference
 * saved through PlayerPrefs, and the level number Main takes from the scene name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : EngineTest
{
    [Fact]
    public void LevelTimesComeFromTheResource()
    {
        LevelTimeManager levels = LevelTimeManager.GetInstance();

        Assert.False(levels.debugVersion);
        Assert.Equal(20, levels.gameTimeArray.Length);
        // Level numbers count from one, so level 1 reads index 0 plus actionTimeAdded; level 25,
        // past the 20 entries, reads the last entry.
        Assert.Equal(levels.gameTimeArray[0] + levels.actionTimeAdded, levels.GetGameTime(1));
        Assert.Equal(levels.gameTimeArray[19] + levels.actionTimeAdded, levels.GetGameTime(25));
    }

    [Fact]
    public void DebugVersionDoublesTheLastTimeOnEveryLevel()
    {
        LevelTimeManager levels = null;
        EngineHost.Build(() =>
        {
            levels = new GameObject("LevelTimeManager").AddComponent<LevelTimeManager>();
            levels.gameTimeArray = new float[] { 60, 70, 90 };
        });

        // Each of the three entries becomes 180, which is the last entry, 90, doubled; the built
        // component is also what GetInstance returns.
        Assert.Equal(new float[] { 180, 180, 180 }, levels.gameTimeArray);
        Assert.Same(levels, LevelTimeManager.GetInstance());
    }

    [Fact]
    public void MusicOffIsSavedReadBackAndMutesTheMusic()
    {
        SoundButton music = null;
        EngineHost.Build(() =>
        {
            music = new GameObject("Music").AddComponent<SoundButton>();
            music.openSprite = music.gameObject.AddComponent<Image>();
        });

        music.OnClick();

        Assert.Equal("False", PlayerPrefs.GetString("isMusicOn"));
        Assert.False(music.openSprite.enabled);
        Assert.True(BgMusicControl.GetInstance().musicSource.mute);
        // Destroying Main makes GetSingle create a new one, and it reads the saved prefs back:
        // music off, sound still on.
        Object.DestroyImmediate(Main.GetSingle().gameObject);
        Assert.False(Main.GetSingle().isMusicOn);
        Assert.True(Main.GetSingle().isSoundOn);
    }

    [Fact]
    public void MainReadsTheLevelFromTheSceneName()
    {
        Application.LoadLevel("Level7");
        EngineHost.Frame();
        Assert.Equal(7, Main.GetSingle().nowlevel);

        // Main is destroyed so the next scene creates a new one; a scene name with no number gives
        // level 1.
        Object.DestroyImmediate(Main.GetSingle().gameObject);
        Application.LoadLevel("Levelx");
        EngineHost.Frame();
        Assert.Equal(1, Main.GetSingle().nowlevel);
    }
}
