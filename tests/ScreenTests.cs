/*
 * Checks the screens around the office: the loading screens with their progress, done message and
 * target level, the minigame from its desktop through the blue screen, the credits button and
 * scroll, both game over screens with their retry and quit clicks, and the intro that leads into
 * the office. Tests drive them with clicks, key presses and timed runs, then check what was drawn,
 * what was heard and which level is loaded.
 */
using UnityEngine;
using Xunit;

// The screens before and after the office
public class ScreenTests
{
    [Fact]
    public void TheLoadingScreenShowsTheStreamingThenItsDoneMessageOnTheScreenAndAKeyLoadsTheNextLevel()
    {
        Play.Level(LevelIds.WaitOnLoad, LangValue.Danish);
        Engine.Run(1);
        Assert.NotNull(Play.Drew("loading"));
        Assert.NotNull(Play.Drew("25.50%"));
        Assert.NotNull(Play.Drew("progress-2"));
        Engine.Press(KeyCode.Space);
        Engine.Run(2);
        Assert.NotNull(Play.Drew("progress-4"));
        // Space pressed before loading is done keeps the loading screen.
        Assert.Equal((int)LevelIds.WaitOnLoad, Application.loadedLevel);
        Engine.Run(1);
        Assert.NotNull(Play.Drew("done-loading"));
        Rect message = Play.Drew("Tryk på en tast").Rect;
        // The Danish message must lie wholly inside an 800 by 600 screen.
        Assert.True(message.x >= 0 && message.y >= 0 && message.x + message.width <= 800 && message.y + message.height <= 600);
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal((int)LevelIds.Minigame, Application.loadedLevel);

        // A loading screen whose target lies two levels on loads that target
        Play.Load(LevelIds.WaitOnLoad);
        // Set after Load and before the first frame, so the screen works toward this target from
        // the start.
        Play.Find<WaitOnLoading>("WaitOnLoading").targetLevel = LevelIds.WaitOnLoad2;
        Engine.Run(4.1f);
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal((int)LevelIds.WaitOnLoad2, Application.loadedLevel);
    }

    [Fact]
    public void TheMinigameGoesFromTheIconToTheBlueScreenAndOnToTheSecondLoadingScreen()
    {
        Play.Level(LevelIds.Minigame, LangValue.Danish);
        Assert.Equal(800, Play.Drew("desktop-da-Picture1").Rect.width);
        Assert.Null(Play.Drew("face-1"));
        Play.Click(100, 120);
        Engine.Run(1);
        Play.Click(100, 120);
        Engine.Frame();
        // After a second click one second later the desktop still shows its first picture.
        Assert.NotNull(Play.Drew("desktop-da-Picture1"));
        Play.Click(100, 120);
        Engine.Run(1.5f);
        Assert.True(Play.Drew("loading-bar").Rect.width > 0);
        Engine.Run(3.5f);
        Assert.NotNull(Play.Drew("desktop-da-Picture3"));
        Assert.NotNull(Play.Drew("face-1"));
        Assert.True(Play.Heard("error1"));
        // These are the same ten points the example's scripted input clicks in the minigame.
        foreach (var (x, y) in new[] { (560, 375), (440, 370), (485, 400), (430, 365), (410, 490), (465, 450), (465, 345), (320, 410), (470, 385), (560, 470) })
            Play.Click(x, y);
        Assert.True(Play.Heard("blue-screen1"));
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        // Space right after the blue screen keeps the minigame; 3.5 seconds later it moves on.
        Assert.Equal((int)LevelIds.Minigame, Application.loadedLevel);
        Engine.Run(3.5f);
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal((int)LevelIds.WaitOnLoad2, Application.loadedLevel);
    }

    [Fact]
    public void TheMinigamesCreditsButtonLoadsTheCredits()
    {
        Play.Level(LevelIds.Minigame);
        Play.Click(720, 560);
        Assert.Equal((int)LevelIds.Credits, Application.loadedLevel);
    }

    [Fact]
    public void GameOverGoesThroughItsBackgroundsToTheScoreAndItsButtons()
    {
        // Each pair gives the x of the button clicked at height 520 and the level index that click
        // must load; x = 300 retries into level 5, the office.
        foreach (var (x, level) in new[] { (300, 5), (500, 9) })
        {
            Play.Level(LevelIds.GameOverTimeOut, LangValue.Danish);
            Assert.NotNull(Play.Drew("time-out-1"));
            Assert.True(Play.Heard("game-over-music"));
            Engine.Run(3.1f);
            Assert.NotNull(Play.Drew("time-out-da"));
            Engine.Run(1.5f);
            Assert.Equal("Samlet score", Play.Find<TextMesh>("Total Score Text").text);
            Assert.Equal("0", Play.Find<TextMesh>("Total Destroyed Number").text);
            GameObject blinking = Engine.Find("Press Retry");
            // The Press Retry object blinks: its active state flips within half a second.
            bool shown = blinking.active;
            Engine.Run(0.5f);
            Assert.NotEqual(shown, blinking.active);
            Assert.NotNull(Play.Drew("time-out-da"));
            Play.Click(x, 520);
            Assert.Equal(level, Application.loadedLevel);
        }
    }

    [Fact]
    public void TheGameOverPicturesFollowEachOtherThenRetryAndQuitWork()
    {
        foreach (var (x, level) in new[] { (300, 5), (500, 9) })
        {
            Play.Level(LevelIds.GameOverOutOfRage, LangValue.Danish);
            Assert.NotNull(Play.Drew("out-of-rage-da-1"));
            Assert.Null(Play.Drew("")); // no buttons before the last picture
            Engine.Run(3.1f);
            Assert.NotNull(Play.Drew("out-of-rage-da-3"));
            Play.Click(x, 520);
            Assert.Equal(level, Application.loadedLevel);
        }
    }

    [Fact]
    public void TheIntroPlaysAfterASecondThenTheSplashShowsAndTheOfficeLoads()
    {
        Play.Level(LevelIds.IntroAnimation);
        // Camera.main is parented to the Camera Handle as soon as the intro starts.
        Assert.Equal(Engine.Find("Camera Handle").transform, Camera.main.transform.parent);
        Engine.Run(0.5f);
        Assert.False(Play.Heard("intro-music"));
        Engine.Run(1);
        Assert.True(Play.Heard("intro-music"));
        // Steps single frames until the intro loads another level.
        while (Application.loadedLevel == (int)LevelIds.IntroAnimation)
            Engine.Frame();
        Assert.NotNull(Play.Drew("splash"));
        Assert.Equal((int)LevelIds.InGame, Application.loadedLevel);
    }

    [Fact]
    public void TheCreditsScrollStartAgainAndEscapeGoesBack()
    {
        Play.Level(LevelIds.Credits, LangValue.Danish);
        Rect start = Play.Drew("credits-scroll-da").Rect;
        // Width and height are compared as a formatted Vector2.
        Assert.Equal(new Vector2(400, 1200).ToString(), new Vector2(start.width, start.height).ToString());
        Engine.Run(29.5f);
        // Near 30 seconds the scroll is above -1100, and a second later it has restarted lower
        // than 500.
        Assert.True(Play.Drew("credits-scroll-da").Rect.y < -1100);
        Engine.Run(1);
        Assert.True(Play.Drew("credits-scroll-da").Rect.y > 500);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal((int)LevelIds.Minigame, Application.loadedLevel);
    }
}
