/*
 * Checks the office's physics-driven behaviour: which item the pickup trigger marks by its tint,
 * picking up and throwing the stapler, the speed a throw carries, the sphere zapper's touch,
 * power-ups fired, collected and landed, and items resting in place. The tests press buttons and
 * set axes on the engine, then run it for set times or frame by frame until a condition holds, and
 * read positions, sounds and logs.
 */
using UnityEngine;
using Xunit;

// The scripts that wait on the stand-in's plain physics
public class PhysicsTests
{
    [Fact]
    public void AnItemInThePickupTriggerIsTheCandidateUntilItLeaves()
    {
        Play.Level(LevelIds.InGame);
        var stapler = Play.Find<DynamicItem>("Stapler");
        Engine.Run(0.1f);
        // pickupTint marks the item the trigger currently offers for pickup.
        Assert.True(stapler.pickupTint);
        stapler.transform.position = new Vector3(-5, 1, 1);
        Engine.Run(0.1f);
        Assert.False(stapler.pickupTint);
    }

    [Fact]
    public void WithMoreRageTheHeaviestLiftableItemInReachIsTheCandidate()
    {
        Play.Level(LevelIds.InGame);
        ScoreSystem.AddAdrenaline(60);
        Engine.Run(0.1f);
        Assert.True(Play.Find<DynamicItem>("Filing Cabinet").pickupTint);
        // The cabinet's model shows the tint through a full green channel.
        Assert.Equal(1, Play.Find<MeshRenderer>("Cabinet Model").material.color.g);
        Assert.False(Play.Find<DynamicItem>("Stapler").pickupTint);
    }

    [Fact]
    public void AThrownItemHitsAnotherBothAreDamagedAndTheThrowScores()
    {
        Play.Level(LevelIds.InGame);
        Engine.Frame();
        Engine.PressButton("Fire1");
        Engine.Frame();
        Assert.True(Play.Heard("pickup-rage11"));
        Assert.Equal(Engine.Find("Right Hand").transform, Play.Find<DynamicItem>("Stapler").transform.parent);
        // Right after the pickup no throw is possible; one second later it is.
        Assert.False(MainCharAnimations.CanThrow());
        Engine.Run(1);
        Assert.True(MainCharAnimations.CanThrow());
        Engine.PressButton("Fire1");
        Engine.Frame();
        Assert.True(Play.Heard("throw-rage11"));
        Engine.Run(0.4f);
        var stapler = Play.Find<DynamicItem>("Stapler");
        Assert.Null(stapler.transform.parent);
        Assert.InRange(stapler.transform.position.z, 1.5f, 2.5f);
        Engine.Run(3);
        // the stapler, hit once on the monitor, breaks when it lands
        Assert.Contains("Attack ended with 2 affected objects and 1 objects destroyed", string.Join("\n", Engine.Logs));
        Assert.NotEqual("0", Play.Find<TextMesh>("Score Text").text);
        Assert.True(MainCharAnimations.CanPunch());
    }

    [Fact]
    public void AThrowWhileWalkingCarriesTheWalkingSpeed()
    {
        Play.Level(LevelIds.InGame);
        var stapler = Play.Find<DynamicItem>("Stapler");
        Engine.PressButton("Fire1");
        Engine.Run(0.7f);
        Engine.SetAxis("Vertical", 1);
        Engine.PressButton("Fire1");
        // Frames are stepped one at a time until the stapler leaves the hand, so the velocity is
        // read at release, before anything later can change it.
        while (stapler.transform.parent != null)
            Engine.Frame();
        // The third argument compares to three decimal places.
        Assert.Equal(4 + 10, stapler.rigidbody.velocity.z, 3);
    }

