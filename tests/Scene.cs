using System.Linq;
using UnityEngine;

// Small levels built in code, as Unity's scenes would hold them
static class Scene
{
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static SoundGroup Sounds(string name, int clips = 1)
    {
        var group = Add<SoundGroup>(name);
        group.sounds = Enumerable.Range(1, clips).Select(i => new AudioClip(name + i, 0.5f)).ToArray();
        return group;
    }

    static SoundGroup[] Groups(string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => Sounds(name + "-rage" + i)).ToArray();
    }

    public static Camera MainCamera()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        Add<AudioSource>("Camera Audio", camera.transform);
        return camera;
    }

    public static void Language()
    {
        MainCamera();
        var language = Add<global::Language>("Language");
        language.danishButtonPosition = new Vector2(200, 300);
        language.danishButtonSize = new Vector2(150, 50);
        language.englishButtonPosition = new Vector2(450, 300);
        language.englishButtonSize = new Vector2(150, 50);
    }

    // The character with its managers, and a medium item in punching reach
    public static void Fight()
    {
        MainCamera();
        var soundManager = Add<SoundManager>("SoundManager");
        soundManager.soundSourceOriginal = Add<AudioSource>("Pooled Source", soundManager.transform).transform;

        var score = Add<ScoreSystem>("ScoreSystem");
        score.guiCam = Add<Camera>("GUI Camera");
        score.totalScoreTextmesh = Add<TextMesh>("Score Text");
        score.comboPopup = Add<ComboPopup>("ComboPopup");
        score.comboPopup.guiCam = score.guiCam;
        score.comboPopup.scoreText = Add<TextMesh>("Combo Text");
        score.batesonSoundGroups = Groups("bateson", 3);
        score.batesonPointSounds = Sounds("points-line", 3);

        var sounds = Add<PlayerSoundManager>("PlayerSoundManager");
        sounds.moreRageNeeded = Groups("more-rage", 2);
        sounds.player_pickUp = Groups("pickup", 3);
        sounds.player_pickUp_Fail = Sounds("pickup-fail");
        sounds.player_throw = Groups("throw", 3);
        sounds.player_idle = Groups("idle", 3);
        sounds.player_hit = Groups("hit", 3);
        sounds.player_breath = Groups("breath", 3);
        sounds.player_beingZapped = Sounds("zapped");
        sounds.player_initialRageLevelAnnouncements = Sounds("rage-first", 3);
        sounds.player_followingRageLevelAnnouncements = Sounds("rage-again", 3);
        sounds.player_initialRageLevelAnnouncementsDK = Sounds("rage-first-dk", 3);
        sounds.player_followingRageLevelAnnouncementsDK = Sounds("rage-again-dk", 3);
        sounds.points_Collected = Sounds("point");

        var character = Add<CharacterController>("Character");
        character.center = new Vector3(0, 1, 0);
        character.size = new Vector3(0.6f, 2, 0.6f);
        character.gameObject.AddComponent<PlayerControl>();
        var animations = character.gameObject.AddComponent<MainCharAnimations>();
        animations.rightHand = Add<Transform>("Right Hand", character.transform);
        animations.rightHand.localPosition = new Vector3(0.3f, 1.2f, 0.4f);
        animations.zapTarget = animations.rightHand;

        var attack = Add<Attack>("Attack");
        var interaction = Add<InteractionSystem>("Pickup Trigger", character.transform);
        interaction.transform.localPosition = new Vector3(0, 1, 1);
        var trigger = interaction.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 2);
        interaction.attackOriginal = attack.transform;
        interaction.smokeCloudPrefab = Engine.Prefab(Add<ParticleStarterEffect>("Smoke")).transform;
        interaction.smokeCloudPrefab.gameObject.AddComponent<ParticleEmitter>();
        for (int i = 0; i < 3; i++)
            interaction.hitEffects[i] = Engine.Prefab(Add<EndEffectByTime>("Hit Effect " + i)).transform;
        interaction.impactSounds = Groups("impact", 3);

        var cabinet = Item("Filing Cabinet", WeightGroup.Medium, new Vector3(0.9f, 1, 0.8f), 100, 200);
        cabinet.damagedModelParts = new[] { Add<Transform>("Dented Cabinet", cabinet.transform).gameObject };
    }

    // Beside the Fight: a light stapler in pick-up reach and a monitor further ahead
    public static void Throwing()
    {
        Fight();
        Item("Stapler", WeightGroup.Light, new Vector3(-0.5f, 1, 1.2f), 10, 20).rigidbody.mass = 3;
        Item("Monitor", WeightGroup.Medium, new Vector3(0.2f, 1.1f, 4), 100, 200).rigidbody.mass = 5;
    }

    public static SphereZapper Zapper(Vector3 position)
    {
        var zapper = Add<SphereZapper>("Zapper");
        zapper.transform.position = position;
        zapper.innerSphere = Add<Transform>("Inner Sphere", zapper.transform);
        zapper.innerSphere2 = Add<Transform>("Inner Sphere 2", zapper.transform);
        zapper.innerSphere3 = Add<Transform>("Inner Sphere 3", zapper.transform);
        var trigger = zapper.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 2);
        return zapper;
    }

    public static PowerUpSpawner PowerUps()
    {
        var spawner = Add<PowerUpSpawner>("PowerUpSpawner");
        spawner.initialPowerUp = Add<PowerUp>("PowerUp");
        spawner.initialPowerUp.model = Add<Transform>("PowerUp Model", spawner.initialPowerUp.transform).gameObject;
        spawner.initialPowerUp.gameObject.AddComponent<Rigidbody>();
        spawner.initialPowerUp.gameObject.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        return spawner;
    }

    public static DynamicItem Item(string name, WeightGroup weight, Vector3 position, params int[] pointsPerHP)
    {
        var item = Add<DynamicItem>(name);
        item.transform.position = position;
        item.weightGroup = weight;
        item.pointsPerHP = pointsPerHP;
        item.soundGroups = new SoundGroup[0];
        item.gameObject.AddComponent<Rigidbody>();
        item.gameObject.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        return item;
    }
}
