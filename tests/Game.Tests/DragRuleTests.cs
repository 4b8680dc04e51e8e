/*
 * Drives drag-based components through typed commands and the engine clock, then checks where
 * things end up. Each test builds its objects or loads a scene and runs one frame so the
 * components initialize. It then feeds press, move, release and wait commands through Play and
 * asserts positions, progress and how often the done events fired. The listeners only count calls,
 * so the counts show that each done event fires once even when input goes on after completion.
 */
using UnityEngine;
using Xunit;

/// <summary>Dragging: TouchMoveEvent's drop, Mix's progress and FrameMove's lift.</summary>
public class DragRuleTests : GameTest
{
    /// <summary>A draggable piece at (-3, y) whose target is (3, y), as the game's callers set one up.</summary>
    static TouchMoveEvent Piece(string name, float y, TouchEndHandleType end)
    {
        // The piece starts at x -3 and its target is x 3 on the same row. Moves take world points,
        // so "move 3 0" puts the row-0 piece on its target, and "move 0 2" leaves the row-2 piece
        // midway.
        return Kit.Spr(name, null, -3f, y).Add<TouchMoveEvent>(t =>
        {
            t.touchEndHandleType = end;
            t.targetPosition = new Vector2(3f, y);
        });
    }

    [Fact]
    public void TouchMove_DropNearTargetMovesThere_ElsewhereGoesBack_StillStays()
    {
        Kit.Camera();
        TouchMoveEvent near = Piece("near", 0f, TouchEndHandleType.kTouchEndHandleTypeBackToStart);
        TouchMoveEvent back = Piece("back", 2f, TouchEndHandleType.kTouchEndHandleTypeBackToStart);
        TouchMoveEvent still = Piece("still", -2f, TouchEndHandleType.kTouchEndHandleTypeStill);
        // The counters are shared by all three pieces. The later checks that they are still 1
        // therefore show that the returned and still pieces never raised an arrival, and that the
        // still piece raised no return.
        int arrived = 0, returned = 0;
        foreach (TouchMoveEvent t in new[] { near, back, still })
        {
            t.onArriveTarget.AddListener(_ => arrived++);
            t.onDidBackToStart.AddListener(_ => returned++);
        }
        Engine.Frame();
        // Moved under an offset parent, as the spoon is; the start is still its world point.
        back.transform.SetParent(Kit.Obj("shelf", null, 1f, 1f).transform);
        // Recording the start again after reparenting under the offset shelf keeps it at the world
        // point (-3, 2), which the return is checked against.
        back.SetCurrentPointAsStartPosition();

        Play("press near", "move 3 0", "release", "wait 0.6");
        AssertAt(3f, 0f, near.transform.position);
        Assert.Equal(1, arrived);
        // The arrived piece ends with its collider disabled.
        Assert.False(near.GetComponent<BoxCollider2D>().enabled);

        Play("press back", "move 0 2", "release");
        // Right after release the piece is still near its drop point at x 0, so the return is
        // animated and not instant. 0.6 s later it is back at (-3, 2).
        Assert.True(back.transform.position.x > -1f);
        Play("wait 0.6");
        AssertAt(-3f, 2f, back.transform.position);
        Assert.Equal(1, returned);

        Play("press still", "move 0 -2", "release");
        Vector3 dropped = still.transform.position;
        // The still piece is dropped near x 0, well short of its target at x 3, and must stay
        // exactly there.
        Assert.True(dropped.x > -1f);
        Play("wait 0.6");
        AssertAt(dropped.x, -2f, still.transform.position);
        Assert.Equal(1, arrived);
        Assert.Equal(1, returned);
    }

