using UnityEngine;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void PunchReachesHitEverythingAndDamagesTheItemInReach()
    {
        Play.Level(LevelIds.InGame);
        var cabinet = Play.Find<DynamicItem>("Filing Cabinet");
        Engine.PressButton("Fire2");
        Engine.Frame();
        Assert.False(MainCharAnimations.CanPunch());
        Assert.True(Play.Heard("hit-rage11"));
        Engine.Run(1);
        Assert.True(cabinet.damagedModelParts[0].active);
        Assert.False(cabinet.originalModelParts[0].GetComponent<MeshRenderer>().enabled);
        Assert.True(Play.Heard("impact-rage11"));
        // Only a hit that damages the cabinet also pushes it more than 0.9 along x.
        Assert.True(cabinet.transform.position.x > 0.9f);
        Assert.True(MainCharAnimations.CanPunch());
    }

    [Fact]
    public void TheCharacterWalksAndTurnsTheCameraFollowsAndBreathingStartsAndFades()
    {
        Play.Level(LevelIds.InGame);
        Transform character = Engine.Find("Character").transform;
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1.2f);
        // At 4 units a second, 1.2 s gives 4.8; the range allows for frame timing.
        Assert.InRange(character.position.z, 4.5f, 5);
        // The camera should sit at the character's position plus (0, 5, -3). Compared as strings,
        // so the two only need to match to the precision the text prints.
        Assert.Equal((character.position + new Vector3(0, 5, -3)).ToString(), Camera.main.transform.position.ToString());
        Assert.True(Play.Heard("breath-rage11"));
        Engine.SetAxis("Vertical", 0);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        // Half a second of full Horizontal input turns the character a quarter turn, from facing
        // +z to facing +x.
        Assert.Equal(Vector3.right.ToString(), character.forward.ToString());
        Assert.Equal(PlayerSoundManager.BreathState.FinalFadeOut, Play.Find<PlayerSoundManager>("Character").breathState);
    }

    [Fact]
    public void AnItemTooHeavyForTheRageLevelIsAFailedPickUpAndMoreRageNeeded()
    {
        Play.Level(LevelIds.InGame);
        // Moving the stapler out of reach leaves only heavier items to try. The frame lets the
        // trigger see it leave before the press.
        Play.Find<DynamicItem>("Stapler").transform.position = new Vector3(-5, 1, 1);
        Engine.Frame();
        Engine.PressButton("Fire1");
        Engine.Frame();
        Assert.True(Play.Heard("pickup-fail1"));
        Assert.True(Play.Heard("more-rage-rage11"));
        Assert.True(InteractionSystem.takenObject == null);
        Assert.False(MainCharAnimations.CanPickup());
    }

    [Fact]
    public void SpaceAttachesTheTrailAndBLetsGoWhileItCoolsDown()
    {
        Play.Level(LevelIds.InGame);
        var trail = Play.Find<TrailHandler>("Trail Sphere");
        Engine.Press(KeyCode.Space);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        Assert.Equal(Engine.Find("Character").transform.position.ToString(), trail.transform.position.ToString());
        Engine.Press(KeyCode.B);
        Engine.Frame();
        Assert.True(trail.IsActive());
        // About a second after B the trail is still active; by 1.1 s it has gone.
        Engine.Run(1.1f);
        Assert.False(trail.IsActive());
    }

    [Fact]
    public void TheCharacterWalksOnTheFloorUpToTheWallsAndStops()
    {
        Play.Level(LevelIds.InGame);
        Transform character = Engine.Find("Character").transform;
        Engine.SetAxis("Vertical", 1);
        Engine.Run(5);
        Assert.Equal(11.45f, character.position.z, 3);
        Assert.Equal(0, character.position.y);
        Engine.SetAxis("Vertical", 0);
        Engine.SetAxis("Horizontal", 1);
        // A quarter turn takes 0.5 s, so 1 s turns the character round to walk back to the far
        // wall at z -3.45.
        Engine.Run(1);
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(5);
        Assert.Equal(-3.45f, character.position.z, 3);
    }
}
