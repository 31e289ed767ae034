/*
 * Checks UITween, whose static calls address tweens by tweenName, and the DOTween-driven Basics,
 * Sequences and ItemCtrl, by stepping 0.25 s frames and comparing positions, scales, angles and
 * colours. The Ui helper builds a 1 s tween on an Image, and a Receiver on it records the show and
 * hide messages in the order they arrive. Show and hide animate, while the SetTween calls jump
 * straight to a state with no motion.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = UITween.UITweenType;

public class TweenTests : EngineTest
{
    /// <summary>
    /// Appends "show " or "hide " as each message reaches the tweened object, so tests can read
    /// both whether the callbacks came and in what order.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public string got = "";
        void YILIUIShow() => got += "show ";
        void YILIUIHide() => got += "hide ";
    }

    // An Image (so a RectTransform) with a 1 s UITween to (4, 2, 6).
    static UITween Ui(string name, T type, Transform parent = null)
    {
        UITween t = null;
        EngineHost.Build(() =>
        {
            t = new GameObject(name).AddComponent<UITween>();
            t.gameObject.AddComponent<Image>();
            t.gameObject.AddComponent<Receiver>();
            t.transform.SetParent(parent);
            t.tweenName = name;
            t.tweenType = type;
            t.showTime = t.hideTime = 1;
            t.showTargetSize = t.showTargetPosition = t.showTargetScale = t.showTargetAngle = new Vector3(4, 2, 6);
            t.showTargetColor = new Color(0.4f, 0.2f, 0.6f);
        });
        return t;
    }

    [Fact]
    public void ShowTweenByNameMovesEveryActiveTweenOfThatNameAfterItsDelay()
    {
        UITween a = Ui("Panel", T.uiScale), b = Ui("Panel", T.uiScale), off = Ui("Panel", T.uiScale);
        UITween other = Ui("Other", T.uiScale);
        off.gameObject.SetActive(false);
        // a and b wait 0.5 s before moving, so at 0.25 s a is still at its zero start scale and no
        // message has come.
        a.showDelayTime = b.showDelayTime = 0.5f;

        UITween.ShowTween("Panel");
        EngineHost.Frame(0.25f);
        Assert.True(UITween.GetIsTweening("Panel"));
        Near(Vector3.zero, a.transform.localScale);
        Assert.Equal("", a.GetComponent<Receiver>().got);
        // At 1 s the delayed move is half done, at (2, 1, 3), yet the show message has already
        // arrived before the move ends.
        EngineHost.Frames(3, 0.25f);
        Assert.Equal("show ", a.GetComponent<Receiver>().got);
        Near(new Vector3(2, 1, 3), b.transform.localScale);
        EngineHost.Frames(2, 0.25f);
        // By 1.5 s all moves are done; the inactive Panel and the tween with another name keep
        // their scale of one.
        Assert.False(UITween.GetIsTweening("Panel"));
        Near(new Vector3(4, 2, 6), a.transform.localScale);
        Near(Vector3.one, off.transform.localScale);
        Near(Vector3.one, other.transform.localScale);

        // A jump stops a running move of a plain transform (no RectTransform).
        UITween move = Make<UITween>("Move");
        move.tweenName = "Move";
        move.isTransfromPosition = true;
        move.showTime = 1;
        move.showTargetPosition = new Vector3(4, 2, 6);
        move.hidePosition = new Vector3(-1, 0, 0);
        UITween.ShowTween("Move");
        EngineHost.Frame(0.25f);
        // Hiding 0.25 s into the show jumps to hidePosition, and the show does not carry on over
        // the next two frames.
        UITween.SetTweenHide("Move");
        EngineHost.Frames(2, 0.25f);
        Near(move.hidePosition, move.transform.localPosition);
        UITween.ShowTween("Move");
        EngineHost.Frame(0.25f);
        UITween.SetTweenTarget("Move");
        EngineHost.Frames(2, 0.25f);
        Near(move.showTargetPosition, move.transform.localPosition);
    }

    [Fact]
    public void UITween_EachTypeMovesItsOwnValueFromStartToTarget()
    {
        Image canvas = Make<Image>("Canvas");
        UITween ui = Ui("T", T.uiPosition, canvas.transform), move = Ui("T", T.uiPosition, canvas.transform);
        UITween scale = Ui("T", T.uiScale), turn = Ui("T", T.uiRotate);
        UITween size = Ui("T", T.uiRectTransfrom), colour = Ui("T", T.uiColor);
        // With the canvas pivot at zero and the child anchored at the centre of the default 100 by
        // 100 rect, localPosition is anchoredPosition plus (50, 50).
        canvas.rectTransform.pivot = Vector2.zero;
        move.isTransfromPosition = true;
        move.showStartPosition = new Vector3(2, 2, 2);
        turn.showStartAngle = new Vector3(0, 0, -30);

        UITween.ShowTween("T");
        EngineHost.Frames(2, 0.25f);
        // After 0.5 s each value is halfway: (2, 1, 3) from zero, (3, 2, 4) from the start (2, 2,
        // 2), and z at -30 + 36 / 2 = -12, which reads back as 348.
        Near(new Vector3(2, 1, 3), ui.GetRectTrandform().anchoredPosition3D);
        Near(new Vector3(52, 51, 3), ui.transform.localPosition);
        Near(new Vector3(3, 2, 4), move.transform.localPosition);
        Near(new Vector3(2, 1, 3), scale.transform.localScale);
        Near(new Vector3(2, 1, 348), turn.transform.localEulerAngles);
        Near(new Vector2(2, 1), size.GetRectTrandform().sizeDelta);
        // Colour goes from clear to the target with alpha 1, so halfway is (0.2, 0.1, 0.3, 0.5).
        Assert.Equal(new Color(0.2f, 0.1f, 0.3f, 0.5f), colour.GetImage().color);
        EngineHost.Frames(2, 0.25f);
        Near(new Vector3(4, 2, 6), turn.transform.localEulerAngles);
        Assert.Equal(new Color(0.4f, 0.2f, 0.6f), colour.GetImage().color);
    }

    [Fact]
    public void UITween_RelativeYoyoCurveAndTimeScale()
    {
        UITween rel = Ui("L", T.uiPosition), yoyo = Ui("L", T.uiPosition);
        UITween curve = Ui("L", T.uiPosition), scaled = Ui("L", T.uiPosition);
        // rel adds the target to its starting (1, 1, 1), yoyo runs out and back once, curve eases,
        // and only scaled follows Time.timeScale.
        rel.isRelated = true;
        rel.transform.localPosition = new Vector3(1, 1, 1);
        yoyo.showLoopTime = 2;
        yoyo.showLoopType = LoopType.Yoyo;
        curve.useShowAnmation = true;
        curve.showAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        scaled.ignoreTimeScale = false;
        Time.timeScale = 0;

        UITween.ShowTween("L");
        EngineHost.Frame(0.25f);
        Near(new Vector3(4, 2, 6) * 0.15625f, curve.transform.localPosition); // the curve at 1/4: 3t² - 2t³
        EngineHost.Frames(3, 0.25f);
        // After 1 s rel is at (5, 3, 7) and yoyo at the target; after 2 s yoyo is back at zero and
        // stopped.
        Near(new Vector3(5, 3, 7), rel.transform.localPosition);
        Near(new Vector3(4, 2, 6), yoyo.transform.localPosition);
        EngineHost.Frames(4, 0.25f);
        Near(Vector3.zero, yoyo.transform.localPosition);
        Assert.False(yoyo.isTweening);
        // scaled has not moved under time scale 0, though the others did, and it needs the full 1
        // s once time scale returns to 1.
        Near(Vector3.zero, scaled.transform.localPosition);
        Time.timeScale = 1;
        EngineHost.Frames(4, 0.25f);
        Near(new Vector3(4, 2, 6), scaled.transform.localPosition);
    }

    [Fact]
    public void UITween_HideCompletesTheShowAndTheSetsJumpWithoutMotion()
    {
        UITween t = Ui("H", T.uiScale);
        t.isRelated = true;
        t.hideScale = new Vector3(-1, -1, -1);

        UITween.ShowTween("H");
        EngineHost.Frame(0.25f);
        // HideTween first completes the running relative show, jumping to (5, 3, 7), which is the
        // target added to the scale of one it started from, and then starts the hide.
        UITween.HideTween("H");
        Near(new Vector3(5, 3, 7), t.transform.localScale);
        Assert.True(UITween.GetIsTweening("H"));
        EngineHost.Frames(2, 0.25f);
        // The hide is relative too: hideScale (-1, -1, -1) takes the scale from (5, 3, 7) to (4,
        // 2, 6), passing (4.5, 2.5, 6.5) at 0.5 s.
        Near(new Vector3(4.5f, 2.5f, 6.5f), t.transform.localScale);
        EngineHost.Frames(2, 0.25f);
        Near(new Vector3(4, 2, 6), t.transform.localScale);
        Assert.Equal("show hide ", t.GetComponent<Receiver>().got);

        // The Set calls jump to the configured vectors as given, not added to the current scale,
        // and SetTweenTarget also ends the show just started.
        UITween.SetTweenHide("H");
        Near(new Vector3(-1, -1, -1), t.transform.localScale);
        UITween.ShowTween("H");
        UITween.SetTweenTarget("H");
        EngineHost.Frame(0.25f);
        Assert.False(UITween.GetIsTweening("H"));
        Near(new Vector3(4, 2, 6), t.transform.localScale);
        UITween.SetTweenShow("H");
        Near(Vector3.zero, t.transform.localScale);
    }

    [Fact]
    public void BasicsMovesBothCubesByTheOffsetAndBackForever()
    {
        Basics basics = null;
        EngineHost.Build(() =>
        {
            basics = new GameObject("Basics").AddComponent<Basics>();
            basics.cubeA = new GameObject("A").transform;
            basics.cubeB = new GameObject("B").transform;
            basics.cubeB.position = new Vector3(1, 1, 1);
        });

        // Both cubes move by (-2, 2, 0) over 1 s and back over the next second, looping, so at 5 s
        // they are out again as they were at 1 s.
        EngineHost.Frames(4, 0.25f);
        Near(new Vector3(-2, 2, 0), basics.cubeA.position);
        Near(new Vector3(-1, 3, 1), basics.cubeB.position);
        EngineHost.Frames(4, 0.25f);
        Near(new Vector3(1, 1, 1), basics.cubeB.position);
        EngineHost.Frames(12, 0.25f);
        Near(new Vector3(-2, 2, 0), basics.cubeA.position);
        Near(new Vector3(-1, 3, 1), basics.cubeB.position);
    }

    [Fact]
    public void SequencesMovesTurnsScalesAndSlidesThenEndsWhereItBegan()
    {
        Transform cube = Make<Sequences>().target = new GameObject("Cube").transform;
        cube.position = new Vector3(1, 0, 3);

        // At 1 s the cube is raised 2 and turned to 135 degrees; at 2 s it has slid to x 5 and is
        // flattened to 0.2; by 4 s it is back at its start.
        EngineHost.Frames(4, 0.25f);
        Assert.Equal(2, cube.position.y, 3);
        Assert.Equal(135, cube.eulerAngles.y, 2);
        Assert.Equal(1, cube.localScale.y, 3);
        EngineHost.Frames(4, 0.25f);
        Near(new Vector3(5, 2, 3), cube.position);
        Assert.Equal(0.2f, cube.localScale.y, 3);
        EngineHost.Frames(8, 0.25f);
        Near(new Vector3(1, 0, 3), cube.position);
        // Nine seconds later it still rests at the start with scale one, facing forward.
        EngineHost.Frames(20, 0.25f);
        Near(new Vector3(1, 0, 3), cube.position);
        Near(Vector3.one, cube.localScale);
        Near(Vector3.forward, cube.forward);
    }

    [Fact]
    public void ItemCtrlSpinsBobsAndShrinksAwayAtTheEnd()
    {
        ItemCtrl item = null;
        EngineHost.Build(() =>
        {
            item = new GameObject("Item").AddComponent<ItemCtrl>();
            item.inside = new GameObject("Inside").transform;
            item.outline = new GameObject("Outline").transform;
            item.inside.SetParent(item.transform);
            item.outline.SetParent(item.transform);
        });

        // After 0.25 s inside faces right and outline faces left; inside faces forward again at 1
        // s, while the item bobs up to 5 at 1 s and back to 0 at 2 s.
        EngineHost.Frame(0.25f);
        Near(Vector3.right, item.inside.forward);
        Near(Vector3.left, item.outline.forward);
        EngineHost.Frame(0.25f);
        Assert.Equal(2.5f, item.transform.position.y, 3);
        EngineHost.Frames(2, 0.25f);
        Near(Vector3.forward, item.inside.forward);
        Assert.Equal(5, item.transform.position.y, 3);
        EngineHost.Frames(4, 0.25f);
        Assert.Equal(0, item.transform.position.y, 3);

        // StarEndAnimate shrinks the item below 0.05 within 0.5 s and destroys it by 1 s, which
        // Unity's equality reports as null.
        item.StarEndAnimate();
        EngineHost.Frames(2, 0.25f);
        Assert.True(item.transform.localScale.x < 0.05f);
        EngineHost.Frames(2, 0.25f);
        Assert.True(item == null);
    }
}
