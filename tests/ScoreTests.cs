/*
 * Checks scoring and rage in the office: combo bonuses and their spoken lines, rage rising,
 * decaying and falling into the out-of-rage level, the cool-down on the top rage level, the
 * countdown ending in the time-out level with the score carried over, and whole attacks made of
 * punches and throws. Most tests call ScoreSystem directly, then run the engine to see delayed
 * sounds, level loads and text.
 */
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
        // Ten hits worth 10000 are expected to show a bonus of 28000, a factor of 2.8; the twenty
        // hits worth 10 below give 56, a factor of 5.6.
        ScoreSystem.CommitAttack(10, 0, 10000);
        Assert.Equal("Combo bonus\n28000", Play.Find<TextMesh>("Combo Text").text);
        Assert.Equal("28,000", Play.Find<TextMesh>("Score Text").text);
        Assert.True(Play.Heard("bateson-rage31"));
        Assert.False(Play.Heard("points-line3"));
        // The points line comes after the comment with a delay, so it is heard only after a
        // further second.
        Engine.Run(1);
        Assert.True(Play.Heard("points-line3"));

        // past the table each hit adds to the last multiplier; a comment or a points line alone plays at once
        ScoreSystem.CommitAttack(20, 0, 10);
        Assert.Equal("Combo bonus\n56", Play.Find<TextMesh>("Combo Text").text);
        Assert.Equal(2, Engine.Heard.Count(h => h.Clip == "bateson-rage31"));
        ScoreSystem.CommitAttack(2, 0, 300);
        Assert.True(Play.Heard("points-line2"));
    }

    [Fact]
    public void RageDecaysRisesWithAnnouncementsIsDrawnAndRunsOutIntoLevel8()
    {
        Play.Level(LevelIds.InGame);
        // One second of play is enough for the rage to decay below 50.
        Engine.Run(1);
        Assert.True(ScoreSystem.AdrenalinePoints < 50);
        ScoreSystem.AddAdrenaline(60);
        Assert.Equal(AdrenalineLevel.Level2, ScoreSystem.CurrentAdrenalineLevel);
        Assert.True(Play.Heard("rage-first-en2"));
        Engine.Frame();
        Assert.NotNull(Play.Drew("rage-face-2"));
        Assert.NotNull(Play.Drew("meter-bar-2"));
        Engine.Run(2);
        // Two seconds later the rage has decayed back to Level1 and the lower announcement plays.
        Assert.Equal(AdrenalineLevel.Level1, ScoreSystem.CurrentAdrenalineLevel);
        Assert.True(Play.Heard("rage-first-en1"));
        ScoreSystem.DecreaseAdrenaline(1000);
        // With the rage drained, the character stops moving at once and the out-of-rage level
        // loads about a second later.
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
        // Right after falling from Level3 the same 200 does not lift it back; after 7.5 seconds it
        // does.
        ScoreSystem.AddAdrenaline(200);
        Assert.Equal(AdrenalineLevel.Level2, ScoreSystem.CurrentAdrenalineLevel);
        Engine.Run(7.5f);
        ScoreSystem.AddAdrenaline(200);
        Assert.Equal(AdrenalineLevel.Level3, ScoreSystem.CurrentAdrenalineLevel);
    }

    [Fact]
    public void TheCountdownPlaysItsInstructionsAndAtTimeOutCarriesTheScoreToGameOver()
    {
        // Load instead of Level leaves the first frame unrun, so the countdown starts from 3
        // seconds.
        Play.Load(LevelIds.InGame, LangValue.Danish);
        Play.Find<GUICountdown>("GUICountdown").countdownInSeconds = 3;
        Engine.Run(1.1f);
        // 1.1 seconds into 3 leaves 1.9, shown as 00:01, so the display drops the fraction.
        Assert.Equal("00:01", Play.Find<TextMesh>("Timer Text").text);
        Assert.True(Play.Heard("instruction-da1"));
        ScoreSystem.AddScore(1500);
        Engine.Run(2);
        Assert.Equal("00:00", Play.Find<TextMesh>("Timer Text").text);
        Assert.False(MainCharAnimations.CanMove());
        Engine.Run(0.8f);
        // 0.8 seconds after time-out every sound source on the character has faded below 0.3
        // volume.
        Assert.True(Engine.Find("Character").GetComponents<AudioSource>().All(source => source.volume < 0.3f));
        Engine.Run(0.3f);
        Assert.Equal((int)LevelIds.GameOverTimeOut, Application.loadedLevel);
        Engine.Run(4.6f);
        // The 1500 added during the countdown reaches the game over screen's total, formatted with
        // a thousands comma.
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
        // The punch pushes the stapler forward past z = -1.5 without scoring, so it was not
        // damaged.
        Assert.True(stapler.transform.position.z > -1.5f);
        Assert.Equal("0", Play.Find<TextMesh>("Score Text").text);
        Engine.Run(1.5f);
        Assert.Equal(0.25f, stapler.transform.position.y, 3);
        Assert.InRange(stapler.transform.position.z, 8, 11);
    }

    [Fact]
    public void BreakingTwoItemsRaisesTheRageAndAThrowThatHitsSeveralPlaysABatesonComment()
    {
        Play.Level(LevelIds.InGame);
        Engine.PressButton("Fire2");
        Engine.Run(0.6f);
        Engine.PressButton("Fire2");
        Engine.Run(0.6f);
        Assert.Null(Engine.Find("Filing Cabinet"));
        Assert.Equal(AdrenalineLevel.Level1, ScoreSystem.CurrentAdrenalineLevel);
        Engine.PressButton("Fire1");
        Engine.Run(1);
        Engine.PressButton("Fire1");
        Engine.Run(1);
        Assert.Null(Engine.Find("Stapler"));
        Assert.True(Play.Heard("rage-first-en2"));
        Engine.Run(2.5f);
        Assert.True(Play.Heard("bateson-rage11"));
        // The last points-line1 comes after the first bateson-rage11, so the points line follows
        // the comment.
        Assert.True(Engine.Heard.FindLastIndex(h => h.Clip == "points-line1") > Engine.Heard.FindIndex(h => h.Clip == "bateson-rage11"));
    }

    [Fact]
    public void APlayerWhoSmashesAndPicksUpPowerUpsOutlastsTheCountdownAndTheScoreIsCarried()
    {
        Play.Level(LevelIds.InGame);
        Transform character = Engine.Find("Character").transform;
        Engine.PressButton("Fire2");
        Engine.Run(0.6f);
        Engine.PressButton("Fire2");
        // Keeps playing until the level changes: whenever the rage is at or below 30 a power-up is
        // spawned behind the start, left one second to land, and walked to with the character
        // turned toward it every frame until it is collected.
        while (Application.loadedLevel == (int)LevelIds.InGame)
        {
            Engine.Frame();
            if (ScoreSystem.AdrenalinePoints > 30)
                continue;
            PowerUpSpawner.SpawnPowerUps(1, new Vector3(0, 0, -2));
            var powerUp = Engine.Live<PowerUp>().Find(p => p.gameObject.active);
            Engine.Run(1);
            Engine.SetAxis("Vertical", 1);
            while (powerUp.gameObject.active)
            {
                character.rotation = Quaternion.LookRotation(powerUp.transform.position - character.position);
                Engine.Frame();
            }
            Engine.SetAxis("Vertical", 0);
        }
        Assert.Equal((int)LevelIds.GameOverTimeOut, Application.loadedLevel);
        Assert.InRange(Time.time, 91, 92);
        Engine.Run(5);
        Assert.Equal("725", Play.Find<TextMesh>("Total Score Number").text);
    }

    [Fact]
    public void ASecondPunchWhileTheFirstAttackRunsScoresToo()
    {
        Play.Level(LevelIds.InGame);
        Engine.PressButton("Fire2");
        Engine.Run(0.6f);
        Engine.PressButton("Fire2");
        Engine.Run(3);
        string logs = string.Join("\n", Engine.Logs);
        // The first attack's total of 275 and the second's 200 are logged separately.
        Assert.Contains("Attack ended with 1 affected objects and 1 objects destroyed for a total of 275", logs);
        Assert.Contains("Attack ended with 0 affected objects and 1 objects destroyed for a total of 200", logs);
        Assert.Equal("725", Play.Find<TextMesh>("Score Text").text);
    }
}
