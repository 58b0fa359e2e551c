using UnityEngine;
using Xunit;

public class CharacterTests
{
    static void Play(System.Action level)
    {
        Engine.Reset();
        Engine.Levels[5] = level;
        Engine.LoadLevel(5);
        Engine.Frame();
    }

    [Fact]
    public void PunchReachesHitEverythingAndDamagesTheItemInReach()
    {
        Play(Scene.Fight);
        var dentedPart = GameObject.FindObjectOfType(typeof(DynamicItem)) as DynamicItem;
        Engine.PressButton("Fire2");
        Engine.Frame();
        Assert.False(MainCharAnimations.CanPunch());
        Assert.Contains(Engine.Heard, h => h.Clip == "hit-rage11");
        Engine.Run(1);
        Assert.True(dentedPart.damagedModelParts[0].active);
        Assert.Contains(Engine.Heard, h => h.Clip == "impact-rage11");
        Assert.True(MainCharAnimations.CanPunch());
    }
}
