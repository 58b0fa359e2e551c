/*
 * Plays the player's voice and action sounds, giving each sound category its own AudioSource, all
 * added to this object in Start. Other code reaches these sounds through static methods that use a
 * single registered instance. Each play call picks a random clip from a SoundGroup, which is
 * chosen by adrenaline level or weight group where the field is an array, and sets a random pitch
 * and volume within the group's ranges. Pick-up, throw, hit and zap calls also record their source
 * as the current action sound, and Update's breathing state machine watches it to fade breathing
 * out during actions. Walking state comes from ToggleWalking, and GameOverFadeOut makes Update
 * fade every source on the object.
 */
using UnityEngine;
using System;

public class PlayerSoundManager : MonoBehaviour
{
    #region variables

    /// <summary>
    /// Set by the first Start to run, and every static method reads it. Only ToggleWalking checks
    /// it for null, so the other static methods need Start to have run first.
    /// </summary>
    static PlayerSoundManager instance;

    /// <summary>
    /// Indexed by the integer value of ScoreSystem.CurrentAdrenalineLevel, so with two slots that
    /// value must be 0 or 1.
    /// </summary>
    public SoundGroup[] moreRageNeeded = new SoundGroup[2];
    AudioSource moreRageNeededSource;

    /// <summary>
    /// Indexed by the integer value of the WeightGroup passed to PickUp.
    /// </summary>
    public SoundGroup[] player_pickUp = new SoundGroup[3];
    AudioSource player_pickUpSource;

    /// <summary>
    /// Plays on player_pickUpSource too, so a failure replaces any pick-up clip still playing
    /// there.
    /// </summary>
    public SoundGroup player_pickUp_Fail;

    /// <summary>
    /// Indexed by the WeightGroup passed to Throw.
    /// </summary>
    public SoundGroup[] player_throw = new SoundGroup[3];
    AudioSource player_throwSource;

    /// <summary>
    /// Indexed by the current adrenaline level, as are player_hit and player_breath.
    /// </summary>
    public SoundGroup[] player_idle = new SoundGroup[3];
    AudioSource player_idleSource;

    public SoundGroup[] player_hit = new SoundGroup[3];
    AudioSource player_hitSource;

    public SoundGroup[] player_breath = new SoundGroup[3];
    AudioSource player_breathSource;

    public SoundGroup player_beingZapped;
    AudioSource player_beingZappedSource;

    /// <summary>
    /// startDelay is the seconds of walking before the first breath, and runDelay is the pause
    /// between breath clips while walking goes on.
    /// </summary>
    public float startDelay = 1.0F;
    public float runDelay = 1.0F;

    /// <summary>
    /// actionFadeOut is how long breathing fades when an action sound starts, downPeriod is the
    /// quiet wait after the action, and finalFadeOut is the fade after walking stops.
    /// </summary>
    public float actionFadeOut = 1.0F;
    public float downPeriod = 1.0F;
    public float finalFadeOut = 1.0F;

    /// <summary>
    /// isWalking turns on at once, while stopWalking marks a pending stop that clears isWalking
    /// when stopWalkingCountdown, started from intermediateWalkingDelay, runs out.
    /// </summary>
    private bool isWalking, stopWalking;
    private float stopWalkingCountdown;
    public float intermediateWalkingDelay;

    public enum BreathState {NoBreathing, WaitStartDelay, Breathe, WaitRunDelay, WaitAction, WaitDownPeriod, FinalFadeOut};
    public BreathState breathState;

    float startDelayCountdown;
    float runDelayCountdown;
    float actionFadeOutCountdown;
    float downPeriodCountdown;
    float finalFadeOutCountdown;

    /// <summary>
    /// The source of the last pick-up, throw, hit or zap. Update moves breathing into WaitAction
    /// when this is set, and clears it once that sound has ended and the fade is done.
    /// </summary>
    AudioSource actionSound;

    AudioSource rageLevelAnnouncementSource;

    /// <summary>
    /// One flag per clip of the initial announcement group, indexed by adrenaline level, so each
    /// level gets its initial announcement once per instance.
    /// </summary>
    private bool[] player_initialRageLevelAnnouncementPlayed;
    public SoundGroup player_initialRageLevelAnnouncements;
    public SoundGroup player_followingRageLevelAnnouncements;

    AudioSource points_CollectedSource;
    public SoundGroup points_Collected;

    #endregion variables

    #region language stuff

    /// <summary>
    /// Used instead of the default groups when Language.lang is Danish. The played flags are sized
    /// from the default initial group, so these groups need a clip for every level too.
    /// </summary>
    public SoundGroup player_initialRageLevelAnnouncementsDK;
    public SoundGroup player_followingRageLevelAnnouncementsDK;

