/*
 * Plays the kitchen steps through typed commands and checks sprites, positions, parents, scene
 * changes and event order. Job07 and Job08 load the real scenes and walk one full step until the
 * next scene loads. Job17, Job19 and Job20 build their objects with Kit and let one frame or a
 * short wait pass so the components initialize. They then start the behaviour and sample it over
 * simulated time. LowestScaleY advances the engine frame by frame, so a brief squash that has
 * already recovered by the end can still be measured.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The kitchen steps (batter, coat, pour) and the moves and effects they rest on.</summary>
public class JobTestsKitchen : GameTest
{
    /// <summary>Runs frames for the seconds; returns the lowest y scale each transform had meanwhile.</summary>
    static float[] LowestScaleY(float seconds, params Transform[] ts)
    {
        // The starting scales seed the minimums, so a transform that never shrinks reports its
        // current scale.
        float[] low = ts.Select(t => t.localScale.y).ToArray();
        // The frame count is seconds divided by the engine's frame time, rounded. With a frame
        // time of 0.02, for example, one second is 50 frames. Every other component advances
        // during these frames too.
        for (int f = 0; f < Mathf.RoundToInt(seconds / Engine.FrameTime); f++)
        {
            Engine.Frame();
            for (int i = 0; i < ts.Length; i++)
            {
                low[i] = Mathf.Min(low[i], ts[i].localScale.y);
            }
        }
        return low;
    }

    [Fact]
    public void Job07_BatterAndDip()
    {
        Load("FoodMix");
        Play("wait 1.5", "press seasoning-bowl_egg0", "move -0.4 0.8", "release", "wait 1.5");
        // The dropped egg is replaced by a broken object that must show the last crack sprite.
        Assert.Null(Find("seasoning-bowl_egg0"));
        Assert.Equal("egg-crack3", Find("seasoning-bowl_egg0_broken").GetComponent<SpriteRenderer>().sprite.name);
        Play("press seasoning-bowl_egg1", "move 6 3", "release", "wait 1");
        // egg1 is released at (6, 3), away from the bowl, and is expected to end at (6, -0.4), not
        // at its drop point.
        AssertAt(6f, -0.4f, Find("seasoning-bowl_egg1").transform.position);
        Play("press seasoning-bowl_egg1", "move 0 1", "release", "wait 2.5");
        // After the second egg goes in, the bowl itself is expected at (7.5, -1).
        AssertAt(7.5f, -1f, Find("seasoning-bowl").transform.position);

        // The spoon stays pressed through every move below, so the whole stirring path is one
        // continuous drag.
        Play("press spoon", "move 1 2.3", "move -0.6 2.2");
        for (int i = 0; i < 8; i++)
        {
            Play("move -2.2 1.8", "move 1 1.9");
        }
        // Eight passes between the two points must bring the mix to its last batter sprite.
        Assert.Equal("batter9", Find("eggMix").GetComponent<SpriteRenderer>().sprite.name);
        Play("release", "wait 1.5");
        foreach (string piece in new[] { "bacon0", "bacon1", "bacon2" })
        {
            // Each piece is lifted, held 4.3 s, then dragged to the plate. All three must end as
            // children of foodDippedPlate.
            Play("press " + piece, "move 0 1", "wait 4.3", "move 1.8 -2.8", "release", "wait 1");
        }
        Assert.Equal(3, Find("foodDippedPlate").transform.childCount);
        Play("wait 6.5");
        // After the last piece, the scene moves on by itself within 6.5 s.
        Assert.Equal("MakePowder", Scene());
    }

    [Fact]
    public void Job08_Coat()
    {
        Load("MakePowder");
        Play("wait 2");
        // A finger hint is showing after the first two seconds.
        Assert.NotNull(Find("fingTipReserved"));
        Transform right = Find("rightPlate").transform;
        foreach (string piece in new[] { "bacon0", "bacon1", "bacon2" })
        {
            // Each piece gets a small drag and a 3.3 s hold before release, and afterwards must be
            // parented to rightPlate.
            Play("press " + piece, "move 0 -0.5", "wait 3.3", "release", "wait 0.6");
            Assert.Same(right, Find(piece).transform.parent);
        }
        Play("wait 2.5");
        AssertAt(0f, 0f, right.position);
        // With all three on, the plate is at the origin and the pieces zigzag at x ±0.4 over y 1,
        // 0 and -1.
        AssertAt(-0.4f, 1f, Find("bacon0").transform.position);
        AssertAt(0.4f, 0f, Find("bacon1").transform.position);
        AssertAt(-0.4f, -1f, Find("bacon2").transform.position);
        Play("wait 4");
        Assert.Equal("FryFood", Scene());

        // The last piece is done while the one before it is still arriving: the plates and the
        // celebration run once.
        Load("MakePowder");
        Play("wait 2", "press bacon0", "move 0 -0.5", "wait 3.3", "release", "wait 0.6");
        Play("press bacon2", "move 0 -0.5", "wait 2.8", "release");
        Play("press bacon1", "move 0 -0.5", "wait 3.05", "release", "press bacon2", "wait 0.3", "release", "wait 2");
        // A second celebration would leave two FrameAnimation objects.
        Assert.Single(Object.FindObjectsOfType<FrameAnimation>());
    }

    [Fact]
    public void Job17_Pour()
    {
        Kit.Camera();
        SpriteRenderer milk = Kit.Spr("milkInBowl", null, 2f, -0.5f, 2f, 1f);
        // The milk starts transparent, and pouring must fade it in to alpha 1 within the 1 s
        // pourDuration.
        milk.color = new Color(1f, 1f, 1f, 0f);
        GameObject shadow = Kit.Spr("boxShadow", null, -4f, -0.8f).gameObject;
        SpriteRenderer box = Kit.Spr("milkBox", null, -12f, 0f, 1f, 1.5f);
        // The 10-degree tilt is the resting angle the box must return to after each drag and after
        // pouring.
        box.transform.localRotation = Quaternion.Euler(0f, 0f, 10f);
        GameObject stream = Kit.Obj("pourParticle", box.transform);
        // The stream starts inactive. It is switched on when pouring starts and is destroyed when
        // pouring ends.
        stream.SetActive(false);
        DragToPour pour = box.Add<DragToPour>(p =>
        {
            p.moveTargetPosition = Kit.Obj("bowlTarget", null, 2f, 0f).transform;
            p.pourTargetPosition = Kit.Obj("pourPoint", null, 1f, 1.5f).transform;
            p.pourDuration = 1f;
            p.shadow = shadow.transform;
            p.particleTransform = stream.transform;
            p.inBowlThing = milk.transform;
            p.originSortLayerName = "Default";
            p.dragSortLayerName = "Drag";
        });
        string events = "";
        pour.pourStartEvent.AddListener(_ => events += "start ");
        pour.pourWillDoneEvent.AddListener(_ => events += "will ");
        pour.pourDidDoneEvent.AddListener(_ => events += "did");
        box.Add<MoveActionPlugin>(m =>
        {
            m.targetPosition = new Vector2(-4f, 0f);
            // The box first slides from (-12, 0) to (-4, 0), and pour.Play runs only when that
            // move finishes; the first 1 s wait covers both.
            m.m_MoveActionTrigger.m_ActionDoneEvent.AddListener(pour.Play);
        });
        Play("wait 1");

        Play("press milkBox", "move -3 0");
        // While dragged, the box tilts to about 33–38 degrees and its shadow is hidden.
        Assert.InRange(box.transform.eulerAngles.z, 33f, 38f);
        Assert.False(shadow.activeSelf);
        Play("release", "wait 1");
        // Released at (-3, 0), away from the bowl target at (2, 0), the box returns to (-4, 0)
        // with its resting tilt and its shadow.
        AssertAt(-4f, 0f, box.transform.position);
        Assert.Equal(10f, box.transform.eulerAngles.z, 1);
        Assert.True(shadow.activeSelf);

        Play("press milkBox", "move 0 0", "release", "wait 0.6");
        // Dropped at (0, 0), the box is taken to the pour point (1, 1.5) and turned to 90 degrees.
        // Only the start event has fired so far.
        AssertAt(1f, 1.5f, box.transform.position);
        Assert.Equal(90f, box.transform.eulerAngles.z, 0);
        Assert.Equal("start ", events);
        Assert.True(stream.activeSelf);
        Play("wait 1");
        Assert.Equal(1f, milk.color.a, 2);
        Play("wait 0.8");
        Assert.Equal("start will did", events);
        // Comparing with null uses Unity's object equality, which is true once the object has been
        // destroyed.
        Assert.True(stream == null);
        // After will and did, in that order, the box ends at (7.5, 1.5) and back at 10 degrees.
        AssertAt(7.5f, 1.5f, box.transform.position);
        Assert.Equal(10f, box.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void Job19_MovesAndBounces()
    {
        Kit.Camera();
        Transform canvas = Kit.Canvas().transform;
        int moved = 0, arrived = 0;
        Transform plate = Kit.Obj("plate", null, -6f, 0f).Add<MoveActionPlugin>(m =>
        {
            m.targetPosition = new Vector2(-2f, 1f);
            m.moveDuration = 0.5f;
            m.m_MoveActionTrigger.m_ActionDoneEvent.AddListener(() => moved++);
        }).transform;
        RectTransform jumper = (RectTransform)Kit.Btn("startButton", canvas, 0f, -900f).Add<JumpMoveInToScene>(j =>
        {
            j.delayTime = 0.5f;
            j.targetPoint = new Vector2(0f, -150f);
        }).transform;
        Transform curve = Kit.Obj("drumstick", null, 0f, -4f).Add<BezierMove>(b =>
        {
            b.controlPt = new Vector3(2f, 0f, 0f);
            b.endPt = new Vector3(4f, -4f, 0f);
        }).transform;
        // The starting z of -1 is checked at the end, so the move must change only x and y.
        BezierMoveTo sauce = Kit.Obj("sauce", null, 5f, 3f, -1f).Add<BezierMoveTo>(b =>
        {
            b.targetPosition = new Vector2(1f, -1f);
            b.delayTimeToRun = 0.3f;
            b.moveDuration = 0.4f;
            // moveDoneCall is a plain delegate, assigned rather than subscribed.
            b.moveDoneCall = () => arrived++;
        });
        Transform bouncy = Kit.Btn("moreButton", canvas, 600f, 0f).Add<ButtonEnterAnimation>().transform;
        RectTransform menu = Kit.UI("menu", canvas, 0f, 300f, 200f, 100f);
        ScrollViewController view = Kit.UI("Scroll View", canvas, 0f, -300f, 800f, 200f).Add<ScrollViewController>();
        RectTransform content = Kit.UI("content", view.transform, 0f, 0f, 800f, 200f);
        Transform item = Kit.Img("plate1", content).transform;
        Engine.Frame();

        // The sauce waits 0.3 s and then moves for 0.4 s, so it arrives inside the second sampled
        // below.
        sauce.DoMove();
        ActionHelper.moveUIIntoScene(menu, new Vector2(0f, 300f), MoveDirection.LEFT);
        // The call first puts the menu off to the left at x -1060. Within the next second it
        // slides to (0, 300).
        Assert.Equal(-1060f, menu.anchoredPosition.x, 1);
        view.JettyAllItems();
        Play("click moreButton");
        // Everything started above advances during this one second: the plate's 0.5 s move, the
        // sauce, the menu slide, the clicked button's squash and the scroll item's squash.
        float[] low = LowestScaleY(1f, bouncy, item);
        AssertAt(-2f, 1f, plate.localPosition);
        AssertAt(1f, -1f, sauce.transform.position);
        Assert.Equal(-1f, sauce.transform.position.z);
        Assert.Equal(1, moved);
        Assert.Equal(1, arrived);
        AssertAt(0f, 300f, menu.anchoredPosition);
        // The clicked button squashes deeper (0.75–0.85) than the scroll item (0.85–0.95).
        Assert.InRange(low[0], 0.75f, 0.85f);
        Assert.InRange(low[1], 0.85f, 0.95f);
        AssertAt(1f, 1f, bouncy.localScale);
        AssertAt(0.99f, 1f, item.localScale);
        // After 1 s the Bezier move is only partway: above y -2.5 but not yet at its end point.
        Assert.True(curve.position.y > -2.5f);

        content.Add<ScrollContentController>().JettyAllItems();
        // The content controller's JettyAllItems gives the item the same depth of bounce as the
        // view's.
        Assert.InRange(LowestScaleY(1f, item)[0], 0.85f, 0.95f);
        // By now, more than 2 s in, the start button has jumped in to (0, -150).
        AssertAt(0f, -150f, jumper.localPosition);
        Engine.Run(1.2f);
        // After 1.2 s more, the Bezier move has reached its end point (4, -4).
        AssertAt(4f, -4f, curve.position);
    }

    [Fact]
    public void Job20_Effects()
    {
        Kit.Camera();
        // The three sprites differ only in width, and the checks below compare them by reference
        // with Assert.Same.
        Sprite[] frames = { Kit.Blank(1f, 1f), Kit.Blank(1.1f, 1f), Kit.Blank(1.2f, 1f) };
        int done = 0;
        FrameAnimation once = Kit.Spr("crack", null, -4f, 0f).Add<FrameAnimation>(a =>
        {
            a.sprites = frames;
            a.duration = 0.2f;
            a.removeSelfWhenAnimationDone = true;
        });
        once.animationDone.AddListener(() => done++);
        FrameAnimation loop = Kit.Spr("oil", null, 4f, 0f).Add<FrameAnimation>(a => { a.sprites = frames; a.duration = 0.2f; a.repeat = true; });
        SpriteRenderer smoke = Kit.Spr("smoke", null, 0f, 1f, 2f, 2f);
        smoke.color = new Color(1f, 1f, 1f, 0f);
        smoke.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        smoke.Add<SmokeController>();
        Kit.Obj("burst").Add<ParticleSystem>(p => { p.duration = 0.5f; p.startLifetime = 0.4f; }).Add<ParticleRemoveFinish>();
        Engine.Frame();
        once.Play();
        loop.Play();
        FingerController.ShowFingerLine(null, new Vector3(-2f, -2f, 0f), new Vector3(2f, -2f, 0f), 1f, 10000, 0.5f);

        Engine.Run(0.3f);
        // The expected sprites fit 0.2 s per sprite. At 0.3 s that is step 1, which is frames[1].
        Assert.Same(frames[1], once.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0f, smoke.color.a);
        Assert.NotNull(Find("burst"));
        Assert.InRange(Find("fingTipReserved").transform.position.x, -1.9f, 1.9f);
        Engine.Run(0.4f);
        // At 0.7 s that is step 3, one past the last sprite. The one-shot holds frames[2] and
        // fires done once, while the looping one wraps to 3 mod 3 = 0, which is frames[0].
        Assert.Same(frames[2], once.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(frames[0], loop.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1, done);
        Engine.Run(0.5f);
        // By 1.2 s the one-shot has removed itself, the burst (0.5 s duration, 0.4 s lifetime) is
        // gone and no finger tip exists. The smoke has faded in and grown from its 0.4 scale.
        Assert.True(once == null);
        Assert.Null(Find("burst"));
        Assert.Null(Find("fingTipReserved"));
        Assert.Equal(1f, smoke.color.a);
        Assert.InRange(smoke.transform.localScale.x, 0.45f, 0.95f);

        Engine.Run(0.5f);
        // At 1.7 s the tip is back, in the left half of its line.
        Assert.InRange(Find("fingTipReserved").transform.position.x, -2f, 0f);
        FingerController.Stop();
        // After Stop the tip must not come back, and done still counts 1 however long the engine
        // runs.
        Engine.Run(0.9f);
        Assert.Equal(1, done);
        // The smoke then rises to y 2–4 and is destroyed by 3.5 s.
        Assert.InRange(smoke.transform.position.y, 2f, 4f);
        Engine.Run(0.9f);
        Assert.True(smoke == null);
        Assert.Null(Find("fingTipReserved"));
    }
}
