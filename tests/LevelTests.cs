using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ChoosingDanishSetsTheLanguageAndLoadsTheLoadingScreen()
    {
        Engine.Reset();
        Engine.Levels[0] = Scene.Language;
        Engine.Levels[1] = () => { };
        Engine.LoadLevel(0);
        Language.lang = LangValue.English;
        Engine.Frame();
        Engine.Click(250, 320);
        Engine.Frame();
        Assert.Equal(LangValue.Danish, Language.lang);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ALevelLoadedAgainGetsFreshSingletons()
    {
        Engine.Reset();
        Engine.Levels[5] = Scene.Fight;
        Engine.LoadLevel(5);
        Engine.Run(0.1f);
        Application.LoadLevel(5);
        Engine.Run(0.1f);
        ScoreSystem.AddScore(1000);
        var scoreText = GameObject.FindObjectOfType(typeof(ScoreSystem)) as ScoreSystem;
        Assert.Equal("1,000", scoreText.totalScoreTextmesh.text);
        Assert.DoesNotContain(Engine.Logs, line => line.StartsWith("Error"));
    }
}