    [Fact]
    public void ASphereZapperTouchingTheCharacterZapsIt()
    {
        Play.Level(LevelIds.InGame);
        var monitor = Play.Find<DynamicItem>("Monitor");
        monitor.transform.position = new Vector3(0.3f, 1.2f, 1);
        Engine.PressButton("Fire2");
        Engine.Run(0.6f);
        // The punched monitor now carries a SphereZapper among its children, which the walk below
        // runs into.
        Assert.NotNull(monitor.GetComponentInChildren(typeof(SphereZapper)));
        Engine.PressButton("Fire1");
        Engine.Run(0.7f);
        Assert.True(MainCharAnimations.CanThrow());
        Assert.False(MainCharAnimations.IsGettingZapped());
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        Assert.True(MainCharAnimations.IsGettingZapped());
        Assert.True(Play.Heard("zapped1"));
        Assert.Null(Play.Find<DynamicItem>("Stapler").transform.parent);
        Assert.True(Play.Drew("zapped-face-1") != null || Play.Drew("zapped-face-2") != null);
        Assert.False(MainCharAnimations.Instance.Zap(null));
    }

    [Fact]
    public void WalkingIntoAFiredPowerUpGainsItsAdrenalineButNotWithinItsIgnoreTime()
    {
        Play.Level(LevelIds.InGame);
        var spawner = Play.Find<PowerUpSpawner>("PowerUpSpawner");
        spawner.spawningSpeed = 0;
        spawner.initialPowerUp.adrenalineValue = 40;
        PowerUpSpawner.SpawnPowerUps(1, new Vector3(0, 1, 1.5f));
        Engine.SetAxis("Vertical", 1);
        Engine.Run(0.3f);
        Engine.SetAxis("Vertical", 0);
        Engine.Run(0.1f);
        // At 0.4 seconds from the spawn the adrenaline is still under 50; by 1 second it has
        // gained the 40 set above and passed 50.
        Assert.True(ScoreSystem.AdrenalinePoints < 50);
        Engine.Run(0.6f);
        Assert.True(ScoreSystem.AdrenalinePoints > 50);
        Assert.False(spawner.initialPowerUp.gameObject.active);
    }

    [Fact]
    public void AThrownItemAndAFiredPowerUpFallAndLieOnTheFloorWhereThePowerUpIsPickedUp()
    {
        Play.Level(LevelIds.InGame);
        Transform character = Engine.Find("Character").transform;
        Engine.PressButton("Fire1");
        Engine.Run(0.7f);
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(0.5f);
        Engine.SetAxis("Horizontal", 0);
        Engine.PressButton("Fire1");
        Engine.Run(1);
        Transform stapler = Engine.Find("Stapler").transform;
        Vector3 landed = stapler.position;
        // Expects the stapler lying at height 0.25, the same height the punch test in ScoreTests
        // checks, and past x = -3 after the walk to the left.
        Assert.Equal(0.25f, landed.y, 3);
        Assert.True(landed.x < -3);

        Vector3 fired = character.position + character.forward * 2;
        PowerUpSpawner.SpawnPowerUps(1, fired);
        Engine.Run(1.5f);
        // Comparing formatted positions shows the landed stapler did not move while the power-up
        // fell.
        Assert.Equal(landed.ToString(), stapler.position.ToString());
        var powerUp = Play.Find<PowerUp>("PowerUp");
        Vector3 toIt = powerUp.transform.position - fired;
        Assert.Equal(0.2f, toIt.y, 3);
        toIt.y = 0;
        Assert.True(toIt.magnitude < 2);
        character.rotation = Quaternion.LookRotation(powerUp.transform.position - character.position);
        Engine.SetAxis("Vertical", 1);
        float before = 0;
        while (powerUp.gameObject.active)
        {
            // Adrenaline is read before each frame, so after the loop the difference is the gain
            // from the single frame that collected the power-up; the range allows for rage
            // decaying during that frame.
            before = ScoreSystem.AdrenalinePoints;
            Engine.Frame();
        }
        Assert.InRange(ScoreSystem.AdrenalinePoints - before, 14.9f, 15);
    }

    [Fact]
    public void ItemsRestingOnTheFloorAndDesksStayThereWithoutCrashingIntoThem()
    {
        Play.Level(LevelIds.InGame);
        var items = Engine.Live<DynamicItem>();
        // Positions are kept as formatted strings, so the comparison after three seconds is on
        // their printed values.
        var before = items.ConvertAll(item => item.transform.position.ToString());
        Engine.Run(3);
        Assert.Equal(before, items.ConvertAll(item => item.transform.position.ToString()));
        Assert.Null(Engine.Find("Smash(Clone)"));
        Assert.DoesNotContain(Engine.Logs, line => line.StartsWith("Attack ended"));
    }
}