    #endregion

    #region setup

    // Use this for initialization
    void Start()
    {
        #region setup instance
        // A second manager logs an error and pauses the editor, keeps the first one as instance,
        // and still adds its own sources below.
        if (instance != null)
        {
            Debug.LogError("Two instances of PlayerSoundManager detected");
            Debug.Break();
        }
        else
        {
            instance = this;
        }
        #endregion

        // The field is static, so this also empties a list left by an earlier manager, and fading
        // starts only after GameOverFadeOut fills it.
        FadingAudioSources = new AudioSource[0];

        // A separate source per category lets different categories overlap, while calls that share
        // a category replace each other's clip.
        moreRageNeededSource = gameObject.AddComponent<AudioSource>();

        player_pickUpSource = gameObject.AddComponent<AudioSource>();

        player_throwSource = gameObject.AddComponent<AudioSource>();

        player_idleSource = gameObject.AddComponent<AudioSource>();

        player_hitSource = gameObject.AddComponent<AudioSource>();

        player_breathSource = gameObject.AddComponent<AudioSource>();

        player_beingZappedSource = gameObject.AddComponent<AudioSource>();

        rageLevelAnnouncementSource = gameObject.AddComponent<AudioSource>();

        points_CollectedSource = gameObject.AddComponent<AudioSource>();

        // The initial group must be assigned in the inspector, and the flag count follows its clip
        // count.
        player_initialRageLevelAnnouncementPlayed = new bool[player_initialRageLevelAnnouncements.sounds.Length];
    }
    #endregion

    /// <summary>
    /// Shared across adrenaline levels, so after a level change it still excludes that index in the
    /// new group.
    /// </summary>
    int moreRageNeed_lastPlayedIndex = -1;

    /// <summary>
    /// Starts at 1 and drops by the frame time once fading begins, and each fading source is capped
    /// at it. For example, a source at 0.8 keeps 0.8 for 0.2 s, then falls to 0 by the one-second
    /// mark.
    /// </summary>
    private float GameOverFadeCount = 1F;
    void Update()
    {
        // Mathf.Min never raises a volume, so quieter sources stay as they are until the count
        // reaches them.
        if (FadingAudioSources.Length > 0)
        {
            GameOverFadeCount -= Time.deltaTime;
            foreach (AudioSource fadingSource in FadingAudioSources)
            {
                fadingSource.volume = Mathf.Min(fadingSource.volume, GameOverFadeCount);
            }
        }

        //walk
        UpdateIsWalking(Time.deltaTime);

        //breath integrity
        switch (breathState)
        {
            // From rest, an action sound wins over walking, and walking starts the start delay
            // rather than a breath.
            case BreathState.NoBreathing:
                if (actionSound != null)
                {
                    breathState = BreathState.WaitAction;
                    actionFadeOutCountdown = actionFadeOut;
                }
                else if (isWalking)
                {
                    breathState = BreathState.WaitStartDelay;
                    startDelayCountdown = startDelay;
                }
                break;
            // Walking must still be on when the delay ends, or breathing goes back to rest. With
            // startDelay 1 and a stop taking effect at 0.6 s, no breath plays.
            case BreathState.WaitStartDelay:
                //check for walking
                startDelayCountdown -= Time.deltaTime;
                if (startDelayCountdown <= 0)
                {
                    if (isWalking)
                    {
                        breathState = BreathState.Breathe;
                        PlayNextBreathSound();
                    }
                    else
                    {
                        breathState = BreathState.NoBreathing;
                    }
                }
                break;
            // Checks run in priority order: an action starts the action fade, a walking stop
            // starts the final fade, and only a finished clip leads to the pause before the next
            // one.
            case BreathState.Breathe:
                //check action
                if (actionSound != null)
                {
                    breathState = BreathState.WaitAction;
                    actionFadeOutCountdown = actionFadeOut;
                }
                else if (!isWalking)
                {
                        breathState = BreathState.FinalFadeOut;
                        finalFadeOutCountdown = finalFadeOut;
                }
                else if (!player_breathSource.isPlaying)
                {
                    breathState = BreathState.WaitRunDelay;
                    runDelayCountdown = runDelay;                   
                }
                break;
            // Works like the start delay but runs between clips, and a new clip is picked for the
            // adrenaline level current at that moment.
            case BreathState.WaitRunDelay:
                //check for walking
                runDelayCountdown -= Time.deltaTime;
                if (runDelayCountdown <= 0)
                {
                    if (isWalking)
                    {
                        breathState = BreathState.Breathe;
                        PlayNextBreathSound();
                    }
                    else
                    {
                        breathState = BreathState.NoBreathing;
                    }
                }
                break;
            // Breath volume falls linearly from 1 to 0, so with actionFadeOut 1 it is 0.75 after
            // 0.25 s. A new action in this state only replaces actionSound and does not restart
            // the countdown.
            case BreathState.WaitAction:
                //fade out
                actionFadeOutCountdown -= Time.deltaTime;
                player_breathSource.volume = Mathf.Max(actionFadeOutCountdown / actionFadeOut, 0);
                if (!actionSound.isPlaying && actionFadeOutCountdown <= 0)
                {
                    actionSound = null;
                    breathState = BreathState.WaitDownPeriod;
                    downPeriodCountdown = downPeriod;
                }
                break;
            // Breath volume stays at zero during this wait, and PlayNextBreathSound restores it
            // with a fresh random volume.
            case BreathState.WaitDownPeriod:
                //check for walking
                downPeriodCountdown -= Time.deltaTime;
                if (downPeriodCountdown <= 0)
                {
                        if (isWalking)
                        {
                            breathState = BreathState.Breathe;
                            PlayNextBreathSound();
                        }
                        else
                        {
                            breathState = BreathState.NoBreathing;
                        }
                }
                break;
            // Actions and walking are not checked here, so they take effect only after the state
            // returns to rest.
            case BreathState.FinalFadeOut:
                finalFadeOutCountdown -= Time.deltaTime;
                player_breathSource.volume = Mathf.Max(finalFadeOutCountdown / finalFadeOut, 0);
                if (finalFadeOutCountdown <= 0)
                {
                    breathState = BreathState.NoBreathing;
                }
                break;
        }
    }

    

