/*
 * Plays small levels, mostly laid out row by row with Level, to check the special cube codes:
 * bridges and connected cubes, cubes that take two visits, timers, removers and transfers. It also
 * checks how cube codes are parsed, when a level counts as finished, how swipe directions map to
 * steps and when ads show. Each level test restarts with saved progress, sets or picks the level
 * and walks the bear. It then checks cube state, the bear's grid place in pInfo and the saved last
 * level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The special cubes and the rules the jobs rest on.</summary>
public class RuleTests : Game
{
    [Fact]
    public void Level2_BridgeOpensItsCube_DoubleCubeTakesTwoVisits_Won()
    {
        Restart(1);
        PlayLevel(2);
        Walk("Right", "Up");
        // After one visit the d cube has 1 health left and the connected bc01-b_01 cube is still
        // hidden; the next step right shows it.
        Assert.Equal(1, Cube("d").cubeInfo.health);
        Assert.False(Cube("bc01-b_01").gameObject.activeSelf);
        Walk("Right");
        Assert.True(Cube("bc01-b_01").gameObject.activeSelf);
        Walk("Down", "Left", "Down");
        // The second visit breaks the d cube, and the last step wins level 2, saving 2.
        Assert.True(Cube("d").isDied);
        Walk("Down");
        Assert.Equal(2, new PlayerController().getLastLevel());
    }

    [Fact]
    public void Level3_TimerCountsDown_RemoverBreaksItsCube_TransferMovesTheBear_Won()
    {
        Restart(2);
        PlayLevel(3);
        Transform swirl = Cube("t_01").transportEnterParticle.transform;
        // The transport particle already has a non-identity rotation once the level is built.
        Assert.False(swirl.localRotation.Equals(Quaternion.identity));
        Walk("Right");
        // One step changes the LifeTime text to 7.
        Assert.Contains("LifeTime  \"7\"", Screen);
        Walk("Right");
        Assert.True(Cube("o_01-rm01").isDied);
        Walk("Right");
        // The third step moves the bear to x 0, y 5.
        Assert.Equal(new[] { 0, 5 }, new[] { Bear().pInfo.x, Bear().pInfo.y });
        Walk("Right");
        Assert.Equal(3, new PlayerController().getLastLevel());
    }

    [Fact]
    public void ReplayingAnEarlierLevel_GoesOnToTheNextWithoutChangingProgress()
    {
        Restart(2);
        PlayLevel1();
        Walk("Right", "Right", "Right");
        Do("wait 2");
        // Winning level 1 again selects level 2 next, while the saved last level stays at 2 rather
        // than dropping to 1.
        Assert.Equal(2, GameScript.selectedLevel);
        Assert.Equal(2, new PlayerController().getLastLevel());
    }

    [Fact]
    public void RecognizeCubeType_ReadsEachCodeFormat()
    {
        // "f" has no number, so cubeNumber is 0; in "b_01" the digits after the underscore give
        // number 1 for code b.
        CubeInfo plain = Script.recognizeCubeType("f");
        Assert.Equal(("f", 0), (plain.cubeCode, plain.cubeNumber));
        CubeInfo numbered = Script.recognizeCubeType("b_01");
        Assert.Equal(("b", 1, false), (numbered.cubeCode, numbered.cubeNumber, numbered.cubeConnected));
        // A dash joins a second code. "bc01-b_02" is connected, with code bc and number 1,
        // connected code b and number 2, and it is not a timer.
        CubeInfo connected = Script.recognizeCubeType("bc01-b_02");
        Assert.Equal(("bc", 1, true, "b", 2, false), (connected.cubeCode, connected.cubeNumber, connected.cubeConnected, connected.cubeConnectedCode, connected.cubeConnectedNumber, connected.isTimer));
        // "*__" marks a timer, and the digits after it set both totalTime and timeRemain, 9 here.
        // In "tm02*__05-n_03" the dash part still gives connected code n, number 3.
        CubeInfo timer = Script.recognizeCubeType("tm01*__09");
        Assert.Equal(("tm", false, true, 9f, 9f), (timer.cubeCode, timer.cubeConnected, timer.isTimer, timer.totalTime, timer.timeRemain));
        CubeInfo connectedTimer = Script.recognizeCubeType("tm02*__05-n_03");
        Assert.Equal(("tm", 2, true, true, 5f, "n", 3), (connectedTimer.cubeCode, connectedTimer.cubeNumber, connectedTimer.cubeConnected, connectedTimer.isTimer, connectedTimer.timeRemain, connectedTimer.cubeConnectedCode, connectedTimer.cubeConnectedNumber));
    }

    [Fact]
    public void CheckGameFinish_IgnoresFlagsAndBrokenTransferDestinations()
    {
        Restart(1);
        Level(2, "p f td01");
        PlayLevel(2);
        // checkGameFinish is false while td01 is unbroken; after breakCube(1), the step onto f
        // wins the level and saves 2.
        Assert.False(Script.checkGameFinish());
        Cube("td01").breakCube(1);
        Walk("Right");
        Assert.Equal(2, new PlayerController().getLastLevel());
    }

    [Fact]
    public void TransferToABrokenDestination_MovesTheBearThereAndItFalls()
    {
        Restart(1);
        Level(2, "p td01 t_01 f");
        PlayLevel(2);
        Walk("Right", "Right");
        // The first step lands on td01 and the second on t_01. That sends the bear back to y 1,
        // where it falls.
        Assert.Equal(1, Bear().pInfo.y);
        Assert.True(Bear().falling);
    }

    [Fact]
    public void TimerCube_FallsWhenItsTimeRunsOut_WithTheBearOnIt()
    {
        Restart(1);
        Level(2, "p tm01*__02 o f");
        PlayLevel(2);
        Walk("Right");
        // Right after stepping onto the 2 s timer the bear is standing; 1.5 s later it is falling.
        Assert.False(Bear().falling);
        Do("wait 1.5");
        Assert.True(Bear().falling);

        Restart(1);
        // With the bear on the second row, 1.5 s pass without the bear falling.
        Level(2, "tm01*__01 o", "p f");
        PlayLevel(2);
        Do("wait 1.5");
        Assert.False(Bear().falling);
    }

    [Fact]
    public void Swipes_DiagonalsWalkTheFourWays_AShortOneDoesNot()
    {
        Restart(1);
        Level(2, "o o o", "o p o", "o o o");
        PlayLevel(2);
        // The swipe of (5, 30) does not move the bear, which stays at local (1, 0.5, -1).
        Do("swipe 0 0 5 30", "wait 1");
        Assert.True(new Vector3(1, 0.5f, -1) == Bear().transform.localPosition);
        // Each diagonal of 50 on both axes takes one step. Traced from the checks: (-50, +50)
        // gives (0, 1), (+50, +50) gives (0, 2), (+50, -50) gives (1, 2) and (-50, -50) gives (1,
        // 1).
        Do("swipe 100 100 50 150", "wait 1");
        Assert.Equal((0, 1), (Bear().pInfo.x, Bear().pInfo.y));
        Do("swipe 100 100 150 150", "wait 1");
        Assert.Equal((0, 2), (Bear().pInfo.x, Bear().pInfo.y));
        Do("swipe 100 100 150 50", "wait 1");
        Assert.Equal((1, 2), (Bear().pInfo.x, Bear().pInfo.y));
        Do("swipe 100 100 50 50", "wait 1");
        Assert.Equal((1, 1), (Bear().pInfo.x, Bear().pInfo.y));
    }

    [Fact]
    public void AdCounters_ShowOnMultiplesOfTheirThresholdNeverAtZero_UnlessAdsAreRemoved()
    {
        Advetisement ads = Camera.main.GetComponent<Advetisement>();
        var level = new LevelDO { levelNumber = 3, dieCount = 2, finishCount = 0 };
        // Shown counts ad lines in the captured output. Splitting on "[ad]" gives one more piece
        // than there are markers, so two markers leave three pieces and a count of 2.
        int Shown(System.Action act) => Printed(act).Split("[ad]").Length - 1;
        // For this level, five game-over calls show two ads and three next-level calls show none.
        Assert.Equal(2, Shown(() => { for (int i = 0; i < 5; i++) ads.gameOverAdvertise(level); }));
        Assert.Equal(0, Shown(() => { for (int i = 0; i < 3; i++) ads.nextLevelAdvertise(level); }));
        // removeAds stops the game-over ad, disables the button and enables the removed text.
        ads.removeAds();
        Assert.Equal(0, Shown(() => ads.gameOverAdvertise(level)));
        Assert.False(ads.disableAdsButton.interactable);
        Assert.True(ads.adsRemovedText.enabled);
        // resetPlayedNumbers clears both the counters and the removal, so two calls afterwards
        // show one ad.
        ads.resetPlayedNumbers();
        Assert.False(ads.isAdsRemoved());
        Assert.Equal(1, Shown(() => { ads.gameOverAdvertise(level); ads.gameOverAdvertise(level); }));

        // Ads removed before a scene reload stay removed, so the video placement is not ready
        // after loading.
        ads.removeAds();
        Scene.Load();
        Assert.False(Advertisement.IsReady("video"));
    }
}
