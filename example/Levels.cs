/*
 * Builds every level in code. Register stores one builder per LevelIds entry in Engine.Levels and
 * sets stream times for two of them, so it has to run before any level loads. Each builder makes a
 * tagged main camera, adds the level's script objects with GameObject-creating helpers (Add,
 * Prefab, Picture, Sounds, Groups, Model, Animated) and fills in their fields. Two builders take a
 * parameter, so one method can serve two levels. InGame is the largest: it wires up the character
 * and its interface, then hands off to Office, Item and Solid for the physical room and to
 * CharacterSounds and HitEffect for the character's sound and hit-effect arrays.
 */
using System;
using System.Linq;
using UnityEngine;

// Unity's part: each level of LevelIds built in code, as its scene would hold it, with the
// scripts' public fields set as in the inspector. Textures and sounds are blank placeholders.
public static class Levels
{
    public static void Register()
    {
        Engine.Levels[(int)LevelIds.SelectLanguage] = SelectLanguage;
        // Both loading screens share one builder, and the lambda fixes which level each one waits
        // for: the first leads to Minigame, the second to IntroAnimation.
        Engine.Levels[(int)LevelIds.WaitOnLoad] = () => WaitOnLoad(LevelIds.Minigame);
        Engine.Levels[(int)LevelIds.Minigame] = Minigame;
        Engine.Levels[(int)LevelIds.WaitOnLoad2] = () => WaitOnLoad(LevelIds.IntroAnimation);
        Engine.Levels[(int)LevelIds.IntroAnimation] = IntroAnimation;
        Engine.Levels[(int)LevelIds.InGame] = InGame;
        Engine.Levels[(int)LevelIds.GameOverTimeOut] = GameOverTimeOut;
        // The string becomes the picture-name prefix, so "falling" yields falling-da-1 to
        // falling-da-3 and falling-en-1 to falling-en-3.
        Engine.Levels[(int)LevelIds.GameOverFalling] = () => GameOverPictures("falling");
        Engine.Levels[(int)LevelIds.GameOverOutOfRage] = () => GameOverPictures("out-of-rage");
        Engine.Levels[(int)LevelIds.Credits] = Credits;
        // As a web player, the minigame and the intro stream in while the first levels play
        Engine.StreamSeconds[(int)LevelIds.Minigame] = 4;
        Engine.StreamSeconds[(int)LevelIds.IntroAnimation] = 10;
    }

