/*
 * Tests the smaller parts on their own: the star and lock effects, a timed rotation, the credits
 * sequence and the level preview. Each of these is built on bare GameObjects with its fields
 * filled in by hand. The geometry helpers Line3d, Plane3d, Polygon, Vector2Utillites and Edge are
 * checked with worked cases. Rotating and Preview build the components the tests drive, and ZAngle
 * reads a rotation back as degrees about z so the timing checks can compare angles.
 */
using System;
using Telbevex.GeometryMath;
using Telbevex.SpriteDeformerTools;
using UnityEngine;
using Xunit;

/// <summary>The effects, the previews, the plain credits and the geometry library.</summary>
public class PartTests : Game
{
    [Fact]
    public void Effects_RunOnTheObjectsWhereTheGameUsesThem()
    {
        Transform star = Find("Star1").transform;
        Do("wait 1");
        Assert.NotNull(star.GetComponent<Animation>().playing);
        // After 1 s the star's animation is running and the star rests at about -10 degrees about
        // z.
        Assert.Equal(-10, ZAngle(star), 0.5);

        var lockCube = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/l", typeof(GameObject)));
        ParticleSystem lockParticle = lockCube.GetComponent<Cube>().playerLockParticle;
        // Emission is still off right after playLockAnimation and is on and playing 0.04 s later,
        // so the particle starts after a short delay.
        lockCube.GetComponent<Cube>().playLockAnimation();
        Assert.False(lockParticle.enableEmission);
        Do("wait 0.04");
        Assert.True(lockParticle.enableEmission && lockParticle.isPlaying);

        PlayLevel1();
        // Starting level 1 shows the tutorial arrow partly transparent.
        Assert.Contains("TutorialArrow  alpha 0.", Screen);
    }

    [Fact]
    public void RotateAnimation_WaitsThenTurnsClockwiseOnce_OrOnceEachWayWhenReversed()
    {
        RotateAnimation once = Rotating(1, false);
        RotateAnimation reversed = Rotating(0, true);
        // Worked timing at 90 degrees per second. After 1 s the delayed rotation has not moved,
        // while the undelayed reversed one is at -90. At 5.1 s the first has turned 360 degrees in
        // 4 s and stopped at 0. The reversed one finished its clockwise turn at 4 s and has been
        // turning back for 1.1 s, about 99 degrees, so it finishes near 8 s.
        Do("wait 1");
        Assert.Equal(0, ZAngle(once.transform), 0.5);
        Assert.Equal(-90, ZAngle(reversed.transform), 0.5);
        Do("wait 4.1");
        Assert.True(once.finished);
        Assert.Equal(0, ZAngle(once.transform), 0.5);
        Assert.InRange(ZAngle(reversed.transform), 90, 100);
        Assert.False(reversed.finished);
        Do("wait 3");
        Assert.True(reversed.finished);
    }

    /// <summary>
    /// Builds a RotateAnimation on a new GameObject with speed 90 and endless off; delay and
    /// reverse are the two values the test varies.
    /// </summary>
    static RotateAnimation Rotating(float delay, bool reverse)
    {
        RotateAnimation rotate = new GameObject("Rotating").AddComponent<RotateAnimation>();
        rotate.speed = 90;
        rotate.delay = delay;
        rotate.reverse = reverse;
        rotate.endless = false;
        return rotate;
    }

    /// <summary>
    /// Returns the z angle in degrees, from -180 to 180, taken from where the rotation sends the x
    /// axis. A -90 degree turn about z sends it to (0, -1), and Atan2(-1, 0) gives -90.
    /// </summary>
    static double ZAngle(Transform turned)
    {
        Vector3 right = turned.rotation * Vector3.right;
        return Math.Atan2(right.y, right.x) * 180 / Math.PI;
    }

