/*
 * Checks that choosing Danish sets the language and moves to level 1, and that reloading the
 * office level gives working singletons.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ChoosingDanishSetsTheLanguageAndLoadsTheLoadingScreen()
    {
        Play.Level(LevelIds.SelectLanguage);
        Assert.NotNull(Play.Drew("select-language"));
        Engine.Click(250, 320);
        Engine.Frame();
        Assert.Equal(LangValue.Danish, Language.lang);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ALevelLoadedAgainGetsFreshSingletons()
    {
        Play.Level(LevelIds.InGame);
        Engine.Run(0.1f);
        // Index 5 is the office level, as the example prints it, so this reloads the level already
        // running.
        Application.LoadLevel(5);
        Engine.Run(0.1f);
        ScoreSystem.AddScore(1000);
        Assert.Equal("1,000", Play.Find<TextMesh>("Score Text").text);
        Assert.DoesNotContain(Engine.Logs, line => line.StartsWith("Error"));
    }
}