    /// <summary>
    /// Creates a GameObject named name and returns its T component. It takes the existing one if
    /// the object already has a T, so Add&lt;Transform&gt; returns the transform every GameObject
    /// starts with rather than adding a second one.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            // Set after parenting, so the child sits exactly at its parent's origin wherever the
            // parent is.
            go.transform.localPosition = Vector3.zero;
        }
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static T Prefab<T>(string name) where T : Component
    {
        // Built the same way as Add, then passed to Engine.Prefab, whose result is returned.
        // Callers store that result in their prefab and original fields.
        return Engine.Prefab(Add<T>(name));
    }

    static Texture2D Picture(string name, int width = 800, int height = 600)
    {
        // A blank texture with only its size and name set. The name is what identifies it when
        // drawn. The default size is 800 by 600.
        return new Texture2D(width, height) { name = name };
    }

    static Texture2D[] Pictures(string name, int count)
    {
        // Numbered from 1 with a dash: Pictures("face", 4) gives face-1, face-2, face-3 and
        // face-4.
        return Enumerable.Range(1, count).Select(i => Picture(name + "-" + i)).ToArray();
    }

    static Vector2 At(float x, float y)
    {
        return new Vector2(x, y);
    }

    public static SoundGroup Sounds(string name, int clips = 1)
    {
        var group = Add<SoundGroup>(name);
        // Clips are half a second long and numbered with no dash: Sounds("click") holds click1,
        // and Sounds("instruction-en", 3) holds instruction-en1 to instruction-en3.
        group.sounds = Enumerable.Range(1, clips).Select(i => new AudioClip(name + i, 0.5f)).ToArray();
        return group;
    }

    static SoundGroup[] Groups(string name, int count)
    {
        // Each group holds one clip, so Groups("impact", 3) gives groups impact-rage1 to
        // impact-rage3, whose clips are impact-rage11, impact-rage21 and impact-rage31.
        return Enumerable.Range(1, count).Select(i => Sounds(name + "-rage" + i)).ToArray();
    }

    static MeshRenderer Model(string name, Transform parent)
    {
        var model = Add<MeshRenderer>(name, parent);
        // A fresh material, so the renderer's material is never null.
        model.material = new Material();
        return model;
    }

    static Animation Animated(GameObject go, float seconds)
    {
        var animation = go.AddComponent<Animation>();
        // The clip is named after the object, and its length alone sets how long the animation
        // counts as playing once Play is called.
        animation.clip = new AnimationClip { name = go.name, length = seconds };
        return animation;
    }

    static Camera MainCamera()
    {
        var camera = Add<Camera>("Main Camera");
        // The tag is what Camera.main looks for, so of all the cameras a level builds, only this
        // one becomes the main one.
        camera.gameObject.tag = "MainCamera";
        Add<AudioSource>("Camera Audio", camera.transform);
        return camera;
    }

    static void SoundManager()
    {
        var soundManager = Add<SoundManager>("SoundManager");
        // The SoundManager gets the transform of a child AudioSource rather than the source
        // itself.
        soundManager.soundSourceOriginal = Add<AudioSource>("Pooled Source", soundManager.transform).transform;
    }

    static void SelectLanguage()
    {
        MainCamera();
        var language = Add<Language>("Language");
        language.background = Picture("select-language");
        // Positions and sizes are in the units Language passes to GUIScale.ScaledRect. The Danish
        // button spans x 200 to 350 and the English one x 450 to 600, so the two never overlap.
        language.danishButtonPosition = At(200, 300);
        language.danishButtonSize = At(150, 60);
        language.englishButtonPosition = At(450, 300);
        language.englishButtonSize = At(150, 60);
    }

    static void WaitOnLoad(LevelIds target)
    {
        MainCamera();
        var loading = Add<WaitOnLoading>("WaitOnLoading");
        // The field read by the WaitOnLoading script, set from the parameter captured in Register.
        loading.targetLevel = target;
        loading.loadingTexture = Picture("loading");
        loading.doneloadingTexture = Picture("done-loading");
        loading.progressTextures = Pictures("progress", 4);
        loading.progressPosition = At(300, 450);
        loading.progressSize = At(200, 40);
        loading.loadingPercentStyle = new GUIStyle();
        loading.loadingPercentPosition = At(700, 560);
        loading.doneMessageDA = "Tryk på en tast";
        loading.doneMessageEN = "Press any key";
    }

    static void Minigame()
    {
        MainCamera();
        SoundManager();
        var minigame = Add<StartMinigame>("StartMinigame");
        // Enum.GetNames lists the names in order of their values, so backgrounds[i] and
        // backgroundsDK[i] belong to the MiniGameState with the i-th value.
        string[] states = Enum.GetNames(typeof(MiniGameState));
        minigame.backgrounds = states.Select(s => Picture("desktop-en-" + s)).ToArray();
        minigame.backgroundsDK = states.Select(s => Picture("desktop-da-" + s)).ToArray();
        // Four change points paired with four face overlays.
        minigame.faceChanges = new[] { 2, 5, 8, 11 };
        minigame.faceOverlays = Pictures("face", 4);
        minigame.emptyTexture = Picture("empty", 1, 1);
        // One GUIStyle object shared by all three fields, so a change made through one field shows
        // in the others.
        minigame.greyStyle = minigame.buttonStyle = minigame.emptyStyle = new GUIStyle();
        minigame.loadingbarTexture = Picture("loading-bar", 1, 5);
        minigame.progressBarTexture = Picture("progress-bar", 1, 30);
        minigame.clickSounds = Sounds("click");
        minigame.errorSounds = Sounds("error");
        minigame.bsodSounds = Sounds("blue-screen");
        // The chained assignment gives the English and Danish credit buttons the same place and
        // size.
        minigame.creditButtonPosition = minigame.creditButtonPositionDK = At(700, 540);
        minigame.creditButtonSize = minigame.creditButtonSizeDK = At(80, 40);
    }

    static void IntroAnimation()
    {
        var camera = MainCamera();
        var intro = Add<IntroAnimation>("IntroAnimation");
        // The intro's sound and the camera handle's animation are both 6 seconds long.
        intro.gameObject.AddComponent<AudioSource>().clip = new AudioClip("intro-music", 6);
        intro.mainCamera = camera;
        intro.cameraHandle = new GameObject("Camera Handle");
        // The camera handle is a bare GameObject. Animated gives it the Animation that the intro
        // controls.
        intro.theAnimation = Animated(intro.cameraHandle, 6);
        intro.splashScreen = Picture("splash");
    }

    static void GameOverTimeOut()
    {
        MainCamera();
        // The AudioSource is added first, on the same object as StartGameOver, so gameOver.audio
        // has a source to put the clip on.
        var gameOver = Add<AudioSource>("StartGameOver").gameObject.AddComponent<StartGameOver>();
        gameOver.audio.clip = new AudioClip("game-over-music", 4);
        gameOver.backgrounds = Pictures("time-out", 6);
        gameOver.timeDelays = new[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0 };
        gameOver.lastBackground_Danish = Picture("time-out-da");
        gameOver.lastBackground_English = Picture("time-out-en");
        gameOver.totalScoreTextDA = "Samlet score";
        gameOver.totalScoreTextEN = "Total score";
        gameOver.totalDestroyedTextDA = "Ødelagte ting";
        gameOver.totalDestroyedTextEN = "Things destroyed";
        // Each text mesh is its own root object, not parented to the camera.
        gameOver.totalScoreTextmesh = Add<TextMesh>("Total Score Text");
        gameOver.totalScoreNumbermesh = Add<TextMesh>("Total Score Number");
        gameOver.totalDestroyedTextmesh = Add<TextMesh>("Total Destroyed Text");
        gameOver.totalDestroyedNumbermesh = Add<TextMesh>("Total Destroyed Number");
        gameOver.blinkingThingie = new GameObject("Press Retry");
        gameOver.blinkTime = 0.5f;
        gameOver.retryButtonPosition = At(250, 500);
        gameOver.retryButtonSize = At(120, 50);
        gameOver.quitButtonPosition = At(450, 500);
        gameOver.quitButtonSize = At(120, 50);
    }

    static void GameOverPictures(string name)
    {
        MainCamera();
        var gameOver = Add<GameOverHandler>("GameOverHandler");
        gameOver.imagesDA = Pictures(name + "-da", 3);
        gameOver.imagesEN = Pictures(name + "-en", 3);
        // One time per picture, three per language.
        gameOver.times = new[] { 1.5f, 1.5f, 0 };
        gameOver.retryButtonPosition = At(250, 500);
        gameOver.retryButtonSize = At(120, 50);
        gameOver.quitButtonPosition = At(450, 500);
        gameOver.quitButtonSize = At(120, 50);
    }

    static void Credits()
    {
        MainCamera();
        var credits = Add<Credits>("Credits");
        credits.backgroundDanish = Picture("credits-da");
        credits.backgroundEnglish = Picture("credits-en");
        credits.maskDanish = Picture("credits-mask-da");
        credits.maskEnglish = Picture("credits-mask-en");
        // The scrolling credits are 400 by 1200, taller than the 600-high default screen picture.
        credits.scrollingDanish = Picture("credits-scroll-da", 400, 1200);
        credits.scrollingEnglish = Picture("credits-scroll-en", 400, 1200);
        credits.scrollSpeed = 60;
        credits.danishBackButtonPosition = credits.englishBackButtonPosition = At(20, 540);
        credits.danishBackButtonSize = credits.englishBackButtonSize = At(100, 40);
        credits.closeButtonPosition = At(760, 10);
        credits.closeButtonSize = At(30, 30);
        credits.closeButtonTexture = Picture("close", 30, 30);
    }

    // The office: the character with its managers, items to smash, and the floor, desks and walls they land on and crash into
    static void InGame()
    {
        var camera = MainCamera();
        SoundManager();
        var hum = Sounds("office-hum");
        // Sounds gave one half-second clip, and this stretches it to 8 seconds.
        hum.sounds[0].length = 8;
        hum.cloneObject = Prefab<AudioSource>("Hum Source").transform;
        // The chained assignment sets both flags on the hum group.
        hum.autoStart = hum.isLooping = true;

        var score = Add<ScoreSystem>("ScoreSystem");
        // Three adrenaline rates, three trigger levels and three point levels, matching the three
        // bateson groups and the three points-line clips below.
        score.adrenalineDecreasePerSecond = new float[] { 2, 4, 6 };
        // The chained assignments give punches and other damage the same adrenaline: 5 for
        // damaging an object, 20 for destroying one.
        score.adrenalinePerDamagedObject = score.adrenalinePerDamagedObjectPunch = 5;
        score.adrenalinePerDestroyedObject = score.adrenalinePerDestroyedObjectPunch = 20;
        score.batesonTriggerLevels = new[] { 3, 5, 8 };
        score.batesonPointTriggerLevels = new[] { 100, 300, 600 };
        // The GUI camera is untagged, so Camera.main still finds the Main Camera.
        score.guiCam = Add<Camera>("GUI Camera");
        score.totalScoreTextmesh = Add<TextMesh>("Score Text");
        score.comboPopup = Add<ComboPopup>("ComboPopup");
        // The combo popup shares the score system's GUI camera.
        score.comboPopup.guiCam = score.guiCam;
        score.comboPopup.scoreText = Add<TextMesh>("Combo Text", score.comboPopup.transform);
        score.batesonSoundGroups = Groups("bateson", 3);
        score.batesonPointSounds = Sounds("points-line", 3);
        score.scoreTransferPrefab = Prefab<ScoreTransfer>("ScoreTransfer").transform;

        var countdown = Add<GUICountdown>("GUICountdown");
        // The timer and game-over text are children of the GUI camera and start at its origin.
        countdown.timerTextmesh = Add<TextMesh>("Timer Text", score.guiCam.transform);
        countdown.gameOverText = Add<TextMesh>("Game Over Text", score.guiCam.transform);
        countdown.instructionsSoundGroup = Sounds("instruction-en", 3);
        countdown.instructionsSoundGroupDK = Sounds("instruction-da", 3);
        // Three trigger seconds for the three instruction clips in each language.
        countdown.instructions_triggerOnSeconds = new[] { 1, 30, 60 };

        var meter = Add<GUIRageMeter>("GUIRageMeter");
        meter.faceLevels = Pictures("rage-face", 3);
        meter.faceBackground = Picture("face-background", 80, 116);
        meter.meterBackground = Picture("meter-background", 80, 250);
        meter.meterLevels = Pictures("meter-bar", 3);
        meter.ZapperFace = Pictures("zapped-face", 2);
        meter.ZapperBar = Picture("zapped-bar", 48, 10);
        meter.xOffset = meter.yOffset = 10;

        var help = Add<GUIHelpPopUp>("GUIHelpPopUp");
        help.HelpImage = Picture("help-sign", 400, 200);

        var character = Add<CharacterController>("Character");
        // With center y 1 and height 2, the character's box runs from y 0 to y 2, so its feet rest
        // on the floor's top at y 0.
        character.center = new Vector3(0, 1, 0);
        character.size = new Vector3(0.6f, 2, 0.6f);
        camera.gameObject.AddComponent<FixedCameraFollow>().followObject = character.transform;
        // PlayerControl's Start looks up this CharacterController on the same object.
        character.gameObject.AddComponent<PlayerControl>();
        var animations = character.gameObject.AddComponent<MainCharAnimations>();
        // Add<Transform> returns the new object's own transform (see Add), placed here relative to
        // the character.
        animations.rightHand = Add<Transform>("Right Hand", character.transform);
        animations.rightHand.localPosition = new Vector3(0.3f, 1.2f, 0.4f);
        animations.zapTarget = Add<Transform>("Chest", character.transform);
        animations.zapTarget.localPosition = new Vector3(0, 1.3f, 0);
        // Fills every sound array the character's sound manager uses.
        CharacterSounds(character.gameObject.AddComponent<PlayerSoundManager>());
        var trail = Add<TrailHandler>("Trail Sphere");
        trail.gameObject.AddComponent<TrailRenderer>().time = 1;
        // TrailAttachTest gets the trail sphere built just above.
        character.gameObject.AddComponent<TrailAttachTest>().testSphere = trail.gameObject;

        var attack = Add<Attack>("Attack");
        var interaction = Add<InteractionSystem>("Pickup Trigger", character.transform);
        interaction.transform.localPosition = new Vector3(0, 1, 1);
        // A 2-unit trigger cube centred 1 unit ahead of and 1 unit above the character's origin,
        // so it covers local z 0 to 2 and y 0 to 2, right in front of the body.
        var trigger = interaction.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 2);
        // The attack object stays a root object and is handed over as the original.
        interaction.attackOriginal = attack.transform;
        var smoke = Prefab<ParticleStarterEffect>("Smoke");
        // Emission starts off.
        smoke.gameObject.AddComponent<ParticleEmitter>().emit = false;
        // The smoke gets a 2-second animation for DestroyOnAnimationEnd to watch.
        smoke.gameObject.AddComponent<DestroyOnAnimationEnd>().anim = Animated(smoke.gameObject, 2);
        interaction.smokeCloudPrefab = smoke.transform;
        // One effect for each rage level from 1 to 3. The third is an EndEffectByTime and gets no
        // animation (see HitEffect).
        interaction.hitEffects = new[] { HitEffect<RotateEffect>(1), HitEffect<ScaleEffect>(2), HitEffect<EndEffectByTime>(3) };
        interaction.impactSounds = Groups("impact", 3);

        var popup = Add<ScorePopup>("Score Popup");
        popup.gameObject.AddComponent<TextMesh>();
        popup.gameObject.AddComponent<FaceCamera>();
        Animated(popup.gameObject, 1.5f);
        // The popup built above becomes the original the spawner holds.
        Add<ScorePopupSpawner>("ScorePopupSpawner").popupOriginal = popup.transform;

        var spawner = Add<PowerUpSpawner>("PowerUpSpawner");
        spawner.spawningSpeed = 30;
        spawner.initialPowerUp = Add<PowerUp>("PowerUp");
        spawner.initialPowerUp.model = new GameObject("PowerUp Model");
        // The model is parented after it is created, so it keeps its world position instead of
        // being moved to the power-up's origin.
        spawner.initialPowerUp.model.transform.parent = spawner.initialPowerUp.transform;
        spawner.initialPowerUp.gameObject.AddComponent<Rigidbody>();
        spawner.initialPowerUp.gameObject.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 0.4f);

        Office();
        var names = Add<NameLister>("NameLister");
        // Three parallel arrays. NameLister.Translate finds a name's index in objectNames and
        // returns the entry at the same index, so "Copier" at index 3 becomes "Kopimaskine" in
        // Danish. The names match the ones Office gives to Item.
        names.objectNames = new[] { "Stapler", "Filing Cabinet", "Monitor", "Copier", "Window" };
        names.danishNames = new[] { "Hæftemaskine", "Arkivskab", "Skærm", "Kopimaskine", "Vindue" };
        names.englishNames = new[] { "Stapler", "Filing cabinet", "Monitor", "Copier", "Window" };
    }

    static void CharacterSounds(PlayerSoundManager sounds)
    {
        // Every array here uses Groups (three groups, or two for more-rage) except the single
        // groups made by Sounds.
        sounds.moreRageNeeded = Groups("more-rage", 2);
        sounds.player_pickUp = Groups("pickup", 3);
        sounds.player_pickUp_Fail = Sounds("pickup-fail");
        sounds.player_throw = Groups("throw", 3);
        sounds.player_idle = Groups("idle", 3);
        sounds.player_hit = Groups("hit", 3);
        sounds.player_breath = Groups("breath", 3);
        sounds.player_beingZapped = Sounds("zapped");
        sounds.player_initialRageLevelAnnouncements = Sounds("rage-first-en", 3);
        sounds.player_followingRageLevelAnnouncements = Sounds("rage-again-en", 3);
        sounds.player_initialRageLevelAnnouncementsDK = Sounds("rage-first-da", 3);
        sounds.player_followingRageLevelAnnouncementsDK = Sounds("rage-again-da", 3);
        sounds.points_Collected = Sounds("point");
    }

    static Transform HitEffect<T>(int rageLevel) where T : HitEffect
    {
        // Every effect except EndEffectByTime gets a 0.5-second animation and
        // DestroyOnAnimationEnd. HitEffect<EndEffectByTime>(3) gets neither.
        var effect = Prefab<T>("Hit Effect " + rageLevel);
        if (!(effect is EndEffectByTime))
            effect.gameObject.AddComponent<DestroyOnAnimationEnd>().anim = Animated(effect.gameObject, 0.5f);
        return effect.transform;
    }

    static void Office()
    {
        // A 1-unit-thick floor centred at y -0.5, so its top is at y 0. It is 16 by 16 around z 4,
        // spanning x -8 to 8 and z -4 to 12, which is where the four walls stand.
        Solid("Floor", new Vector3(0, -0.5f, 4), new Vector3(16, 1, 16));
        Solid("Stapler Desk", new Vector3(-1.05f, 0.375f, 1.2f), new Vector3(1.3f, 0.75f, 0.8f));
        // The desk's top is at 0.75 and it spans x -1.7 to -0.4. The stapler's 0.5 box, centred at
        // y 1, has its bottom at 0.75, so it rests on the desk.
        Item("Stapler", WeightGroup.Light, new Vector3(-0.65f, 1, 1.2f), 1, 10, 20);

        var cabinet = Item("Filing Cabinet", WeightGroup.Medium, new Vector3(0.9f, 0.65f, 0.8f), 20, 100, 200);
        // Centred at y 0.65 with height 1.3, the resized box runs from y 0 to 1.3 and stands on
        // the floor.
        cabinet.collider.size = new Vector3(0.5f, 1.3f, 0.5f);
        cabinet.originalModelParts = new[] { Model("Cabinet Model", cabinet.transform).gameObject };
        cabinet.damagedModelParts = new[] { Model("Dented Cabinet", cabinet.transform).gameObject };

        Solid("Monitor Desk", new Vector3(0.95f, 0.375f, 2.7f), new Vector3(1.2f, 0.75f, 0.8f));
        // The monitor's box bottom is at 1 - 0.25 = 0.75, the top of its desk, and x 0.55 lies
        // within the desk's 0.35 to 1.55.
        var monitor = Item("Monitor", WeightGroup.Medium, new Vector3(0.55f, 1, 2.5f), 5, 150, 300);
        monitor.isElectric = true;
        var zapper = Add<SphereZapper>("Sphere Zapper");
        zapper.material = new Material();
        zapper.innerSphere = Add<Transform>("Inner Sphere", zapper.transform);
        zapper.innerSphere2 = Add<Transform>("Inner Sphere 2", zapper.transform);
        zapper.innerSphere3 = Add<Transform>("Inner Sphere 3", zapper.transform);
        var zapperTrigger = zapper.gameObject.AddComponent<Collider>();
        zapperTrigger.isTrigger = true;
        zapperTrigger.size = new Vector3(3, 3, 3);
        zapper.sparkEmitterPrefab = Prefab<ParticleEmitter>("Sparks").transform;
        // The zapper is built with Add and then passed to Engine.Prefab itself, because its fields
        // were set first.
        monitor.zapperPrefab = Engine.Prefab(zapper.transform);

        // Centred at y 0.25 with a 0.5 box, the copier sits on the floor. It has a mass of 80 and
        // a single points value.
        var copier = Item("Copier", WeightGroup.Heavy, new Vector3(-3, 0.25f, 5), 80, 500);
        var smash = Prefab<SmashEffect>("Smash");
        smash.gameObject.AddComponent<MeshFilter>();
        smash.gameObject.AddComponent<MeshRenderer>();
        smash.playAtStart = true;
        copier.collisionQuad = smash.transform;

        Solid("Window Sill", new Vector3(3, 0.5f, 11.4f), new Vector3(1.5f, 1, 0.6f));
        // The window's box runs from y 1.0 to 1.5, resting on the sill's top at y 1. At z 11.3 it
        // sits just inside the north wall's inner face at 11.75.
        var window = Item("Window", WeightGroup.Medium, new Vector3(3, 1.25f, 11.3f), 10, 200);
        window.gameObject.AddComponent<MeshRenderer>().material = new Material();
        window.gameObject.AddComponent<Glasspane>().breakSound = Sounds("glass");
        Add<ParticleEmitter>("Glass Shards", window.transform);

        // Each wall is centred at y 2 with height 4, so it spans y 0 to 4 and stands on the floor.
        Solid("Wall North", new Vector3(0, 2, 12), new Vector3(16, 4, 0.5f));
        Solid("Wall South", new Vector3(0, 2, -4), new Vector3(16, 4, 0.5f));
        Solid("Wall East", new Vector3(8, 2, 4), new Vector3(0.5f, 4, 16));
        Solid("Wall West", new Vector3(-8, 2, 4), new Vector3(0.5f, 4, 16));

        var beam = Add<Zapper>("Zapper Beam");
        beam.transform.position = new Vector3(-7, 3, 0);
        // A beam 6 units long along z at the height of the top of the walls, 1 unit inside the
        // west wall.
        beam.endPoint = new Vector3(-7, 3, 6);
        beam.numberOfBeams = 2;
        beam.maxSegmentDist = 1;
        beam.jitter = 0.2f;
        beam.material = new Material();
    }

    static DynamicItem Item(string name, WeightGroup weight, Vector3 position, float mass, params int[] pointsPerHP)
    {
        var item = Add<DynamicItem>(name);
        item.transform.position = position;
        item.weightGroup = weight;
        // Points per hit point come in as params: the stapler passes two values and the copier
        // one.
        item.pointsPerHP = pointsPerHP;
        // A single crash group named after the item, so "Copier" gets "Copier crash" with the clip
        // "Copier crash1".
        item.soundGroups = new[] { Sounds(name + " crash") };
        item.gameObject.AddComponent<Rigidbody>().mass = mass;
        // A default 0.5 cube, which Office overrides for the filing cabinet.
        item.gameObject.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        return item;
    }

    // A static box: no rigidbody
    static void Solid(string name, Vector3 position, Vector3 size)
    {
        var solid = Add<Collider>(name);
        solid.transform.position = position;
        solid.size = size;
    }
}