    [Fact]
    public void Mix_TimedProgressOnlyInsideItsRect_DoneOnce()
    {
        int done = 0;
        float reported = -1f;
        Mix mix = Kit.Obj("mixer", null, 5f, 0f).Add<Mix>(m =>
        {
            m.typeOfMix = MixType.kMixerTypeTimed;
            m.mixDoneLengthNeed = 2f;
            m.mixEffectRect = new Rect(-1f, -1f, 2f, 2f);
        });
        mix.mixDoneCall.AddListener(() => done++);
        mix.mixCallback.AddListener(p => reported = p);
        Engine.Frame();
        mix.MixBeginManul();

        Engine.Run(1f);
        // The mixer sits at (5, 0), outside the rect that spans -1 to 1 on both axes, so this
        // second adds no progress.
        Assert.Equal(0f, mix.MixPercent);

        mix.transform.position = new Vector3(0.5f, 0.5f, 0f);
        Engine.Run(1f);
        // Inside the rect, 1 s of the 2 s needed gives about 50 percent, and mixCallback reported
        // that same value.
        Assert.InRange(mix.MixPercent, 48f, 52f);
        Assert.Equal(mix.MixPercent, reported);
        Assert.Equal(0, done);

        Engine.Run(1.5f);
        // Another 1.5 s would come to 125 percent, but progress stops at 100. The done event fires
        // once, and a further second does not fire it again.
        Assert.InRange(mix.MixPercent, 99.9f, 100f);
        Assert.Equal(1, done);
        Engine.Run(1f);
        Assert.Equal(1, done);
    }

    [Fact]
    public void Mix_MoveProgressFromDistance_DoneOnce()
    {
        Kit.Camera();
        int done = 0;
        TouchMoveEvent touch = Kit.Spr("spoon", null, 0f, 0f).Add<TouchMoveEvent>();
        Mix mix = touch.Add<Mix>(m =>
        {
            m.typeOfMix = MixType.kMixerTypeDistance;
            m.mixDoneLengthNeed = 400f;
        });
        mix.mixDoneCall.AddListener(() => done++);
        Engine.Frame();

        Play("press spoon", "move 1 0");
        Assert.True(touch.MovedDistance > 0f);
        // With mixDoneLengthNeed at 400, percent is MovedDistance / 400 * 100, which is
        // MovedDistance / 4.
        Assert.Equal(touch.MovedDistance / 4f, mix.MixPercent, 3);
        Assert.True(mix.MixPercent < 100f);
        Assert.Equal(0, done);

        Play("move -1 0", "move 2 0");
        // The back-and-forth moves keep adding to MovedDistance. Past 400 the percent caps at 100
        // and done fires, and the later move and release do not fire it again.
        Assert.Equal(100f, mix.MixPercent);
        Assert.Equal(1, done);
        Play("move 0 0", "release");
        Assert.Equal(1, done);
    }

    [Fact]
    public void FrameMove_RisesOnlyUpToOneUnitAboveItsStart()
    {
        Load("FryFood");
        FrameMove move = Find("frame").GetComponent<FrameMove>();
        Transform frame = move.transform, top = Find("frameTop").transform;
        int done = 0;
        move.frameMoveDoneEvent.AddListener(() => done++);

        Play("press frame", "move 0.5 0.5", "release");
        // Before move.Play() a drag has no effect, and the frame stays at its start (0, -0.4).
        AssertAt(0f, -0.4f, frame.position);

        move.Play();
        Play("press frame", "move 1 -1.4");
        // After Play, a drag downward still leaves the frame in place.
        AssertAt(0f, -0.4f, frame.position);

        float topY = top.position.y;
        // Dragging up to y 0.1 lifts the frame only vertically, with x staying 0, and frameTop
        // rises by the same amount.
        Play("move 1 0.1");
        float rise = frame.position.y + 0.4f;
        Assert.InRange(rise, 0.3f, 1f);
        Assert.Equal(0f, frame.position.x, 3);
        Assert.Equal(topY + rise, top.position.y, 3);
        Assert.Equal(0, done);

        Play("move 1 2");
        Assert.Equal(1, done);
        // The limit is one unit above the start: -0.4 + 1 = 0.6, checked with a small tolerance.
        // Reaching it fires done once, and later drags no longer move the frame.
        Assert.True(frame.position.y <= 0.6f + 1e-3f);
        float stopped = frame.position.y;
        Play("move 1 0", "move 1 3", "release");
        Assert.Equal(stopped, frame.position.y, 3);
        Assert.Equal(1, done);
    }
}
