/*
 * Plays a level through GameRunCtrl and checks the timer and stars, winning and losing, controls,
 * boat speed, hits, the park zone, pause, next level and cameras. PlayLevel registers one
 * sceneLoaded handler that builds the Scene objects and the Level objects, sets Main's current
 * level, loads Scene and then adds the level, and runs two frames so every Start has run before
 * the controller singleton is returned. Tests then steer through the controller's button methods
 * or EngineHost key presses and count frames of 1/60 s, so 60 frames are one second unless a
 * larger step is given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    /// <summary>
    /// Loads "Scene" and "Level&lt;n&gt;" and builds their objects as the host: "Scene" holds the controller
    /// with its menus and buttons, the boat and the cameras (GameRunCtrl.Start needs the boat, and the
    /// game adds Level&lt;n&gt; only after Scene); "Level&lt;n&gt;" holds the park zone and the pointer to it.
    /// Returns after the objects' Start.
    /// </summary>
    static GameRunCtrl PlayLevel(int level)
    {
        // Adds one scale tween per name under the parent, named after itself, so
        // UITween.GetIsTweening can find it by that name.
        void Tweens(Component parent, params string[] names)
        {
            foreach (string name in names)
            {
                UITween tween = Add<UITween>(name, parent);
                tween.tweenName = name;
                tween.tweenType = UITween.UITweenType.uiScale;
                tween.showTargetScale = Vector3.one;
            }
        }
        // A menu and its tween share one name, which is how the menu shows and hides itself.
        pausemenu Menu(string name)
        {
            pausemenu menu = Add<pausemenu>(name);
            menu.root = menu.gameObject.AddComponent<RectTransform>();
            menu.tweenName = name;
            Tweens(menu, name);
            return menu;
        }
        // One handler serves both loads: the Scene branch and the Level branch are told apart by
        // scene name.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Scene")
            {
                GameRunCtrl run = Add<GameRunCtrl>("GameRunCtrl");
                run.buttonDownColor = Color.red;
                run.buttonUpColor = new Color(1, 1, 1, 0.5f);
                run.leftImage = new[] { Add<Image>("Left") };
                run.rightImage = new[] { Add<Image>("Right") };
                run.forwardImage = new[] { Add<Image>("Forward") };
                run.backwardImage = new[] { Add<Image>("Backward") };
                run.pause = Menu("PauseMenu");
                run.lose = Menu("LoseMenu");
                // The win menu gets two star sounds and five named tweens; the star tweens are
                // timed one after another when it shows.
                run.winMenu = Add<WinMenu>("WinMenu");
                run.winMenu.root = run.winMenu.gameObject.AddComponent<RectTransform>();
                run.winMenu.starEffect = new[] { Add<AudioSource>("Star", run.winMenu), Add<AudioSource>("Star", run.winMenu) };
                Tweens(run.winMenu, "WinMenuBg", "WinMenu", "Star1", "Star2", "Star3");
                run.timeInfo = Add<TimeInfo>("TimeInfo");
                run.timeInfo.timeText = run.timeInfo.gameObject.AddComponent<Text>();
                // TimeReduce's tween is what plays when a hit costs time, and it also blocks a
                // second charge while it runs.
                Tweens(Add<TimeReduce>("TimeReduce"), "TimeReduce");
                run.enginePowerControl = Add<PowerCtrl>("Power");
                run.enginePowerControl.powerSlider = run.enginePowerControl.gameObject.AddComponent<Slider>();
                run.enginePowerControl.bgSprite = run.enginePowerControl.gameObject.AddComponent<Image>();
                run.gameOverSound = Add<AudioSource>("GameOver", run);

                DW_BoatController boat = Add<DW_BoatController>("Boat");
                boat.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
                // The boat starts at rest; a Rigidbody is not added here, yet tests read one from
                // it after Start.
                boat.MovementSpeed = 0;
                boat.motosound = Add<AudioSource>("Engine", boat);
                boat.hitSound = Add<AudioSource>("Hit", boat);
                boat.waterWaveTrail = Add<ParticleSystem>("Trail", boat);
                boat.waterWaveBack = Add<ParticleSystem>("Back", boat);
                Camera camera = Add<Camera>("BoatCamera");
                // The aspect is set to 4/3 so a test can see CameraConfig change it.
                camera.aspect = 4 / 3f;
                camera.gameObject.AddComponent<CameraConfig>();
                // Layer 8 gets a cull distance of 200, which the camera test reads back.
                camera.gameObject.AddComponent<CameraCullByDistanceWithLayer>().cullDistance[8] = 200;
                boat.shipCamera = camera.gameObject.AddComponent<SmoothFollow>();
                boat.shipCamera.target = boat.transform;
                boat.shipCamera.cameraList.Add(new SmoothFollowData { name = "Near", rotationDamping = 3, heightDamping = 2 });
                // Camera index 0 follows close; index 1 follows 20 behind and 8 above.
                boat.shipCamera.cameraList.Add(new SmoothFollowData { name = "Far", distance = 20, height = 8, rotationDamping = 3, heightDamping = 2 });
                Camera winCamera = Add<Camera>("WinCamera");
                winCamera.transform.position = new Vector3(0, 10, -10);
                winCamera.gameObject.AddComponent<WinCamera>();
            }
            else if (scene.name.StartsWith("Level"))
            {
                ParkZone zone = Add<ParkZone>("ParkZone");
                // The zone is 10 wide in x and z around (20, 0, 20), so a boat 4 off centre is
                // still over it.
                zone.transform.position = new Vector3(20, 0, 20);
                zone.transform.localScale = new Vector3(10, 1, 10);
                zone.arrowTransform = Add<Transform>("Arrow", zone);
                LookPark look = Add<LookPark>("LookPark");
                look.transform.position = new Vector3(0, 5, 0);
                // The pointer sits at (0, 5, 0), straight up from the origin and 45 degrees round
                // from the zone.
                look.pointer = Add<Transform>("Pointer", look);
            }
        };
        // The level is set before loading so the controller reads it in Start.
        Main.GetSingle().nowlevel = level;
        Application.LoadLevel("Scene");
        Application.LoadLevelAdditive("Level" + level);
        EngineHost.Frames(2);
        return GameRunCtrl.GetSingle();
    }

    [Fact]
    public void TheCountdownRunsOutIntoTheLoseMenu()
    {
        Main.GetSingle().isSoundOn = false;
        GameRunCtrl run = PlayLevel(2);
        EngineHost.Frames(30);
        // Level 2's three star times are 5, 21 and 32, and after half a second the clock shows
        // 01:14.
        Assert.Equal((5f, 21f, 32f), (run.one, run.two, run.three));
        Assert.Equal("01:14", run.timeInfo.timeText.text);

        run.OnForwardDown();
        run.OnRightDown();
        // Half a second left runs out within the 30 frames it takes, and the 40-frame limit allows
        // for that.
        run.gameTime = 0.5f;
        Assert.True(EngineHost.FramesUntil(() => run.isLose, 40));
        // Time keeps running for 110 frames after the loss and stops by frame 125, when the lose
        // menu's tween is playing.
        EngineHost.Frames(110);
        Assert.Equal(1, Time.timeScale);
        EngineHost.Frames(15);
        Assert.Equal(0, Time.timeScale);
        Assert.True(UITween.GetIsTweening("LoseMenu"));
        // With sound off the game-over sound still plays, but muted.
        Assert.True(run.gameOverSound.isPlaying && run.gameOverSound.mute);
        Assert.Equal("00:00", run.timeInfo.timeText.text);
        // At the end the clock shows zero, both controls are cleared and the brake is on.
        Assert.Equal((0f, 0f, true), (run.ship.motodir, run.ship.ctrldir, run.ship.onBrakeState));
    }

    [Fact]
    public void AWinShowsTheWinMenuAfterWinKeepTime()
    {
        GameRunCtrl run = PlayLevel(2);
        run.OnForwardDown();
        // The win menu's background tween starts between 170 and 185 frames after the win, and the
        // clock is frozen throughout.
        run.iswin = true;
        float left = run.gameTime;
        EngineHost.Frames(170);
        Assert.False(UITween.GetIsTweening("WinMenuBg"));
        EngineHost.Frames(15);
        Assert.True(UITween.GetIsTweening("WinMenuBg"));
        // The boat becomes kinematic, so it stops being moved by physics after the win.
        Assert.True(run.ship.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(left, run.gameTime);
        Assert.Equal((0f, 0f, true), (run.ship.motodir, run.ship.ctrldir, run.ship.onBrakeState));
    }

    [Fact]
    public void KeysDriveOnAPcAndTheOnScreenButtonsOnAPhone()
    {
        GameRunCtrl run = PlayLevel(1);
        DW_BoatController boat = run.ship;
        // On the phone platform a key press changes nothing; only the on-screen buttons steer.
        EngineHost.PressKey(KeyCode.D);
        EngineHost.Frame();
        Assert.Equal(0f, boat.ctrldir);
        run.OnLeftDown();
        // A pressed button turns red and sets its axis; release sets the axis to 0 and the colour
        // to buttonUpColor.
        Assert.Equal((-1f, Color.red), (boat.ctrldir, run.leftImage[0].color));
        run.OnLeftUp();
        Assert.Equal((0f, run.buttonUpColor), (boat.ctrldir, run.leftImage[0].color));
        run.OnForwardDown();
        Assert.Equal((1f, Color.red), (boat.motodir, run.forwardImage[0].color));
        run.OnForwardUp();
        Assert.Equal((0f, run.buttonUpColor), (boat.motodir, run.forwardImage[0].color));
        run.OnBrakeDown();
        Assert.True(boat.onBrakeState);
        run.OnBrakeUp();
        Assert.False(boat.onBrakeState);

        // On a desktop platform keys are read each frame.
        EngineHost.platform = RuntimePlatform.WindowsEditor;
        float Key(KeyCode key, bool down, bool steer = true)
        {
            if (down)
            {
                EngineHost.PressKey(key);
            }
            else
            {
                EngineHost.ReleaseKey(key);
            }
            EngineHost.Frame();
            return steer ? boat.ctrldir : boat.motodir;
        }
        Assert.Equal(0f, Key(KeyCode.D, false));
        Assert.Equal(1f, Key(KeyCode.D, true));
        Assert.Equal(0f, Key(KeyCode.D, false));
        Assert.Equal(-1f, Key(KeyCode.A, true));
        // With A held, pressing D gives 1, the key pressed last; releasing A then keeps 1 while D
        // stays down.
        Assert.Equal(1f, Key(KeyCode.D, true));
        Assert.Equal(1f, Key(KeyCode.A, false));
        // Up arrow and S drive forward and backward; Key reads motodir when steer is false.
        Assert.Equal(1f, Key(KeyCode.UpArrow, true, false));
        Assert.Equal(0f, Key(KeyCode.UpArrow, false, false));
        Assert.Equal(-1f, Key(KeyCode.S, true, false));
        Assert.Equal(0f, Key(KeyCode.S, false, false));
    }

    [Fact]
    public void ForwardOnWaterRaisesSpeedToTheCapAlongTheBoatsForward()
    {
        GameRunCtrl run = PlayLevel(1);
        DW_BoatController boat = run.ship;
        // Turned 90 degrees about y, the boat's forward is +x.
        boat.transform.rotation = Quaternion.Euler(0, 90, 0);
        run.OnForwardDown();
        EngineHost.Frames(60);
        // 60 frames of throttle bring the speed to about 10, so it gains about 10 a second.
        Assert.InRange(boat.MovementSpeed, 9.9f, 10.1f);
        // 150 frames of 0.1 s are 15 s, more than enough to reach the cap of 100.
        EngineHost.Frames(150, 0.1f);
        Assert.InRange(boat.MovementSpeed, 99f, 101f);
        // All movement is along +x, with z staying near zero.
        Assert.True(boat.transform.position.x > 100 && Mathf.Abs(boat.transform.position.z) < 0.01f);
    }

    [Fact]
    public void BrakeDecaysSpeedTwiceAsFastAsCoastingAndReverseIsCappedAtHalf()
    {
        GameRunCtrl run = PlayLevel(1);
        DW_BoatController boat = run.ship;
        boat.MovementSpeed = 50;
        // Coasting for one second takes 50 down to 40, about 10 a second.
        EngineHost.Frames(60);
        Assert.InRange(boat.MovementSpeed, 39.9f, 40.1f);
        run.OnBrakeDown();
        // Braking for one second takes 40 down to 20, twice the coasting rate.
        EngineHost.Frames(60);
        Assert.InRange(boat.MovementSpeed, 19.9f, 20.1f);
        run.OnBrakeUp();
        run.OnBackwardDown();
        // Twenty seconds of reverse settle at -50, half the forward cap of 100.
        EngineHost.Frames(200, 0.1f);
        Assert.InRange(boat.MovementSpeed, -51f, -49f);
    }

    [Fact]
    public void SinkingBelowTheLimitOrHittingGroundLoses()
    {
        GameRunCtrl run = PlayLevel(1);
        // Sinking to y = -3.5 loses on the next frame.
        run.ship.transform.position = new Vector3(0, -3.5f, 0);
        EngineHost.Frame();
        Assert.True(run.isLose);

        EngineHost.Reset();
        run = PlayLevel(1);
        // A Ground-layer collider built around the boat counts as a crash, which loses and plays
        // the hit sound.
        new GameObject("Shore") { layer = LayerMask.NameToLayer("Ground") }.AddComponent<BoxCollider>();
        EngineHost.Frame();
        Assert.True(run.isLose && run.ship.hitSound.isPlaying);
    }

    [Fact]
    public void AHitSlowsTheBoatAndCostsTimeOnceWhileTheTimeReduceTweenRuns()
    {
        GameRunCtrl run = PlayLevel(1);
        DW_BoatController boat = run.ship;
        boat.MovementSpeed = 40;
        // A speed of 40 and a velocity of 6 make the hit cost and the coasting easy to trace.
        boat.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 6);
        Main.GetSingle().isSoundOn = false; // the music stays on
        BoxCollider rock = new GameObject("Rock").AddComponent<BoxCollider>();
        float left = run.gameTime;
        EngineHost.Frame();
        Assert.True(boat.hitSound.mute);
        // 6 off for the hit, then a frame of coasting.
        Assert.InRange(boat.MovementSpeed, 33.8f, 33.9f);
        Assert.InRange(run.gameTime, left - 5.02f, left - 5.01f);
        Assert.True(UITween.GetIsTweening("TimeReduce"));

        // Moving the rock away and back gives a second hit, logged, that costs no further 5 s
        // while the TimeReduce tween runs.
        rock.transform.position = Vector3.right * 50;
        EngineHost.Frame();
        rock.transform.position = boat.transform.position;
        EngineHost.Frame();
        Assert.Equal(2, EngineHost.log.Count(l => l.StartsWith("Hit ")));
        // The clock drops only by two more frames, about 0.033 s.
        Assert.InRange(run.gameTime, left - 5.06f, left - 5.04f);
    }

    [Fact]
    public void StayingInTheZoneForKeeptimeWinsEvenTurnedAround()
    {
        GameRunCtrl run = PlayLevel(1);
        ParkZone zone = ParkZone.GetInstance();
        Transform boat = run.ship.transform;
        boat.position = zone.transform.position;
        EngineHost.Frames(120);
        // Moving the boat 4 off centre lets its 4-long box stick out of the zone, and the zone's
        // clock returns to keeptime.
        boat.position += Vector3.right * 4;
        EngineHost.Frame();
        Assert.Equal(zone.keeptime, zone.nowtime);
        boat.position = zone.transform.position;
        // Facing backwards still counts: the win comes between 170 and 185 frames after the boat
        // is back in place.
        boat.rotation = Quaternion.Euler(0, 180, 0);
        EngineHost.Frames(170);
        Assert.False(run.iswin);
        EngineHost.Frames(15);
        Assert.True(run.iswin);

        // Once the level is lost, the zone's clock no longer counts down.
        run.isLose = true;
        zone.nowtime = zone.keeptime;
        EngineHost.Frames(30);
        Assert.Equal(zone.keeptime, zone.nowtime);
    }

    [Fact]
    public void LookParkTurnsItsPointerToTheZoneAndStaysLevel()
    {
        PlayLevel(1);
        LookPark look = Object.FindObjectOfType<LookPark>();
        EngineHost.Frame();
        Vector3 toZone = (ParkZone.GetInstance().transform.position - look.pointer.position).normalized;
        Assert.True((look.pointer.forward - toZone).magnitude < 0.001f);
        // From (0, 5, 0) to (20, 0, 20) the bearing is 45 degrees, and the holder's pitch stays 0
        // while its pointer tilts down.
        Assert.Equal(45, look.transform.eulerAngles.y, 2);
        Assert.Equal(0, look.transform.eulerAngles.x, 2);
    }

    [Fact]
    public void WinMenuSavesTwoStarsShowsThemInTurnAndReportsTheLevel()
    {
        GameRunCtrl run = PlayLevel(2);
        run.iswin = run.isWinning = true;
        // 25 seconds left is at least level 2's 21 but under 32, so the win is worth two stars.
        run.gameTime = 25;
        run.winMenu.Show();
        Assert.Equal(2, PlayerPrefs.GetInt("Level2"));
        // The next level is saved with 0 stars, which opens it.
        Assert.Equal(0, PlayerPrefs.GetInt("Level3", -1));
        Assert.Contains("ZallalinSDKManager: SetCurrentLastLevel 2", EngineHost.log);

        // Star 1 starts its tween between 22 and 25 frames after Show, and star 2 and the menu
        // start within 24 more frames.
        EngineHost.Frames(22);
        Assert.False(UITween.GetIsTweening("Star1"));
        EngineHost.Frames(3);
        Assert.True(UITween.GetIsTweening("Star1"));
        Assert.False(UITween.GetIsTweening("Star2") || UITween.GetIsTweening("WinMenu"));
        EngineHost.Frames(24);
        Assert.True(UITween.GetIsTweening("Star2") && UITween.GetIsTweening("WinMenu"));
        EngineHost.Frames(40);
        // With two stars, the third tween has not started 40 frames later.
        Assert.False(UITween.GetIsTweening("Star3"));
        Assert.Contains(EngineHost.log, l => l.StartsWith("RatemeLevelHandler: CompleteLevel 2 "));

        // Showing again with three stars already saved keeps the higher value.
        PlayerPrefs.SetInt("Level2", 3);
        run.winMenu.Show();
        Assert.Equal(3, PlayerPrefs.GetInt("Level2"));
        Time.timeScale = 0;
        // Hiding the win menu restarts time.
        run.winMenu.Hide();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndTheCountdownUntilHiddenButNotAfterAWin()
    {
        GameRunCtrl run = PlayLevel(1);
        run.ShowPause();
        Assert.True(UITween.GetIsTweening("PauseMenu"));
        float left = run.gameTime;
        EngineHost.Frames(30);
        // While paused, time stands still and the clock does not move.
        Assert.Equal((0f, left), (Time.timeScale, run.gameTime));
        run.HidePause();
        EngineHost.Frames(30);
        Assert.Equal(1, Time.timeScale);
        // After hiding, 30 frames take 0.5 s off the clock.
        Assert.InRange(run.gameTime, left - 0.51f, left - 0.49f);

        // After a win, ShowPause neither stops time nor sets ispause.
        run.iswin = true;
        run.ShowPause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(run.ispause);
    }

    [Fact]
    public void NextLevelLoadsTheNextLevelAndTheLastGoesToLevelSelect()
    {
        GameRunCtrl run = PlayLevel(3);
        var loaded = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Button next = new GameObject("Next").AddComponent<Button>();
        // The clicked button is disabled right away, then Scene and Level4 load.
        run.NextLevel(next);
        Assert.False(next.enabled);
        Assert.True(EngineHost.FramesUntil(() => loaded.Count == 2, 300));
        Assert.Equal(new[] { "Scene", "Level4" }, loaded);
        Assert.Equal(4, Main.GetSingle().nowlevel);

        // From level 20 the next step is level select, not another level.
        Main.GetSingle().nowlevel = 20;
        GameRunCtrl.GetSingle().NextLevel(new GameObject("Next").AddComponent<Button>());
        Assert.True(EngineHost.FramesUntil(() => loaded.Count == 3, 300));
        Assert.Equal("levelselect", loaded[2]);
    }

    [Fact]
    public void ChangeViewCyclesTheCamerasThatFollowTheBoat()
    {
        GameRunCtrl run = PlayLevel(1);
        Transform boat = run.ship.transform, camera = run.ship.shipCamera.transform;
        boat.rotation = Quaternion.Euler(0, 90, 0);
        run.OnForwardDown();
        // Changing view moves both the boat's and the camera's index from 0 to 1.
        run.ChangeView();
        Assert.Equal((1, 1), (run.ship.currentCameraIndex, run.ship.shipCamera.currentCameraIndex));
        EngineHost.Frames(240);
        // After four seconds the far camera sits 20 behind and 8 above the boat, looking at it.
        Assert.True((camera.position - (boat.position - boat.forward * 20 + Vector3.up * 8)).magnitude < 0.05f);
        Assert.True((camera.forward - (boat.position - camera.position).normalized).magnitude < 0.001f);
        // With two cameras, the next change wraps back to index 0.
        run.ChangeView();
        Assert.Equal((0, 0), (run.ship.currentCameraIndex, run.ship.shipCamera.currentCameraIndex));
    }

    [Fact]
    public void WinCameraComesOnAtAWinAndTheBoatCameraIsSetUp()
    {
        GameRunCtrl run = PlayLevel(1);
        Camera win = Object.FindObjectOfType<WinCamera>().GetComponent<Camera>();
        // The win camera stays off until a win, then turns on facing the boat.
        Assert.False(win.enabled);
        run.iswin = true;
        EngineHost.Frame();
        Assert.True(win.enabled);
        Vector3 toBoat = (run.ship.transform.position - win.transform.position).normalized;
        Assert.True((win.transform.forward - toBoat).magnitude < 0.001f);

        Camera camera = run.ship.shipCamera.GetComponent<Camera>();
        CameraCullByDistanceWithLayer cull = camera.GetComponent<CameraCullByDistanceWithLayer>();
        // CameraConfig changed the 4/3 aspect to 1.6, and layer 8's cull distance of 200 reached
        // the camera while other layers stay 0.
        Assert.Equal(1.6f, camera.aspect);
        Assert.Equal((200f, 0f), (camera.layerCullDistances[8], camera.layerCullDistances[0]));
        // After FreashData, layer 0's distance reads 1000 while layer 8 keeps 200.
        cull.FreashData();
        Assert.Equal((200f, 1000f), (cull.cullDistance[8], cull.cullDistance[0]));
    }
}
