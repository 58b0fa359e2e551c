using UnityEngine;
using Xunit;

// The scripts that wait on the stand-in's plain physics
public class PhysicsTests
{
    static void Play(System.Action level)
    {
        Engine.Reset();
        Engine.Levels[5] = level;
        Engine.LoadLevel(5);
        Engine.Frame();
    }

    static T Find<T>(string name) where T : Component
    {
        return Engine.Find(name).GetComponent<T>();
    }

    [Fact]
    public void AnItemInThePickupTriggerIsTheCandidateUntilItLeaves()
    {
        Play(Scene.Throwing);
        var stapler = Find<DynamicItem>("Stapler");
        Engine.Run(0.1f);
        Assert.True(stapler.pickupTint);
        stapler.transform.position = new Vector3(-5, 1, 1);
        Engine.Run(0.1f);
        Assert.False(stapler.pickupTint);
    }

    [Fact]
    public void AThrownItemHitsAnotherBothAreDamagedAndTheThrowScores()
    {
        Play(Scene.Throwing);
        Engine.Frame();
        Engine.PressButton("Fire1");
        Engine.Frame();
        Assert.Contains(Engine.Heard, h => h.Clip == "pickup-rage11");
        Assert.False(MainCharAnimations.CanThrow());
        Engine.Run(1);
        Assert.True(MainCharAnimations.CanThrow());
        Engine.PressButton("Fire1");
        Engine.Frame();
        Assert.Contains(Engine.Heard, h => h.Clip == "throw-rage11");
        Engine.Run(1);
        var stapler = Find<DynamicItem>("Stapler");
        var monitor = Find<DynamicItem>("Monitor");
        Assert.Null(stapler.transform.parent);
        Assert.InRange(stapler.transform.position.z, 3, 4);
        Engine.Run(3);
        Assert.Contains("Attack ended with 2 affected objects and 0 objects destroyed", string.Join("\n", Engine.Logs));
        Assert.NotEqual("0", Find<TextMesh>("Score Text").text);
        Assert.True(MainCharAnimations.CanPunch());
    }

    [Fact]
    public void ASphereZapperTouchingTheCharacterZapsIt()
    {
        Play(() => { Scene.Fight(); Scene.Zapper(new Vector3(0, 1, 0.5f)); });
        Engine.Run(0.5f);
        Assert.False(MainCharAnimations.IsGettingZapped());
        Engine.Run(1);
        Assert.True(MainCharAnimations.IsGettingZapped());
        Assert.Contains(Engine.Heard, h => h.Clip == "zapped1");
    }

    [Fact]
    public void WalkingIntoAFiredPowerUpGainsItsAdrenalineButNotWithinItsIgnoreTime()
    {
        PowerUpSpawner spawner = null;
        Play(() => { Scene.Fight(); spawner = Scene.PowerUps(); });
        spawner.spawningSpeed = 0;
        spawner.initialPowerUp.adrenalineValue = 40;
        PowerUpSpawner.SpawnPowerUps(1, new Vector3(0, 1, 1.5f));
        Engine.SetAxis("Vertical", 1);
        Engine.Run(0.3f);
        Engine.SetAxis("Vertical", 0);
        Engine.Run(0.1f);
        Assert.True(ScoreSystem.AdrenalinePoints < 50);
        Engine.Run(0.6f);
        Assert.True(ScoreSystem.AdrenalinePoints > 50);
        Assert.False(spawner.initialPowerUp.gameObject.active);
    }
}
