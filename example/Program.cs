/*
 * Scripts one play-through and checks how it ends. The statements load "Boot", then alternate Play
 * with taps on Start, level 1, forward, brake and Level Select; Play runs frames until a condition
 * holds or its time is up. The sceneLoaded handler and these statements share the captured locals.
 * cover, levelSelect, run and zone are null, and tiles is empty, until their scene has loaded, so
 * every tap comes after a Play that waits for what it uses. The process returns 0 only when the
 * checks at the end pass, and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part of the game's start. Unity would load each scene from its assets; here the example
// builds the scene's objects, with the game's own classes and blank placeholder art, when the stand-in
// loads that scene, runs the frame loop at a fixed frame time, and gives the player's taps.
const float FrameTime = 1 / 30f;
// Ten blank sprites named "0" to "9", shared by every tile as its digit sprites, so the sprite at
// index i is the one named i.
var digits = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToList();
var lightStar = new Sprite { name = "LightStar" };
var darkStar = new Sprite { name = "DarkStar" };
var tiles = new List<LevelItem>();
GameCover cover = null;
LevelSelectCtrl levelSelect = null;
GameRunCtrl run = null;
ParkZone zone = null;
// Unscaled time at which Play prints its next status line; each report moves it to the next whole
// second.
float nextReport = 0;

// Runs on every scene load and builds only that scene's objects; a scene loaded again gets new
// objects and replaces the captured reference.
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine($"[{Time.unscaledTime,6:F2}s] scene loaded: {scene.name} ({mode})");
    if (scene.name == "Boot")
    {
        new GameObject("SceneLoad").AddComponent<SceneLoad>();
    }
    else if (scene.name == "gamecover")
    {
        cover = new GameObject("GameCover").AddComponent<GameCover>();
    }
    else if (scene.name == "levelselect")
    {
        levelSelect = new GameObject("LevelSelectCtrl").AddComponent<LevelSelectCtrl>();
        levelSelect.removeGames = new GameObject("RemoveAds");
        // The script treats tiles[0] as level 1 and tiles[1] as the level after it. It takes
        // tiles[0].level above zero as the sign that the tiles have been filled in.
        tiles = Enumerable.Range(0, 3).Select(i => Tile("Level" + i)).ToList();
    }
    else if (scene.name == "Scene")
    {
        run = LevelScene();
    }
    else if (scene.name == "Level1")
    {
        zone = new GameObject("ParkZone").AddComponent<ParkZone>();
        // The zone's centre is at z = 20 and the boat is created at the origin. The wait after
        // holding forward therefore ends once the boat reaches z = 16, four units short of the
        // centre.
        zone.transform.position = new Vector3(0, 0, 20);
        zone.transform.localScale = new Vector3(4, 1, 6);
        zone.arrowTransform = Child<Transform>(zone, "Arrow");
    }
};

Application.LoadLevel("Boot");
Play(() => cover != null, 5);
Console.WriteLine("Tap Start.");
cover.OnStart();
Play(() => tiles.Count > 0 && tiles[0].level > 0, 5);
PrintTiles("Level select");
Console.WriteLine("Tap level 1.");
levelSelect.OnLevel(tiles[0]);
// The level counts as ready once Level1 has built the zone and no loading is in progress.
Play(() => zone != null && Loading.currentLoading == null, 10);
Transform boat = DW_BoatController.GetSingle().transform;
Console.WriteLine("Hold forward until the boat is over the park zone.");
run.OnForwardDown();
Play(() => boat.position.z >= zone.transform.position.z - 4, 30);
Console.WriteLine("Release forward and brake.");
run.OnForwardUp();
run.OnBrakeDown();
Play(() => run.iswin || run.isLose, 30);
Console.WriteLine(run.iswin ? $"Parked: won with {run.gameTime:F1}s left." : "Lost.");
Play(() => run.isWinning, 10);
// The stars and the menu come one after another over the next two seconds.
Play(() => false, 2);
Console.WriteLine($"Win menu: {StarsShown()} star(s) shown, {PlayerPrefs.GetInt("Level1")} saved for level 1.");
Console.WriteLine("Tap Level Select.");
run.LevelSelect();
Play(() => Application.loadedLevelName == "levelselect" && tiles[0].level > 0 && Loading.currentLoading == null, 10);
PrintTiles("Level select");
// run is never set back to null, so it compares equal to null only once the level's controller has
// been destroyed by leaving its scene. The run must also have saved a result for level 1, unlocked
// the second tile and recorded no exception.
bool ok = run == null && PlayerPrefs.GetInt("Level1") > 0 && !tiles[1].lockFlag && EngineHost.exceptions.Count == 0;
EngineHost.exceptions.ForEach(e => Console.WriteLine("Exception: " + e.Message));
return ok ? 0 : 1;

// Runs frames until the condition holds or the time runs out, printing the level's state once a second.
void Play(Func<bool> until, float seconds)
{
    // The condition is checked before each frame, so one that already holds runs none. The
    // deadline uses unscaled time, so a time scale of zero while a menu is open does not stall it.
    for (float end = Time.unscaledTime + seconds; !until() && Time.unscaledTime < end;)
    {
        EngineHost.Frame(FrameTime);
        if (run != null && zone != null && Time.unscaledTime >= nextReport)
        {
            // A report at 3.47 s sets the next for 4.0 s, so reports come about once per whole
            // second.
            nextReport = (float)Math.Floor(Time.unscaledTime) + 1;
            Vector3 p = DW_BoatController.GetSingle().transform.position;
            Console.WriteLine($"[{Time.unscaledTime,6:F2}s] time left {run.timeInfo.timeText.text} ({run.gameTime:F1}s), boat at ({p.x:F1}, {p.z:F1})");
        }
    }
}

void PrintTiles(string title)
{
    // Each tile prints as, say, "level 1 open [**.]": a star is '*' when its image shows the light
    // star sprite and '.' otherwise.
    Console.WriteLine(title + ": " + string.Join(", ", tiles.Select(t =>
        $"level {t.level} {(t.lockFlag ? "locked" : "open")} [{new string(new[] { t.star1, t.star2, t.star3 }.Select(s => s.sprite == lightStar ? '*' : '.').ToArray())}]")));
}

// Star1 to Star3 are the win menu's star tweens, which LevelScene creates at scale zero with a
// show scale of one; a star counts once its x scale passes 0.99.
int StarsShown() => Enumerable.Range(1, 3).Count(i => GameObject.Find("Star" + i).transform.localScale.x > 0.99f);

T Child<T>(Component parent, string name) where T : Component
{
    var go = new GameObject(name);
    go.transform.SetParent(parent.transform, false);
    return go.AddComponent<T>();
}

// Returns the Image inside a named RectTransform; this is the shape of each digit and star slot of
// a tile.
Image Slot(Component parent, string name) => Child<Image>(Child<RectTransform>(parent, name), "Image");

LevelItem Tile(string name)
{
    var tile = new GameObject(name).AddComponent<LevelItem>();
    tile.button = tile.gameObject.AddComponent<Button>();
    tile.levelNumFormatHead = "Level";
    tile.numberSpritArray = digits;
    tile.levelNumImage = new[] { Slot(tile, "Tens"), Slot(tile, "Ones") };
    tile.lockLevel = Child<Image>(tile, "Lock");
    tile.lightStartSprite = lightStar;
    tile.darkStarSprite = darkStar;
    tile.starsParent = Child<RectTransform>(tile, "Stars");
    tile.star1 = Slot(tile.starsParent, "Star1");
    tile.star2 = Slot(tile.starsParent, "Star2");
    tile.star3 = Slot(tile.starsParent, "Star3");
    return tile;
}

// "Scene": the level controller with its menus and buttons, and the boat with its camera.
GameRunCtrl LevelScene()
{
    var ctrl = new GameObject("GameRunCtrl").AddComponent<GameRunCtrl>();
    ctrl.leftImage = new[] { Child<Image>(ctrl, "Left") };
    ctrl.rightImage = new[] { Child<Image>(ctrl, "Right") };
    ctrl.forwardImage = new[] { Child<Image>(ctrl, "Forward") };
    ctrl.backwardImage = new[] { Child<Image>(ctrl, "Backward") };
    ctrl.buttonDownColor = Color.white;
    ctrl.buttonUpColor = new Color(1, 1, 1, 0.5f);
    ctrl.pause = Child<pausemenu>(ctrl, "PauseMenu");
    ctrl.lose = Child<pausemenu>(ctrl, "LoseMenu");
    foreach (pausemenu menu in new[] { ctrl.pause, ctrl.lose })
    {
        menu.root = menu.gameObject.AddComponent<RectTransform>();
    }
    ctrl.winMenu = Child<WinMenu>(ctrl, "WinMenu");
    ctrl.winMenu.root = ctrl.winMenu.gameObject.AddComponent<RectTransform>();
    ctrl.winMenu.starEffect = new[] { Child<AudioSource>(ctrl.winMenu, "Effect1"), Child<AudioSource>(ctrl.winMenu, "Effect2"), Child<AudioSource>(ctrl.winMenu, "Effect3") };
    for (int i = 1; i <= 3; i++)
    {
        var star = Child<UITween>(ctrl.winMenu, "Star" + i);
        star.tweenName = "Star" + i;
        star.tweenType = UITween.UITweenType.uiScale;
        star.showTargetScale = Vector3.one;
        star.transform.localScale = Vector3.zero;
    }
    var panel = Child<UITween>(ctrl.winMenu, "Panel");
    panel.tweenName = "WinMenu";
    panel.tweenType = UITween.UITweenType.uiScale;
    panel.showTargetScale = Vector3.one;
    ctrl.timeInfo = Child<TimeInfo>(ctrl, "TimeInfo");
    ctrl.timeInfo.timeText = Child<Text>(ctrl.timeInfo, "Text");
    ctrl.gameOverSound = ctrl.gameObject.AddComponent<AudioSource>();
    ctrl.enginePowerControl = Child<PowerCtrl>(ctrl, "Power");
    ctrl.enginePowerControl.powerSlider = Child<Slider>(ctrl.enginePowerControl, "Slider");
    ctrl.enginePowerControl.bgSprite = Child<Image>(ctrl.enginePowerControl, "Background");
    // Only added: its Awake stores it as the instance that the static TimeReduce.Show uses for a
    // hit's time penalty.
    Child<TimeReduce>(ctrl, "TimeReduce");

    var boat = new GameObject("Boat").AddComponent<DW_BoatController>();
    boat.GetComponent<Rigidbody>().drag = 1;
    boat.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 3);
    boat.MovementSpeed = 0;
    boat.movementSpeedMax = 6;
    boat.moveAddSpeed = 4;
    boat.motosound = boat.gameObject.AddComponent<AudioSource>();
    boat.hitSound = boat.gameObject.AddComponent<AudioSource>();
    boat.waterWaveTrail = Child<ParticleSystem>(boat, "Trail");
    boat.waterWaveBack = Child<ParticleSystem>(boat, "Back");
    boat.shipCamera = new GameObject("BoatCamera").AddComponent<SmoothFollow>();
    boat.shipCamera.gameObject.AddComponent<Camera>();
    boat.shipCamera.target = boat.transform;
    // Entry 0, "Behind", is the view used at first, since currentCameraIndex starts at zero;
    // ChangeCameraByName("Far") switches to the wider one.
    boat.shipCamera.cameraList.Add(new SmoothFollowData { name = "Behind", distance = 8, height = 3, rotationDamping = 3, heightDamping = 2 });
    boat.shipCamera.cameraList.Add(new SmoothFollowData { name = "Far", distance = 15, height = 6, rotationDamping = 3, heightDamping = 2 });
    return ctrl;
}