    [Fact]
    public void CreditsAnimation_FadesInThenWaitsForATapOrItsButton_ThenTheLevelPanel()
    {
        GameObject panel = new GameObject("CreditsPanel");
        CreditsAnimation credits = new GameObject("Credits").AddComponent<CreditsAnimation>();
        credits.gameCreditsPanel = panel;
        credits.gameBlock = panel.AddComponent<SpriteRenderer>();
        // Three renderer fields share one SpriteRenderer on the credits object, while the panel
        // carries its own sprite and canvas renderers for the block and the background.
        credits.levelBlock = credits.logo = credits.goLevelButton = credits.gameObject.AddComponent<SpriteRenderer>();
        credits.background = panel.AddComponent<CanvasRenderer>();
        credits.texts.Add(credits.gameObject.AddComponent<CanvasRenderer>());
        credits.gamePanel = Find("Game");
        credits.levelPanel = Find("Levels");

        credits.startAnimation();
        // The tap comes during the logo fade-in and has no effect, so the state is still
        // LOGO_FADE_IN; only after 3 s more does the sequence wait for input.
        Do("wait 1.5", "tap");
        Assert.Equal(CreditsAnimation.AnimationState.LOGO_FADE_IN, credits.state);
        Do("wait 3");
        Assert.Equal(CreditsAnimation.AnimationState.WAITING, credits.state);
        // A tap while waiting hides the credits panel and shows the level panel within 2.5 s.
        Do("tap", "wait 2.5");
        Assert.False(panel.activeSelf);
        Assert.True(Find("Levels").activeSelf);

        // The second run checks that clickGoToLevelButton ends the wait the same way a tap does.
        credits.startAnimation();
        Do("wait 5");
        credits.clickGoToLevelButton();
        Do("wait 2.5");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void LevelCreate_PreviewsTheSelectedLevelWithOrWithoutBears()
    {
        LevelCreate cubesOnly = Preview(false);
        LevelCreate withBears = Preview(true);
        // The short wait lets the new components run before their children are counted. The
        // preview with bears has two more children, 12 against 10.
        Do("wait 0.02");
        Assert.Equal(10, cubesOnly.platform.transform.childCount);
        Assert.Equal(12, withBears.platform.transform.childCount);
        // Child 9 sits at (5, 0, -2), and child 5 is built inactive.
        Assert.True(new Vector3(5, 0, -2) == cubesOnly.platform.transform.GetChild(9).localPosition);
        Assert.False(cubesOnly.platform.transform.GetChild(5).gameObject.activeSelf);

        Preview(false, 3);
        Do("wait 0.02");
        Assert.Equal("9", Find("LifeTime").GetComponent<TextMesh>().text);
    }

    /// <summary>
    /// Builds a LevelCreate on a new GameObject with its own empty platform; the level defaults to
    /// 4.
    /// </summary>
    static LevelCreate Preview(bool createPlayer, int level = 4)
    {
        LevelCreate preview = new GameObject("Preview").AddComponent<LevelCreate>();
        preview.platform = new GameObject("PreviewPlatform");
        preview.selectedLevelNumber = level;
        preview.createPlayer = createPlayer;
        return preview;
    }

    [Fact]
    public void Line3d_ClosestPointOnTheLineAndClampedToTheSegment()
    {
        // The point (3, 1, 0) projects onto the x axis at (3, 0, 0). That lies past the segment's
        // end, so the segment version clamps it to (2, 0, 0).
        Assert.True(new Vector3(3, 0, 0) == Line3d.closestPointInLine(new Vector3(3, 1, 0), Vector3.zero, new Vector3(2, 0, 0)));
        Assert.True(new Vector3(2, 0, 0) == Line3d.closestPointInSegment(new Vector3(3, 1, 0), Vector3.zero, new Vector3(2, 0, 0)));
    }

    [Fact]
    public void Plane3d_RayHitAndPlaneCoordinates()
    {
        // Euler(0, 90, 0) maps a local point (x, y, z) to (z, y, -x). The ray along +x from (-3,
        // 2, 5) meets the plane where x is 0. The point (4, 2, 6) minus the origin (0, 0, 5) is
        // (4, 2, 1), which maps back to (-1, 2, 4).
        var plane = new Plane3d(new Vector3(0, 0, 5), Quaternion.Euler(0, 90, 0));
        Assert.True(new Vector3(0, 2, 5) == plane.rayCast(new Ray(new Vector3(-3, 2, 5), Vector3.right)));
        Assert.True(new Vector3(-1, 2, 4) == plane.globalToLocal(new Vector3(4, 2, 6)));
    }

    [Fact]
    public void Polygon_EvenOddRuleCountsASharedVertexOnce()
    {
        Vector2[] diamond = { new Vector2(1, 0), new Vector2(2, 1), new Vector2(1, 2), new Vector2(0, 1) };
        // The diamond is the set where |x - 1| + |y - 1| is at most 1. The centre lies inside, (3,
        // 1) lies beyond the right corner, and (1.9, 1.9) gives 1.8, which is outside.
        Assert.True(Polygon.isBelong(diamond, new Vector2(1, 1)));
        Assert.False(Polygon.isBelong(diamond, new Vector2(3, 1)));
        Assert.False(Polygon.isBelong(diamond, new Vector2(1.9f, 1.9f)));
    }

    [Fact]
    public void Vector2Utillites_AngleFromToIsClockwiseUpTo360()
    {
        // Going from (1, 0) to (0, 1) is a 90 degree counterclockwise turn, so measured clockwise
        // it is 270; swapping the vectors gives 90.
        Assert.Equal(270, Vector2Utillites.AngleFromTo(new Vector2(1, 0), new Vector2(0, 1)), 3);
        Assert.Equal(90, Vector2Utillites.AngleFromTo(new Vector2(0, 1), new Vector2(1, 0)), 3);
    }

    [Fact]
    public void Edge_ClosestPointIsClampedAndOnlyItsOwnPointsBelong()
    {
        var start = new SpritePoint { spritePosition = Vector2.zero };
        var edge = new Edge(start, new SpritePoint { spritePosition = new Vector2(2, 0) });
        // The edge runs from (0, 0) to (2, 0): (3, 1) clamps to the end (2, 0), and (1, 5) drops
        // straight down onto (1, 0).
        Assert.True(new Vector2(2, 0) == edge.GetClosest(new Vector2(3, 1)));
        Assert.True(new Vector2(1, 0) == edge.GetClosest(new Vector2(1, 5)));
        Assert.True(edge.ContainsPoint(start));
        // A new SpritePoint at the same position is not contained, so membership goes by the point
        // objects rather than by their positions.
        Assert.False(edge.ContainsPoint(new SpritePoint { spritePosition = Vector2.zero }));
    }
}
