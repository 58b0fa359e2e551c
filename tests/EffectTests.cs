/*
 * Plays the office level and checks the effects around its actions: a punched item's destruction
 * with smoke, a localized score popup, shards and sound; the hit effect scripts that spin, scale
 * and end; sound groups that loop, change volume and fade; a pooled source bound to a moving
 * object; the zapper's beam; and the help sign's timed display. Each test starts from Play.Level,
 * so it begins from a freshly reset engine one frame into the level, then drives that level with
 * button presses, frames and timed runs before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What the office shows and plays around the character's actions
public class EffectTests
{
    [Fact]
    public void ADestroyedItemLeavesSmokeItsNameInTheChosenLanguageAndItsDestroyEffects()
    {
        Play.Level(LevelIds.InGame, LangValue.Danish);
        var window = Play.Find<DynamicItem>("Window");
        var shards = Play.Find<ParticleEmitter>("Glass Shards");
        // Puts the window at the spot in front of the character that the other punch tests also
        // use, so the Fire2 punch reaches it.
        window.transform.position = new Vector3(0.3f, 1.2f, 1);
        Engine.PressButton("Fire2");
        Engine.Run(0.5f);
        // With UnityEngine.Object's == a destroyed object compares equal to null, which
        // Assert.Null on the still-held reference would not see.
        Assert.True(window == null);
        Assert.NotNull(Engine.Find("Smoke(Clone)"));
        Assert.Equal("Vindue\n200", Play.Find<TextMesh>("Score Popup(Clone)").text);
        Assert.Equal(Camera.main.transform.rotation, Engine.Find("Score Popup(Clone)").transform.rotation);
        Assert.True(shards.emit);
        // The emitter has been taken off the window, so destroying the window does not take the
        // shards with it.
        Assert.Null(shards.transform.parent);
        Assert.True(Play.Heard("glass1"));
        // Two more seconds let the popup and the smoke remove themselves.
        Engine.Run(2);
        Assert.Null(Engine.Find("Score Popup(Clone)"));
        Assert.Null(Engine.Find("Smoke(Clone)"));
    }

    [Fact]
    public void HitEffectsSpinScaleEmitAndEndAsTheirScriptsSay()
    {
        Play.Level(LevelIds.InGame);
        Engine.PressButton("Fire2");
        Engine.Run(0.3f);
        Transform spinning = Engine.Find("Hit Effect 1(Clone)").transform;
        Quaternion before = spinning.rotation;
        Engine.Frame();
        Assert.NotEqual(before, spinning.rotation);
        Engine.Run(0.6f);
        Assert.Null(Engine.Find("Hit Effect 1(Clone)"));

        var effects = Engine.Find("Pickup Trigger").GetComponent<InteractionSystem>().hitEffects;
        // Instantiate returns an Object, so each clone is cast back to Transform before its scale
        // or state is read.
        var scaling = (Transform)Object.Instantiate(effects[1]);
        var ending = (Transform)Object.Instantiate(effects[2]);
        var smash = (Transform)Object.Instantiate(Play.Find<DynamicItem>("Copier").collisionQuad);
        Engine.Run(0.3f);
        Assert.True(scaling.localScale.x > 1 && smash.localScale.x > 1);
        Engine.Run(3);
        // After three seconds the ending effect has deactivated itself, and the copier's smash
        // quad has its renderer turned off.
        Assert.False(ending.gameObject.active);
        Assert.False(smash.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void ASoundGroupPlaysOnceOrLoopsChangesVolumeAndFadesOutWhenStopped()
    {
        Play.Level(LevelIds.InGame);
        var music = Levels.Sounds("music");
        music.sounds = new[] { new AudioClip("music", 2) };
        music.cloneObject = Levels.Prefab<AudioSource>("Music Source").transform;
        music.isLooping = music.autoStart = music.fadeOutOnStop = true;
        Engine.Run(2.1f);
        // With a two-second clip looping and auto-start on, 2.1 seconds is enough to hear the clip
        // start twice.
        Assert.Equal(2, Engine.Heard.Count(h => h.Clip == "music"));
        var source = Play.Find<AudioSource>("Music Source(Clone)");
        music.SetVolume(0.5f);
        Assert.Equal(0.5f, source.volume);
        music.StopSound();
        Engine.Run(1.1f);
        Assert.True(source == null);

        var door = Levels.Sounds("door");
        door.cloneObject = music.cloneObject;
        door.PlaySound();
        Assert.True(Play.Heard("door1"));
    }

    [Fact]
    public void APooledSoundBoundToAnObjectFollowsItAndOutlivesIt()
    {
        Play.Level(LevelIds.InGame);
        var clock = new GameObject("Clock");
        SoundManager.PlayRandomSound(Levels.Sounds("tick"), clock.transform.position, clock.transform);
        clock.transform.position = new Vector3(2, 0, 0);
        Engine.Frame();
        var source = Engine.Live<AudioSource>().Find(s => s.clip != null && s.clip.name == "tick1");
        Assert.Equal(clock.transform.position, source.transform.position);
        Object.Destroy(clock);
        Engine.Frame();
        Assert.Equal(40, Engine.FindAll("Pooled Source").Count);
    }

    [Fact]
    public void TheZapperDrawsJitteringBeamsBetweenItsTwoPoints()
    {
        Play.Level(LevelIds.InGame);
        var beam = Play.Find<Zapper>("Zapper Beam");
        var line = beam.GetComponentInChildren(typeof(LineRenderer)) as LineRenderer;
        Assert.Equal(7, line.positions.Length);
        Assert.Equal(6f, line.positions[6].z, 3);
        Assert.Equal(Vector3.forward.ToString(), beam.transform.forward.ToString());
        Vector3 middle = line.positions[3];
        Engine.Frame();
        Assert.NotEqual(middle, line.positions[3]);
    }

    [Fact]
    public void TheHelpSignShowsForItsSecondsThenGoes()
    {
        Play.Level(LevelIds.InGame);
        Assert.Equal(200, Play.Drew("help-sign").Rect.width);
        Engine.Run(10);
        Assert.Null(Play.Drew("help-sign"));
    }
}