    /// <summary>
    /// Handles only delayed stops, because starts are applied at once in ToggleWalking.
    /// </summary>
    void UpdateIsWalking(float deltaTime)
    {
        if(stopWalking)
        {
            stopWalkingCountdown -= deltaTime;
            if(stopWalkingCountdown <= 0)
            {
                stopWalking = false;
                isWalking = false;
            }
        }
        return;
    }
    /// <summary>
    /// A stop waits intermediateWalkingDelay seconds, and a start cancels it. With a delay of 0.3,
    /// a stop followed by a start 0.2 s later leaves isWalking true throughout.
    /// </summary>
    public static void ToggleWalking(bool isWalking)
    {
        //we cannot do anything if we are running around without a responsive instance (e.g. ingame credits)
        if (instance == null)
        {
            return;
        }

        if (!isWalking)
        {
            instance.stopWalking = true;
            instance.stopWalkingCountdown = instance.intermediateWalkingDelay;
        }
        else
        {
            instance.isWalking = true;
            instance.stopWalking = false;
        }
    }


    /// <summary>
    /// If the group has more than one clip, the draw repeats until it differs from the last index.
    /// A single-clip group always plays index 0, and an empty group throws at the clip lookup.
    /// </summary>
    public static void MoreRageNeeded()
    {
        SoundGroup sndGrp = instance.moreRageNeeded[(int)ScoreSystem.CurrentAdrenalineLevel];
        // The integer Random.Range excludes its upper bound, so index runs from 0 to Length-1.
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        if (sndGrp.sounds.Length > 1)
        {
            while (index == instance.moreRageNeed_lastPlayedIndex)
            {
                index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
            }
        }

        instance.moreRageNeed_lastPlayedIndex = index;

        instance.moreRageNeededSource.clip = sndGrp.sounds[index];
        instance.moreRageNeededSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.moreRageNeededSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.moreRageNeededSource.Play();
    }

    /// <summary>
    /// Marks the pick-up source as the action sound, so breathing fades while the clip plays.
    /// </summary>
    public static void PickUp(WeightGroup weightGroup)
    {
        SoundGroup sndGrp = instance.player_pickUp[(int)weightGroup];
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_pickUpSource.clip = sndGrp.sounds[index];
        instance.player_pickUpSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_pickUpSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_pickUpSource.Play();

        instance.actionSound = instance.player_pickUpSource;
    }

    /// <summary>
    /// Counts as an action sound, like a successful pick-up.
    /// </summary>
    public static void PickUpFail(WeightGroup weightGroup)
    {
        SoundGroup sndGrp = instance.player_pickUp_Fail;
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_pickUpSource.clip = sndGrp.sounds[index];
        instance.player_pickUpSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_pickUpSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_pickUpSource.Play();

        instance.actionSound = instance.player_pickUpSource;
    }

