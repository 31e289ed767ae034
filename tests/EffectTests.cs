/*
 * Drives small effect and tool components through the shared frame loop and checks what they show.
 * Each test builds its objects inside Scene, which hands them back as a tuple. It then advances
 * time with Frame or Frames, where a frame is 1/60 s, and asserts on enabled flags, emission
 * rates, positions and texture values. Boat gives a boat whose own behaviour is switched off, so
 * tests set its MovementSpeed and body velocity by hand. Scene, Finger and the frame calls come
 * from the statically imported WidgetTests and EngineHost.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static WidgetTests;
using static UnityEngine.EngineHost;
using static Xunit.Assert;

public class EffectTests : EngineTest
{
    // Kept from its own Start and Update.
    static DW_BoatController Boat()
    {
        var boat = Add<DW_BoatController>("Boat");
        // Disabling the component is what keeps the frame loop away from it, so MovementSpeed
        // keeps whatever value a test writes.
        boat.enabled = false;
        // A kinematic body is left alone by the physics step, so the effects read the velocity the
        // test sets without the boat drifting.
        boat.GetComponent<Rigidbody>().isKinematic = true;
        return boat;
    }

    /// <summary>
    /// Checks that both lists agree with the trails' enabled flags and returns how many wind lines
    /// are on.
    /// </summary>
    static int Shown(WindLineControl wind)
    {
        All(wind.enableTrailRenders, t => True(t.enabled));
        All(wind.disableTrailRenders, t => False(t.enabled));
        // Union drops duplicates, so the count of four also proves no trail sits in both lists;
        // the fifth trail, on an inactive object, is in neither.
        Equal(4, wind.enableTrailRenders.Union(wind.disableTrailRenders).Count());
        return wind.enableTrailRenders.Count;
    }

    [Fact]
    public void WindFollowsTheBoatsSpeed()
    {
        // Builds wind lines with five child trails, wind particles with one trail and three target
        // positions, and a paused-able run controller that is switched off.
        var (lines, run, boat, trails, wind) = Scene(() =>
        {
            var r = Add<GameRunCtrl>("GameRunCtrl");
            r.enabled = false;
            var b = Boat();
            b.MovementSpeed = 10;
            var l = Add<WindLineControl>("WindLines");
            l.ship = b;
            l.speedRange = new Vector2(5, 20);
            l.enableInterval = 1;
            l.disableInterval = 3;
            var t = Enumerable.Range(0, 5).Select(i => Add<TrailRenderer>("Trail", l)).ToArray();
            // Trails 0 and 2 start off, so the refreshed lists split the active children into two
            // on and two off.
            t[0].enabled = t[2].enabled = false;
            t[4].gameObject.SetActive(false);
            var w = Add<WindControl>("Wind");
            w.ship = b;
            w.targetRigidBody = b.GetComponent<Rigidbody>();
            w.speedRange = new Vector2(2, 12);
            w.rateRangeLimit = new Vector2(10, 50);
            w.windParticleSystem = new[] { Add<ParticleSystem>("Particles", w) };
            w.trailRenders.Add(Add<TrailRenderer>("Trail", w));
            w.targetPositions.AddRange(new[] { Vector3.one, Vector3.up, Vector3.right });
            return (l, r, b, t, w);
        });
        // The lists are rebuilt from the children's current enabled flags, so this must run after
        // the scene has set them.
        lines.FreshTrailRenderDisableList();
        Equal(new[] { trails[1], trails[3] }, lines.enableTrailRenders);
        Equal(new[] { trails[0], trails[2] }, lines.disableTrailRenders);
        Rigidbody body = wind.targetRigidBody;
        // A speed of 7 sits halfway through the wind's 2..12 range, and 30 sits halfway through
        // the 10..50 rate limit.
        body.velocity = new Vector3(0, 0, 7);

        // One more each second, one fewer each three seconds.
        Frames(2);
        Equal(2, Shown(lines));
        Equal(30, wind.windParticleSystem[0].emissionRate);
        True(wind.trailRenders[0].enabled);
        // After 90 frames, or 1.5 s, one more line has come on, giving three.
        Frames(88);
        Equal(3, Shown(lines));
        // After 150 frames, or 2.5 s, the fourth line is on, which is all the trails in the lists.
        Frames(60);
        Equal(4, Shown(lines));
        // A MovementSpeed of 5 is the bottom of the 5..20 range, and the test expects every line
        // off after a single frame, not one per interval; a velocity of 1 is under the wind's 2,
        // so the rate drops to 0 and its trail goes off.
        boat.MovementSpeed = 5;
        body.velocity = new Vector3(0, 0, 1);
        Frame();
        Equal(0, Shown(lines));
        Equal(0, wind.windParticleSystem[0].emissionRate);
        False(wind.trailRenders[0].enabled);

        boat.MovementSpeed = 10;
        // While the run is paused, 300 frames at speed 10 bring no line back.
        run.ispause = true;
        Frames(300);
        Equal(0, Shown(lines));
        lines.SetAllTrailRenderEnable();
        Equal(4, Shown(lines));

        // An upward speed of 30 is far over 12, and the rate stops at the limit's top of 50; with
        // only three target positions, index 5 places the particles at the third, Vector3.right.
        body.velocity = new Vector3(0, 30, 0);
        boat.currentCameraIndex = 5;
        Frame();
        Equal(50, wind.windParticleSystem[0].emissionRate);
        Equal(Vector3.right, wind.windParticleSystem[0].transform.localPosition);
    }

    [Fact]
    public void BoatDressingMovesWithTheBoat()
    {
        // One material is shared by both arrows and starts at a y offset of 0.1, the value
        // restored when an arrow is disabled.
        var shared = new Material();
        shared.mainTextureOffset = new Vector2(0, 0.1f);
        var (anim, swimmer, water, arrow, road) = Scene(() =>
        {
            var a = Add<BoatAnimatorControl>("BoatBody");
            a.shipRigidBody = a.gameObject.AddComponent<Rigidbody>();
            a.shipRigidBody.isKinematic = true;
            a.bodyAnimator = a.gameObject.AddComponent<Animator>();
            a.triggerCollider = a.gameObject.AddComponent<BoxCollider>();
            a.triggerCollider.isTrigger = true;
            a.triggerCollider.enabled = false;
            a.speedRange = new Vector2(2, 6);
            a.maxAnimatorSpeed = 1;
            a.percentRangeValue = 4;
            // The boat's position is what the water area follows in steps.
            Boat().transform.position = new Vector3(250, 0, -130);
            var w = Add<WaterAreaControl>("Water");
            w.targetPosition = new Vector3(0, -1, 0);
            var arrows = new[] { Add<ArrowControl>("Arrow"), Add<ArrowControl>("Arrow") };
            // Both arrows point at the same material, so the offset below shows whether it was
            // moved once or twice a frame.
            arrows[0].arrow = arrows[1].arrow = shared;
            arrows[0].offsetSpeed = arrows[1].offsetSpeed = 0.5f;
            var r = Add<MeshRenderer>("Road");
            r.materials = new[] { new Material(), new Material(), new Material() };
            // The road's x and z scale, 4 and 10, are what its material tiling is derived from.
            r.transform.localScale = new Vector3(4, 1, 10);
            r.gameObject.AddComponent<RoadControl>();
            return (a, Add<BoxCollider>("Swimmer"), w, arrows[0], r);
        });

        // One step of 100 on each axis a call; Start and Update both called.
        Frame();
        // From (250, 0, -130) the water lands at (200, -1, -100), its y taken from targetPosition.
        Near(new Vector3(200, -1, -100), water.transform.position);
        Frames(5);
        // After six frames the trigger collider is still off and the water has not moved again.
        False(anim.triggerCollider.enabled);
        Near(new Vector3(200, -1, -100), water.transform.position);

        Frames(9);
        // By frame 15 the trigger is on and has caught the swimmer's collider, which sits at the
        // origin inside it.
        Equal(new Collider[] { swimmer }, anim.triggerInList);
        Equal(1, anim.bodyAnimator.speed);
        // Moving the swimmer 50 away empties the list on the next frame.
        swimmer.transform.position = new Vector3(50, 0, 0);
        Frame();
        Empty(anim.triggerInList);
        // Still, 2 below the range, with 4 allowed: half speed.
        Equal(0.5, anim.bodyAnimator.speed, 4);
        // A speed of 9 is 3 over the range top of 6; with 4 allowed, the animator runs at 1 - 3/4
        // = 0.25.
        anim.shipRigidBody.velocity = new Vector3(0, 0, 9);
        Frame();
        Equal(0.25, anim.bodyAnimator.speed, 4);

        // Seventeen frames at 0.5 a second: two arrows moved their material once a frame.
        Equal(0.1 + 17 * 0.5 / 60, shared.mainTextureOffset.y, 4);
        // Disabling one arrow puts the shared offset back to 0.1 and drops the material from the
        // static list, even though the other arrow is still enabled.
        arrow.enabled = false;
        Equal(new Vector2(0, 0.1f), shared.mainTextureOffset);
        DoesNotContain(shared, ArrowControl.arrowMaterialList);

        // With a scale of (4, 10), the first material's tiling is half that, the second equals it,
        // and the third keeps 1 across and 10 along; every bump map takes the full (4, 10).
        Equal(new[] { new Vector2(2, 5), new Vector2(4, 10), new Vector2(1, 10) }, road.materials.Select(m => m.mainTextureScale));
        All(road.materials, m => Equal(new Vector2(4, 10), m.GetTextureScale("_BumpMap")));
    }

    [Fact]
    public void SmallPiecesDoTheirPart()
    {
        // Two sprites begin with "1" and none with "x", which the font lookup below relies on.
        var sprites = new[] { "7 seven", "1 other", "1 one" }.Select(n => new Sprite { name = n }).ToList();
        var (black, hidden, des, change, font, ship) = Scene(() =>
        {
            var d = Add<Des>("Des");
            d.effect = d.gameObject.AddComponent<AudioSource>();
            var c = Add<ChangeImage>("Change");
            c.image = c.gameObject.AddComponent<tk2dSprite>();
            c.type1Id = "one";
            c.type2Id = "two";
            var f = Add<ImageNumberFont>("Font");
            f.sourceSpriteArray = sprites;
            var button = Add<tk2dButton>("ShipButton");
            button.viewCamera = Add<Camera>("Camera");
            // The button's box collider and camera decide which screen touches count as presses.
            button.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
            button.transform.position = new Vector3(100, 50, 10);
            var s = button.gameObject.AddComponent<ShipCtrlor>();
            s.ctrltor = button;
            return (Add<BlackBg>("BlackBg"), Add<MeshRenderer>("Out").gameObject.AddComponent<Out>(), d, c, f, s);
        });

        // A touch at 1100 misses the button's collider, so the ship stays unpressed.
        Finger(0, TouchPhase.Began, 1100);
        False(ship.isPress);
        // The black background starts at scale zero and only Show brings it to one.
        Equal(Vector3.zero, black.transform.localScale);
        black.Show();
        Equal(Vector3.one, black.transform.localScale);
        False(hidden.GetComponent<Renderer>().enabled);
        // The sound starts playing on its own when the object starts.
        True(des.effect.isPlaying);
        change.ShowType2();
        Equal("two", change.image.spriteName);
        // For "1" the earlier of the two matching sprites is returned, "7" maps to the seven, and
        // "x" with no sprite gives null in its slot.
        Equal(new[] { sprites[1], sprites[0], null }, font.GetSourceSprite("17x"));

        // A touch at 640 lands on the collider; the press holds until that finger's touch ends.
        Finger(0, TouchPhase.Began, 640);
        True(ship.isPress);
        Finger(90, TouchPhase.Ended, 640);
        False(ship.isPress);

        // Destroyed 1.8 s after its Start in the first frame.
        Frames(100);
        // Unity's bool conversion is false once an object is destroyed; 100 frames are about 1.67
        // s, short of 1.8, and 108 frames reach it.
        True(des);
        Frames(8);
        False(des);
    }

    [Fact]
    public void EditorToolsFindSpritesAndSetHeights()
    {
        var star = new Sprite { name = "star" };
        var (search, images, tool, marks, fixedHeight, renderers) = Scene(() =>
        {
            // Five images: the star sprite, a different sprite also named "star", no sprite, a
            // moon, and the star again on an object made inactive.
            var i = new[] { star, new Sprite { name = "star" }, null, new Sprite { name = "moon" }, star }.Select(s =>
            {
                Image image = Add<Image>("Image");
                image.sprite = s;
                return image;
            }).ToArray();
            i[4].gameObject.SetActive(false);
            var ground = Add<BoxCollider>("Ground");
            ground.size = new Vector3(100, 1, 100);
            var zone = Add<BoxCollider>("Zone");
            zone.isTrigger = true;
            zone.transform.position = new Vector3(20, 3, 0);
            // The ground and the trigger zone share the Ground layer that the marks' linecasts are
            // masked to.
            ground.gameObject.layer = zone.gameObject.layer = LayerMask.NameToLayer("Ground");
            var t = Add<SetScalePositionHeight>("Tool");
            var m = new[] { new Vector3(0, 10, 0), new Vector3(20, 4, 0), new Vector3(-20, 6, 0) }.Select(p =>
            {
                // Marks are children of the tool, which collects them from there; the third is
                // made inactive below.
                SetPosition mark = Add<SetPosition>("Mark", t);
                mark.transform.position = p;
                mark.linecastLayer = LayerMask.GetMask("Ground");
                mark.targetHeight = 0.2f;
                return mark;
            }).ToArray();
            m[2].gameObject.SetActive(false);
            // A lone mark with setHeight on is moved to its target height by itself in the first
            // frame.
            var f = Add<SetPosition>("Fixed");
            f.setHeight = true;
            f.targetHeight = 2;
            // R1 and R2 sit under the static-combine and light-mapping objects and join the static
            // batch; the loose R3 does not.
            var r = new[] { Add<MeshRenderer>("R1", Add<SceneStaticCombine>("Static")),
                Add<MeshRenderer>("R2", Add<QuickLightMappingSetting>("Lights")), Add<MeshRenderer>("R3") };
            return (Add<ImageSpriteSearch>("Search"), i, t, m, f, r);
        });
        Frame();
        Equal(2, fixedHeight.transform.position.y);
        Equal(new[] { true, true, false }, renderers.Select(r => r.isPartOfStaticBatch));

        // Added after the scene was built, so the search must find it at call time.
        var sprite = Add<tk2dSprite>("Sprite");
        search.searchTargetSprite = star;
        search.SearchImage();
        // The expected result is the first three images; the moon and the inactive copy are not in
        // it.
        Equal(images.Take(3), search.resultImages);
        search.SearchSprite();
        Equal(new[] { sprite }, search.result2dSprite);

        // The scale list includes the inactive third mark, so all three heights scale by 1.5: 10,
        // 4 and 6 become 15, 6 and 9.
        tool.FreshTargetScaleList();
        tool.scaleValue = 1.5f;
        tool.SetScale();
        Equal(new[] { 15f, 6f, 9f }, marks.Select(m => m.transform.position.y));
        // Undo returns each mark to the height it had before SetScale.
        tool.UndoScale();
        Equal(new[] { 10f, 4f, 6f }, marks.Select(m => m.transform.position.y));

        // This list keeps only the two active marks, unlike the scale list.
        tool.FreshsetPositionListList();
        Equal(marks.Take(2), tool.setPositionList);
        tool.SetPositionSetTargetLocalPosition();
        // The ground's top is at 0.5; the second mark's line meets the trigger first and stays.
        Near(new Vector3(0, 0.7f, 0), marks[0].transform.position);
        Equal(new Vector3(20, 4, 0), marks[1].transform.position);
    }
}
