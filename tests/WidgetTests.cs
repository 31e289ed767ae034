/*
 * Covers the menu button layout and its SDK registration, the touch steering wheel and throttle,
 * the scrollbar and scroll-rect adjusters, and the ExtensionMethod helpers. Scene runs a builder
 * inside EngineHost.Build and hands back what it made. Menu builds a three-button menu, Layout
 * checks the three button positions, and Finger feeds one touch per frame.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static ExtensionMethod;
using static UnityEngine.EngineHost;
using static Xunit.Assert;

public class WidgetTests : EngineTest
{
    /// <summary>
    /// Build takes an action, so the built value is captured in a local and returned after Build
    /// runs.
    /// </summary>
    internal static T Scene<T>(Func<T> build)
    {
        T made = default;
        Build(() => made = build());
        return made;
    }

    /// <summary>
    /// Buttons are 100, 70 and 40 wide, each half as high; the normal layout starts at (-50, 10, 5)
    /// with a gap of 20, and the no-ads layout starts at (0, 100, 0) with a step of -10.
    /// </summary>
    static GameUImenuAdjust Menu(MenuType type) => Scene(() =>
    {
        var menu = Add<GameUImenuAdjust>("Menu");
        menu.menuType = type;
        menu.removeAdsRectTransform = new GameObject("RemoveAds");
        menu.buttonList = new[] { 100f, 70f, 40f }.Select(w =>
        {
            var button = Add<GameUImenuAdjustElement>("Button", menu);
            button.size = new Vector3(w, w / 2, 0);
            return button;
        }).ToArray();
        menu.normalStartPosition = new Vector3(-50, 10, 5);
        menu.normalStateInterval = new Vector3(20, 0, 0);
        menu.hasRemoveAdsStartPosition = new Vector3(0, 100, 0);
        menu.hasRemoveAdsStateInterval = new Vector3(0, -10, 0);
        return menu;
    });

    /// <summary>
    /// xy holds the x, y pairs of the three buttons in order, and all three share the one z.
    /// </summary>
    static void Layout(GameUImenuAdjust menu, float z, params float[] xy)
    {
        for (int i = 0; i < 3; i++)
        {
            Near(new Vector3(xy[2 * i], xy[2 * i + 1], z), menu.buttonList[i].transform.localPosition);
        }
    }

    [Fact]
    public void MenusLayOutTheirButtonsAndTakeTheirSlots()
    {
        var menus = Enum.GetValues<MenuType>().Select(Menu).ToArray();
        Frame();
        ZallalinSDKManager sdk = ZallalinSDKManager.GetInstance();
        // After a frame each menu sits in the SDK slot for its type.
        Equal(menus, new[] { sdk.stopMenu, sdk.overMenu, sdk.winMenu, sdk.startSurfaceControl, sdk.chooseLevelControl, sdk.helpControl });
        GameUImenuAdjust menu = menus[0];
        True(menu.removeAdsRectTransform.activeSelf);
        // Widths 100, 70, 40 and a gap of 20: centres 105, then 75 apart.
        Layout(menu, 5, -50, 10, 55, 10, 130, 10);

        menu.adjustType = AjustType.Vertical;
        menu.SetHasRemoveAdsStateMenu();
        False(menu.removeAdsRectTransform.activeSelf);
        // Vertically, heights 50, 35 and 20 with a gap of -10 give centres 100, 100 - 25 - 10 -
        // 17.5 = 47.5 and 47.5 - 17.5 - 10 - 10 = 10, at the remove-ads start's z of 0.
        Layout(menu, 0, 0, 100, 0, 47.5f, 0, 10);
        menu.adjustType = AjustType.HorizontalAndVertical;
        menu.ignoreElementSize = true;
        menu.hasRemoveAdsStateInterval = new Vector3(-15, 25, 0);
        menu.SetHasRemoveAdsStateMenu();
        // When sizes are ignored, each button steps by the whole interval (-15, 25) in both axes.
        Layout(menu, 0, 0, 100, -15, 125, -30, 150);
    }

    // A finger for one frame, 100 pixels from (x, 450) at the angle.
    internal static void Finger(float degrees, TouchPhase phase, float x = 740)
    {
        float r = degrees * Mathf.Deg2Rad;
        // Using the same fingerId on every call keeps the frames one continuous touch.
        SetTouches(new Touch { fingerId = 3, phase = phase, position = new Vector2(x + 100 * Mathf.Cos(r), 450 + 100 * Mathf.Sin(r)) });
        Frame();
    }

    [Fact]
    public void WheelTurnsWithAFingerAndThrottleSnapsToZero()
    {
        var (wheel, power) = Scene(() =>
        {
            var w = Add<PanCtrl>("Wheel");
            w.UIcamera = Add<Camera>("UICamera");
            w.sprite = w.gameObject.AddComponent<Image>();
            w.panRectTransform = w.sprite.rectTransform;
            w.transform.position = new Vector3(100, 50, 10);
            w.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 300, 1);
            w.maxAngle = 60;
            w.realMaxAngle = 30;
            var p = Add<PowerCtrl>("Power");
            p.powerSlider = Add<Slider>("Slider");
            p.powerSlider.maxValue = 10;
            p.bgSprite = p.gameObject.AddComponent<Image>();
            p.pressColor = Color.red;
            return (w, p);
        });

        // The wheel's centre shows at (740, 450): a finger off it turns nothing.
        Finger(0, TouchPhase.Began, 1100);
        Finger(60, TouchPhase.Moved, 1100);
        Equal(0, wheel.angle);
        Finger(0, TouchPhase.Began);
        Finger(30, TouchPhase.Moved);
        // A 30 degree turn reaches realMaxAngle, which counts as full steering, 1.
        Equal(1, wheel.SteerAnglePercent, 3);
        Finger(80, TouchPhase.Moved);
        // Turning on to 80 degrees stops the wheel at maxAngle, 60.
        Equal(60, wheel.transform.eulerAngles.z, 2);
        Finger(80, TouchPhase.Ended);
        // After release, 29 frames bring the wheel back to 35 and the sprite alpha to 0.6.
        Frames(29);
        Equal(35, wheel.angle, 2);
        Equal(0.6f, wheel.sprite.color.a);
        // Across the vertical above the centre the wheel still turns the finger's way.
        Finger(80, TouchPhase.Began);
        Finger(100, TouchPhase.Moved);
        // The 20 degrees from 80 to 100 add to the 35 left from before, giving 55.
        Equal(55, wheel.angle, 2);
        Finger(100, TouchPhase.Ended);

        Equal(Color.clear, power.bgSprite.color);
        power.OnDown();
        Equal(Color.red, power.bgSprite.color);
        power.powerSlider.value = 0.4f;
        Frame();
        Equal(0.4f, power.powerSlider.value);
        // While held, the slider kept 0.4; releasing it snaps the slider to 0 on the next frame.
        power.OnUp();
        Frame();
        Equal(0, power.powerSlider.value);
        power.powerSlider.value = 5;
        Frame();
        // PowerInputPercent is value over maxValue: 5 / 10 = 0.5.
        Equal(0.5f, power.PowerInputPercent);
    }

    static PointerEventData Pointer(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

    [Fact]
    public void ScrollbarHandleCloneFollowsAndDrivesTheValue()
    {
        ScrollbarAdjust adjust = Scene(() =>
        {
            var bar = Add<Scrollbar>("Scrollbar");
            bar.transform.position = new Vector3(640, 100, 0);
            ((RectTransform)bar.transform).sizeDelta = new Vector2(400, 20);
            bar.handleRect = Add<Image>("Handle", bar).rectTransform;
            bar.value = 1;
            var a = bar.gameObject.AddComponent<ScrollbarAdjust>();
            a.expandScrollBarAreaValue = 3;
            a.Reset();
            return a;
        });
        Frame();
        // The real handle is hidden and a clone is drawn instead; expandScrollBarAreaValue 3 makes
        // the touch area 20 × 3 = 60 high.
        False(adjust.handle.GetComponent<Image>().enabled);
        Equal(new Vector2(400, 60), adjust.expandArea.sizeDelta);
        RectTransform clone = adjust.targetCloneHandle;
        // Unity's default scrollbar size of 0.2 makes the clone 0.2 × 400 = 80 long.
        Equal(new Vector2(80, 20), clone.sizeDelta);
        adjust.scrollbar.value = 0.25f;
        Frame();
        // The clone's centre travels 0.8 of the 400 long bar.
        Equal(-80, clone.anchoredPosition.x, 3);

        adjust.OnPointerDown(Pointer(720, 130));
        Frame();
        // A press at x 720, which is 80 right of the bar's centre at 640, puts the clone there and
        // the value at (80 + 160) / 320 = 0.75.
        Equal(new Vector2(80, 0), clone.anchoredPosition);
        Equal(0.75, adjust.scrollbar.value, 4);
        adjust.OnDrag(Pointer(1200, 0));
        Frame();
        // Dragging past the end clamps the value at 1; after release the clone rests at the end of
        // its travel, 160.
        Equal(1, adjust.scrollbar.value, 4);
        adjust.OnPointerUp(Pointer(600, 100));
        adjust.OnEndDrag(Pointer(600, 100));
        Frame();
        Equal(1, adjust.scrollbar.value, 4);
        Equal(160, clone.anchoredPosition.x, 3);
        // Content that fits the view has a full size handle with no travel: the value stays.
        adjust.scrollbar.size = 1;
        adjust.OnPointerDown(Pointer(720, 130));
        Frame();
        Equal(1, adjust.scrollbar.value, 4);
    }

    [Fact]
    public void ScrollRectAsksOnceForMoreAndTheBarFades()
    {
        var (adjust, bar) = Scene(() =>
        {
            var view = Add<ScrollRect>("View");
            ((RectTransform)view.transform).sizeDelta = new Vector2(400, 400);
            view.content = Add<RectTransform>("Content", view);
            view.content.sizeDelta = new Vector2(400, 1000);
            var a = view.gameObject.AddComponent<ScrollRectAdjust>();
            a.Reset();
            var b = Add<CanvasGroup>("Bar");
            // The bar's canvas group is a private field, so it is set through reflection.
            typeof(ScrollRectAdjust).GetField("autoHideScrollbarCanvasGroup", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(a, b);
            return (a, b);
        });
        int asked = 0;
        adjust.requestMoreContensEvent.AddListener(() => asked++);
        Time.timeScale = 0;
        RectTransform content = adjust.contentRectTransform;

        // 1000 of content in a 400 view travels 300 each way; past 300 + 10 it is out.
        content.anchoredPosition = new Vector2(0, 320);
        Frames(25);
        Equal(0, asked);
        // Held out past the edge, the request comes after 25 frames but within 145; going back in
        // and then out again asks a second time.
        Frames(120);
        Equal(1, asked);
        content.anchoredPosition = Vector2.zero;
        Frame();
        content.anchoredPosition = new Vector2(0, 320);
        Frames(40);
        Equal(2, asked);

        adjust.ResetAutoHideTimeLeft();
        // After ResetAutoHideTimeLeft the bar stays fully shown for 180 frames, is half faded 90
        // frames later, and is gone after 40 more.
        Frames(180);
        Equal(1, bar.alpha);
        Frames(90);
        Equal(0.5, bar.alpha, 2);
        Frames(40);
        Equal(0, bar.alpha);
    }

    [Fact]
    public void ExtensionHelpers()
    {
        // FloatEqule treats a difference of 0.00009 as equal and a difference of 0.0001 as not.
        True(FloatEqule(1, 1.00009f));
        False(FloatEqule(0, 0.0001f));
        True(0.00009f.FloatEquleZero());
        False(PcPlatform);
        platform = RuntimePlatform.OSXPlayer;
        True(PcPlatform);

        // RepeatVectorBy180 wraps each angle into -180 to 180, with 180 going to -180;
        // RepeatVectorBy360 wraps into 0 to 360, with 360 going to 0.
        Near(new Vector3(-90, -180, 170), RepeatVectorBy180(new Vector3(270, 180, -190)));
        Near(new Vector3(270, 0, 5), RepeatVectorBy360(new Vector3(-90, 360, 725)));
        // By default a time shows as minutes and seconds, so 3725.4 s reads 62:05; the longer form
        // adds hours and two decimals, and 59.999 rounds up to 01:00.00.
        Equal("62:05", GetTimeTypeString(3725.4f));
        Equal("01:02:05.40", GetTimeTypeString(3725.4f, 2, ":", 2, true));
        Equal("01:00.00", GetTimeTypeString(59.999f, 2, ":", 2));
        // A path with six folders keeps only the first and the last two, dropping the file name; a
        // path with five folders comes back unchanged.
        Equal("Assets/.../Controllers/Water", GetShortProjectPath("Assets/Scripts/Gameplay/Boats/Controllers/Water/File.cs"));
        Equal("Assets/A/B/C/D/file.cs", GetShortProjectPath("Assets/A/B/C/D/file.cs"));
        // MoveTowards moves by at most the given step and stops at the target.
        Equal(10, MoveTowards(9.7f, 10, 0.5f));
        Equal(7, MoveTowards(10, 0, 3));
    }
}