    /// <summary>
    /// Picks by weight group and hands its source to the breathing state machine.
    /// </summary>
    public static void Throw(WeightGroup weightGroup)
    {
        SoundGroup sndGrp = instance.player_throw[(int)weightGroup];
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_throwSource.clip = sndGrp.sounds[index];
        instance.player_throwSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_throwSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_throwSource.Play();

        instance.actionSound = instance.player_throwSource;
    }

    /// <summary>
    /// Sets no action sound, so breathing goes on underneath, as with PointCollected.
    /// </summary>
    public static void Idle()
    {
        SoundGroup sndGrp = instance.player_idle[(int)ScoreSystem.CurrentAdrenalineLevel];
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_idleSource.clip = sndGrp.sounds[index];
        instance.player_idleSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_idleSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_idleSource.Play();
    }

    /// <summary>
    /// Picks by adrenaline level and counts as an action sound.
    /// </summary>
    public static void Hit()
    {
        SoundGroup sndGrp = instance.player_hit[(int)ScoreSystem.CurrentAdrenalineLevel];
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_hitSource.clip = sndGrp.sounds[index];
        instance.player_hitSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_hitSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_hitSource.Play();

        instance.actionSound = instance.player_hitSource;
    }

    /// <summary>
    /// Uses one group at every adrenaline level and counts as an action sound.
    /// </summary>
    public static void Zap()
    {
        SoundGroup sndGrp = instance.player_beingZapped;
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_beingZappedSource.clip = sndGrp.sounds[index];
        instance.player_beingZappedSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_beingZappedSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_beingZappedSource.Play();

        instance.actionSound = instance.player_beingZappedSource;
    }

    public static void PointCollected()
    {
        SoundGroup sndGrp = instance.points_Collected;
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.points_CollectedSource.clip = sndGrp.sounds[index];
        instance.points_CollectedSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.points_CollectedSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.points_CollectedSource.Play();
    }

    /// <summary>
    /// Called by Update's state machine, and its random volume undoes the fades applied to
    /// player_breathSource.
    /// </summary>
    public void PlayNextBreathSound()
    {
        SoundGroup sndGrp = instance.player_breath[(int)ScoreSystem.CurrentAdrenalineLevel];
        int index = UnityEngine.Random.Range(0, sndGrp.sounds.Length);
        instance.player_breathSource.clip = sndGrp.sounds[index];
        instance.player_breathSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.player_breathSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.player_breathSource.Play();
    }

    /// <summary>
    /// The first announcement of a level uses the initial group and later ones use the following
    /// group, in the language set by Language.lang. The clip at the level's index is played, so
    /// each group needs one clip per level, in level order.
    /// </summary>
    public static void OnRageLevelChange(AdrenalineLevel newLevel)
    {
        SoundGroup sndGrp;
        if (!instance.player_initialRageLevelAnnouncementPlayed[(int)newLevel])
        {

            if (Language.lang == LangValue.Danish)
            {
                sndGrp = instance.player_initialRageLevelAnnouncementsDK;
            }
            else
            {
                sndGrp = instance.player_initialRageLevelAnnouncements;
            }

            instance.player_initialRageLevelAnnouncementPlayed[(int)newLevel] = true;
        }
        else
        {
            if (Language.lang == LangValue.Danish)
            {
                sndGrp = instance.player_followingRageLevelAnnouncementsDK;
            }
            else
            {
                sndGrp = instance.player_followingRageLevelAnnouncements;
            }
        }


        instance.rageLevelAnnouncementSource.clip = sndGrp.sounds[(int)newLevel];
        instance.rageLevelAnnouncementSource.pitch = UnityEngine.Random.Range(sndGrp.soundMinPitch, sndGrp.soundMaxPitch);
        instance.rageLevelAnnouncementSource.volume = UnityEngine.Random.Range(sndGrp.soundMinVolume, sndGrp.soundMaxVolume);
        instance.rageLevelAnnouncementSource.Play();
    }

    /// <summary>
    /// Empty until GameOverFadeOut fills it, and Update fades these sources while it is non-empty.
    /// </summary>
    static AudioSource[] FadingAudioSources;
    /// <summary>
    /// Fetch all soundsources in the PlayerSoundManager and fade the volume out over 1 second. 
    /// </summary>
    public static void GameOverFadeOut()
    {
        // Only the first call collects sources, so repeated calls do not restart the fade.
        // GetComponents returns every AudioSource on the object.
        if (FadingAudioSources.Length < 1)
        {
            FadingAudioSources = instance.GetComponents<AudioSource>();
            Debug.Log("Found " + FadingAudioSources.Length + " audiocomponents to fade");
        }
    }
}
