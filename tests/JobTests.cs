/*
 * Drives the whole game through jobs that each follow one path a player takes: restarting with
 * saved progress, tapping, clicking, swiping, pressing keys and waiting. After each job the test
 * checks the active objects, the rendered screen text, the bear and the saved progress. Order
 * inside a test matters: a Restart or a layout set with Level comes before the PlayLevel that uses
 * it. Each wait gives timed fades, sounds and falls time to finish before the next check.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>One test a job of the game, played as a player would play it.</summary>
public class JobTests : Game
{
    [Fact]
    public void Start_ShowsLobbyPlaysIntroAppliesSavedChoicesAndProgress()
    {
        // The music choice is saved before the restart so the game reads it on start, which is why
        // the intro is reported as muted.
        PlayerPrefs.SetInt("CUBESC_MUSIC", 0);
        Restart(2);
        string screen = Screen;
        Assert.Contains("Title  \"Cubesc\"", screen);
        Assert.Contains("playing intro muted", screen);
        // With progress 2 restored, level button "3" is shown and "4" is not, so the visible level
        // buttons follow the saved progress.
        Assert.True(Find("3").activeSelf);
        Assert.False(Find("4").activeSelf);
        Assert.True(Advertisement.IsReady("video"));
    }

    [Fact]
    public void Submit_FadesLobbyIntoLevelPanelWhoseButtonsFadeIn()
    {
        // Halfway through the fade, level button "1" is still reported with an alpha. Only after
        // the second wait are the panel buttons all interactable.
        Do("submit", "wait 1.5");
        Assert.False(Find("Lobby").activeSelf);
        Assert.Contains("1  alpha", Screen);
        Do("wait 1.5");
        Assert.True(Find("audio").activeSelf);
        Assert.DoesNotContain("not interactable", Screen);
    }

    [Fact]
    public void SelectLevel1_BuildsItsPlatformPlaysTheIntroThenTheTutorial()
    {
        Do("tap", "wait 3", "click 1", "wait 0.5");
        Assert.True(Find("Intro").activeInHierarchy);
        // Children of Platform are read in creation order, so this checks both which prefabs level
        // 1 builds and their sequence p, o, o, o, f.
        Assert.Equal(new[] { "p(Clone)", "o(Clone)", "o(Clone)", "o(Clone)", "f(Clone)" }, All().Where(o => o.transform.parent == Find("Platform").transform).Select(o => o.name));
        // The bear stays held while the intro runs; the later tap closes the intro and releases
        // it.
        Assert.True(Bear().introAnimationWaiting);
        Do("wait 2", "tap", "wait 1.5");
        Assert.False(Find("Intro").activeInHierarchy);
        Assert.Contains("TutorialText  \"Swipe", Screen);
        Assert.False(Bear().introAnimationWaiting);
    }

    [Fact]
    public void SelectLevelWithoutIntro_HidesConnectedCubesAndFreesTheBearAfterTheTransition()
    {
        Restart(1);
        Do("tap", "wait 3", "click 2", "wait 1");
        Assert.False(Cube("bc01-b_01").gameObject.activeSelf);
        Assert.True(new Vector3(-1, 0, 1.5f) == Find("Platform").transform.position);
        // Rotating the forward axis by the bear's rotation and comparing it with Vector3.right
        // checks that the bear faces along +x once the level has loaded.
        Assert.True(Vector3.right == Bear().transform.rotation * Vector3.forward);
        Assert.True(Bear().introAnimationWaiting);
        Do("wait 1.5");
        Assert.False(Bear().introAnimationWaiting);
    }

    [Fact]
    public void SwipeAndArrowKey_WalkOneCubeEach_AndTheCubesLeftBreak()
    {
        PlayLevel1();
        // A swipe of +100 on both axes counts as one step and raises pInfo.y from 0 to 1; the
        // arrow key then raises it to 2.
        Do("swipe 100 100 200 200", "wait 1");
        Assert.Equal(1, Bear().pInfo.y);
        Walk("Right");
        Assert.Equal(2, Bear().pInfo.y);
        Assert.Contains("o(Clone)  alpha", Screen);
    }

    [Fact]
    public void WinLevel1_UnlocksAndSavesLevel2_PlaysFinishSound_LoadsLevel2()
    {
        PlayLevel1();
        Walk("Right", "Right");
        // Do returns the screen text when its steps end with "show". This lets the finish sound be
        // checked before the 2 s wait loads the next level.
        Assert.Contains("playing level-passed", Do("key RightArrow", "wait 0.8", "show"));
        Do("wait 2");
        // Winning level 1 saves 1 as the last level, and d(Clone) on the screen shows that level
        // 2's board was built.
        Assert.Equal(1, new PlayerController().getLastLevel());
        Assert.True(Find("2").activeSelf);
        Assert.Contains("d(Clone)", Screen);
    }

    [Fact]
    public void FlagWithCubesLeft_KillsTheBearThenTheLevelPanelReturns()
    {
        Restart(1);
        Level(2, "p f o");
        PlayLevel(2);
        // With an o cube still standing, walking onto the f cube plays the death sound. After 8 s
        // the platform has no children left, so the board is torn down on the return to the level
        // panel.
        string screen = Do("key RightArrow", "wait 1", "show");
        Assert.Contains("playing death-up", screen);
        Do("wait 8");
        Assert.True(Find("Levels").activeSelf);
        Assert.Equal(0, Find("Platform").transform.childCount);

        // The second layout adds a row holding a timer code, and the same return to the level
        // panel must still happen.
        Level(2, "p f", "e tm01*__02");
        PlayLevel(2);
        Do("key RightArrow", "wait 8");
        Assert.True(Find("Levels").activeSelf);
    }

    [Fact]
    public void StepOffThePlatformOrOntoAHiddenCube_TheBearFallsAndTheLevelPanelReturns()
    {
        PlayLevel1();
        // Walking left from the start leaves the platform, so falling is set at once and the level
        // panel returns within 4 s.
        Walk("Left");
        Assert.True(Bear().falling);
        Do("wait 4");
        Assert.True(Find("Levels").activeSelf);
        Assert.False(Find("Game").activeSelf);

        Restart(1);
        PlayLevel(2);
        Walk("Right", "Down");
        Assert.True(Bear().falling);

        Restart(1);
        Level(2, "p_01 o e e e e e", "e e e e e e e", "p_02 o o o o o f");
        PlayLevel(2);
        // Six right-arrow steps take the bear along the first row of this three-row layout. The
        // last level staying at 1 shows that level 2 was not won.
        Do(Enumerable.Repeat("key RightArrow", 6).Append("wait 6").ToArray());
        Assert.Equal(1, new PlayerController().getLastLevel());
    }

    [Fact]
    public void WinLastLevel_RunsFinishKiraAndCreditsThenTheLevelPanel()
    {
        Restart(3);
        // Progress 3 unlocks button 4; the 2.5 s wait and the tap get past its intro before the
        // walking starts.
        Do("tap", "wait 3", "click 4", "wait 2.5", "tap", "wait 1.5");
        Walk("Right");
        Assert.True(Bear("p_02-n_01").gameObject.activeSelf);
        Walk("Right");
        // The bear named p_01 stays locked until the other bear has finished, as the next two
        // checks show.
        Assert.True(Bear("p_01").locked);
        Walk("Right", "Right", "Right");
        Assert.True(Bear("p_02-n_01").finished);
        Assert.False(Bear("p_01").locked);
        Walk("Right", "Right");
        Do("wait 3");
        Assert.True(Find("Sprite4").activeSelf);
        Do("wait 2");
        Assert.True(Find("Credits").activeInHierarchy);
        Assert.Contains("Credit  \"Thanks for playing\"", Screen);
        // The 32 s wait covers the whole credits run before the level panel is expected back.
        Do("wait 32");
        Assert.False(Find("Credits").activeInHierarchy);
        Assert.True(Find("Levels").activeSelf);
        Assert.False(Find("Game").activeSelf);
    }

    [Fact]
    public void AudioPanel_HidesTheGame_MusicAndSoundChoicesAreSavedAndGateTheSounds()
    {
        PlayLevel1();
        Do("click audio");
        Assert.False(Find("Platform").activeSelf);
        Assert.False(Find("TutorialText").activeSelf);
        // Turning off both music and sound makes the next played sound report as muted.
        Assert.Contains("muted", Do("click music", "click sound", "show"));
        Do("click audio");
        Assert.True(Find("Platform").activeSelf);
        Assert.True(Find("TutorialText").activeSelf);

        // Restart(0) reloads with the saved choices, so both off markers show and the tap plays
        // the intro muted with no button sound.
        Restart(0);
        Assert.True(Find("MusicOff").activeSelf);
        Assert.True(Find("SoundOff").activeSelf);
        string screen = Do("tap", "show");
        Assert.Contains("playing intro muted", screen);
        Assert.DoesNotContain("playing button", screen);
    }

    [Fact]
    public void Level1SecondDeath_ShowsAnAd()
    {
        PlayLevel1();
        // The first death shows no ad; replaying level 1 and dying a second time does show one.
        Assert.DoesNotContain("[ad]", Do("key LeftArrow", "wait 5"));
        Do("click 1", "wait 2.5", "tap", "wait 1.5");
        Assert.Contains("[ad] showing the video placement", Do("key LeftArrow", "wait 5"));
    }

    [Fact]
    public void Language_OneWithoutTextsFallsBackToEnglish()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // Setting the UI culture to German makes Application.systemLanguage report German, as the
        // next check confirms. The finally block restores the old culture so later tests are not
        // affected.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            Scene.Load();
            Assert.Equal(SystemLanguage.German, Application.systemLanguage);
            // With German set, the tutorial shows the English text that starts with Swipe.
            Assert.StartsWith("Swipe", Find("TutorialText").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void PanelButtons_MenuRestartLevelsAndLobby()
    {
        PlayLevel1();
        Walk("Right");
        Do("click menu");
        Assert.True(Find("GameOver").activeSelf);
        Do("click restart");
        Assert.False(Find("GameOver").activeSelf);
        // After restart the bear is back at local x 0, and the 1.5 s wait passes the transition
        // before the next step.
        Assert.Equal(0, Bear().transform.localPosition.x);
        Do("wait 1.5");
        Walk("Right");
        Assert.Equal(0, Bear().transform.localPosition.x);
        Do("click menu", "click levels");
        Assert.True(Find("Levels").activeSelf);
        Assert.False(Find("Game").activeSelf);
        Do("wait 1", "click lobby");
        Assert.True(Find("Lobby").activeSelf);
        Assert.False(Find("Levels").activeSelf);
    }

    [Fact]
    public void AppleTv_SelectsThePlayedLevelsButton()
    {
        PlayLevel1();
        Camera.main.SendMessage("atvSetLevelAgain");
        // Sending atvSetLevelAgain to the main camera moves the event system's selection to the
        // button of the level just played, here "1".
        Assert.Equal(Find("1"), EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void PlayerController_KeepsLastLevelAndLastLevelFinished()
    {
        // Each call uses a new controller, so the checks pass only if the finished flag set on one
        // instance is seen by others and survives Restart(3), which leaves 3 as the last level.
        Assert.False(new PlayerController().lastLevelFinished());
        new PlayerController().finishLastLevel();
        Restart(3);
        Assert.Equal(3, new PlayerController().getLastLevel());
        Assert.True(new PlayerController().lastLevelFinished());
    }

    [Fact]
    public void PrintCurrentLevel_PrintsTheBoard()
    {
        PlayLevel1();
        Walk("Right");
        // Printed captures the output written while the action runs; after one step right, the
        // board row reads n o o f.
        Assert.Contains("n o o f", Printed(() => Camera.main.SendMessage("printCurrentLevel")));
    }
}
