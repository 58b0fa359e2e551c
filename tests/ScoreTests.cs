using System.Linq;
using UnityEngine;
using Xunit;

// Score, combos, rage and the countdown in the office
public class ScoreTests
{
    [Fact]
    public void AnEndedAttackScoresItsComboWithBatesonLines()
    {
        Play.Level(LevelIds.InGame);
        ScoreSystem.CommitAttack(10, 0, 10000);
        Assert.Equal("Combo bonus\n28000", Play.Find<TextMesh>("Combo Text").text);
        Assert.Equal("28,000", Play.Find<TextMesh>("Score Text").text);
        Assert.True(Play.Heard("bateson-rage11"));
        Assert.False(Play.Heard("points-line1"));
        Engine.Run(1);
        Assert.True(Play.Heard("points-line1"));

        // past the table each hit adds to the last multiplier; a comment or a points line alone plays at once
        ScoreSystem.CommitAttack(20, 0, 100);
        Assert.Equal("Combo bonus\n560", Play.Find<TextMesh>("Combo Text").text);
        Assert.True(Play.Heard("bateson-rage21"));
        ScoreSystem.CommitAttack(2, 0, 100000);
        Assert.True(Play.Heard("points-line2"));
    }

    [Fact]
    public void RageDecaysRisesWithAnnouncementsIsDrawnAndRunsOutIntoLevel8()
    {
        Play.Level(LevelIds.InGame);
        Engine.Run(1);
        Assert.True(ScoreSystem.AdrenalinePoints < 50);
        ScoreSystem.AddAdrenaline(60);
        Assert.Equal(AdrenalineLevel.Level2, ScoreSystem.CurrentAdrenalineLevel);
        Assert.True(Play.Heard("rage-first-en2"));
        Engine.Frame();
        Assert.NotNull(Play.Drew("rage-face-2"));
        Assert.NotNull(Play.Drew("meter-bar-2"));
        Engine.Run(2);
        Assert.Equal(AdrenalineLevel.Level1, ScoreSystem.CurrentAdrenalineLevel);
        Assert.True(Play.Heard("rage-first-en1"));
        ScoreSystem.DecreaseAdrenaline(1000);
        Assert.False(MainCharAnimations.CanMove());
        Engine.Run(1.1f);
        Assert.Equal((int)LevelIds.GameOverOutOfRage, Application.loadedLevel);
    }

    [Fact]
    public void AfterFallingFromTheTopRageLevelItIsOutOfReachUntilItsCoolDownEnds()
    {
        Play.Level(LevelIds.InGame);
        ScoreSystem.AddAdrenaline(60);
        ScoreSystem.AddAdrenaline(200);
        Assert.Equal(AdrenalineLevel.Level3, ScoreSystem.CurrentAdrenalineLevel);
        ScoreSystem.DecreaseAdrenaline(1000);
        Assert.Equal(AdrenalineLevel.Level2, ScoreSystem.CurrentAdrenalineLevel);
        ScoreSystem.AddAdrenaline(200);
        Assert.Equal(AdrenalineLevel.Level2, ScoreSystem.CurrentAdrenalineLevel);
        Engine.Run(7.5f);
        ScoreSystem.AddAdrenaline(200);
        Assert.Equal(AdrenalineLevel.Level3, ScoreSystem.CurrentAdrenalineLevel);
    }

    [Fact]
    public void TheCountdownPlaysItsInstructionsAndAtTimeOutCarriesTheScoreToGameOver()
    {
        Play.Load(LevelIds.InGame, LangValue.Danish);
        Play.Find<GUICountdown>("GUICountdown").countdownInSeconds = 3;
        Engine.Run(1.1f);
        Assert.Equal("00:01", Play.Find<TextMesh>("Timer Text").text);
        Assert.True(Play.Heard("instruction-da1"));
        ScoreSystem.AddScore(1500);
        Engine.Run(2);
        Assert.Equal("00:00", Play.Find<TextMesh>("Timer Text").text);
        Assert.False(MainCharAnimations.CanMove());
        Engine.Run(0.8f);
        Assert.True(Engine.Find("Character").GetComponents<AudioSource>().All(source => source.volume < 0.3f));
        Engine.Run(0.3f);
        Assert.Equal((int)LevelIds.GameOverTimeOut, Application.loadedLevel);
        Engine.Run(4.6f);
        Assert.Equal("1,500", Play.Find<TextMesh>("Total Score Number").text);
    }

    [Fact]
    public void APunchKnocksALightItemWithoutDamagingItAndItFallsToTheFloor()
    {
        Play.Level(LevelIds.InGame);
        var stapler = Play.Find<DynamicItem>("Stapler");
        Engine.Find("Character").transform.position = new Vector3(0, 0, -3);
        stapler.transform.position = new Vector3(0.3f, 1.2f, -2);
        Engine.PressButton("Fire2");
        Engine.Run(0.5f);
        Assert.True(stapler.transform.position.z > -1.5f);
        Assert.Equal("0", Play.Find<TextMesh>("Score Text").text);
        Engine.Run(1.5f);
        Assert.Equal(0.25f, stapler.transform.position.y, 3);
        Assert.InRange(stapler.transform.position.z, 8, 11);
    }
}
