/*
 * Plays randomised clips from sounds, drawing the clip, volume, pitch and a position at a random
 * distance and angle around the main camera. A single play spawns a cloneObject voice that
 * destroys itself when its clip ends. A looping play keeps its voice in currentlyPlaying, and
 * Update restarts it after a random delay between loopDelayTimeMin and loopDelayTimeMax. Update
 * also steps fade-in and fade-out volumes, and a finished fade-out destroys the voice. SetVolume
 * scales every later volume by a percent; zero destroys the voice and a non-zero value creates
 * one.
 */
using System;
using UnityEngine;

public class SoundGroup : MonoBehaviour
{
    public float soundMinVolume = 1.0f;
    public float soundMaxVolume = 1.0f;
    /// <summary>
    /// Degrees turned about world up from the camera's left vector: 90 turns left into forward,
    /// placing the sound in front of a level camera.
    /// </summary>
    public float soundMinPanning = 90.0f;
    public float soundMaxPanning = 90.0f;
    public float soundMinPitch = 1;
    public float soundMaxPitch = 1;
    public float fadeOutTime = 1.0f;
    public float fadeInTime = 1.0f;
    public float rolloffFactor = 0.1f;
    public Transform cloneObject;
    public AudioClip[] sounds;
    public float soundMinDistance;
    public float soundMaxDistance;
    public bool soundMuted;
    public bool isLooping = false;
    public bool fadeOutOnStop = false;
    public bool fadeInOnStart = false;
    public bool autoStart = false;
    public float loopDelayTimeMin = 0;
    public float loopDelayTimeMax = 0;

    private bool isFadingOut;
	private AudioSource currentlyPlaying;
    private bool firstRunOnFadeOut = true;
    /// <summary>
    /// Percent from SetVolume that multiplies every volume applied.
    /// </summary>
    private float soundPercent = 1;
    /// <summary>
    /// The unscaled random volume, kept so SetVolume can rescale it later.
    /// </summary>
    private float currentlyPlayingVolume;
    /// <summary>
    /// Captured once per fade, so the volume falls linearly to zero over fadeOutTime.
    /// </summary>
    private float startFadeOutVolume;
    private bool isFadingIn;
    private float endFadeInVolume;
    /// <summary>
    /// Makes the loop delay be drawn only once per silent gap.
    /// </summary>
    private bool hasSetDelay;
    private float startSoundTime;
    /// <summary>
    /// Update computes its own frame delta from Time.time with this.
    /// </summary>
    private float lastTime;

    // Init
    void Start()
    {
        if (autoStart)
            PlaySound();
        lastTime = Time.time;
    }

    void Update()
    {
        // A looping voice that has finished waits out a randomly drawn delay, then restarts.
        if (currentlyPlaying != null && !currentlyPlaying.isPlaying)
        {
            if (!hasSetDelay)
            {
                startSoundTime = loopDelayTimeMin + UnityEngine.Random.value*(loopDelayTimeMax - loopDelayTimeMin) + Time.time;
                hasSetDelay = true;
            }

            if (startSoundTime <= Time.time)
            {
                // With a voice present, PlaySound only redraws its clip, position, volume and
                // pitch, so it is started here.
                PlaySound();
                currentlyPlaying.Play();
                hasSetDelay = false;
            }
        }

        float timeDif = Time.time - lastTime;
        lastTime = Time.time;

        if (isFadingOut)
        {
            if (currentlyPlaying != null)
            {
                if (firstRunOnFadeOut)
                {
                    startFadeOutVolume = currentlyPlaying.volume;
                    firstRunOnFadeOut = false;
                }
                // A fadeOutTime of 2 from volume 0.8 removes 0.4 per second, reaching zero after 2
                // s.
                currentlyPlaying.volume -= timeDif*(1/fadeOutTime)*startFadeOutVolume;
                if (currentlyPlaying.volume <= 0)
                {
                    currentlyPlaying.Stop();
                    Destroy(currentlyPlaying.gameObject);
                    currentlyPlaying = null;
                    isFadingOut = false;
                    firstRunOnFadeOut = true;
                }
            }
        }
        else if (isFadingIn)
        {
            if (currentlyPlaying != null)
            {
                // Rises by the same proportional step and is clamped at the target volume.
                currentlyPlaying.volume += timeDif * (1 / fadeInTime) * endFadeInVolume;

                if (currentlyPlaying.volume >= endFadeInVolume)
                {
                    currentlyPlaying.volume = endFadeInVolume;
                    isFadingIn = false;
                }
            }
        }
    }

    public void SetVolume(float percent)
    {
        if (currentlyPlaying != null && percent == 0.0f)
        {
            Destroy(currentlyPlaying.gameObject);
        }
        else if ( currentlyPlaying == null && percent != 0.0f )
        {
            // With no voice, a non-zero volume clones the AudioSource found under the main camera;
            // PlaySound then configures that clone instead of spawning a new one.
            var camSound = Camera.main.GetComponentInChildren(typeof(AudioSource)) as AudioSource;
            currentlyPlaying = Instantiate(camSound, Camera.main.transform.position, Camera.main.transform.rotation) as AudioSource;
            PlaySound();
        }

        soundPercent = percent;

        // During a fade-in, the fade target already includes soundPercent, so the volume is left
        // alone.
        if (currentlyPlaying != null && !isFadingIn)
        {
            currentlyPlaying.volume = currentlyPlayingVolume*soundPercent;
        }
    }

    /// <summary>
    /// Without fadeOutOnStop the voice stops and is destroyed at once; otherwise Update fades it
    /// out and destroys it.
    /// </summary>
    public void StopSound()
    {
        if (!fadeOutOnStop)
        {
            if (currentlyPlaying != null)
            {
                currentlyPlaying.Stop();
                Destroy(currentlyPlaying.gameObject);
                currentlyPlaying = null;
            }
        }
        else
        {
            isFadingOut = true;
        }
    }

    public void PlaySound()
    {
        if (currentlyPlaying == null)
        {
            // A null sounds array or soundMuted means nothing is created.
            if (sounds != null && !soundMuted)
            {
                isFadingOut = false;
                AudioClip sound = sounds[UnityEngine.Random.Range(0, sounds.Length)];
                Vector3 audPos = calcPosition(soundMinDistance, soundMaxDistance, soundMinPanning, soundMaxPanning);
                float vol = calcRndVolume(soundMinVolume, soundMaxVolume);
                float pit = calcRndPitch(soundMinPitch, soundMaxPitch);

                placeAndPlaySound(sound, null, audPos, vol, pit);
            }
        }
        else
        {
            // An existing voice is reconfigured but not started here.
            AudioClip sound = sounds[UnityEngine.Random.Range(0, sounds.Length)];
            Vector3 audPos = calcPosition(soundMinDistance, soundMaxDistance, soundMinPanning, soundMaxPanning);
            float vol = calcRndVolume(soundMinVolume, soundMaxVolume);
            float pit = calcRndPitch(soundMinPitch, soundMaxPitch);

            UpdateAudioSourceInfo(sound, currentlyPlaying, audPos, vol, pit, false);
        }
    }

    /// <summary>
    /// Returns the camera position plus the offset: distance 2 at panning 90 lands 2 units in front
    /// of a level camera.
    /// </summary>
    Vector3 calcPosition( float minDistance, float maxDistance, float minPanning, float maxPanning )
    {
        Vector3 pos = Camera.main.transform.position;
        float randomDistance = minDistance + UnityEngine.Random.value*(maxDistance - minDistance);
        float randomPanning = minPanning + UnityEngine.Random.value*(maxPanning - minPanning);
        
        if (Camera.main != null)
        {
            Quaternion quat = Quaternion.AngleAxis(randomPanning, Vector3.up);
            Vector3 dir = quat*(Camera.main.transform.right*-1);

            pos = Camera.main.transform.position + dir*randomDistance;
        }

        return pos;
    }

    float calcRndVolume( float minVolume, float maxVolume )
    {
        return UnityEngine.Random.value*(maxVolume - minVolume) + minVolume;
    }

    float calcRndPitch( float p1, float p2 )
    {
        // Equal bounds return p1 without drawing a random value.
        return p1 != p2 ? UnityEngine.Random.Range(p1, p2) : p1;
    }

    void UpdateAudioSourceInfo( AudioClip sound, AudioSource audioSource, Vector3 audPos, float vol, float pit, bool fadein)
    {
        // A null source is ignored, which covers a voice that was never created.
        if (audioSource != null)
        {
            audioSource.clip = sound;
            audioSource.transform.position = audPos;
            if (fadein)
            {
                // A fade-in starts silent and targets the drawn volume times soundPercent.
                audioSource.volume = 0;
                isFadingIn = true;
                endFadeInVolume = vol*soundPercent;
            }
            else
            {
                audioSource.volume = vol*soundPercent;
            }
            currentlyPlayingVolume = vol;
            audioSource.pitch = pit;

        }
    }

    void placeAndPlaySound(AudioClip sound, AudioSource specificAudioSource, Vector3 audPos, float vol, float pit)
    {
        if (specificAudioSource == null)
        {
            // Create and play a new voice
            if (vol > 0.001f)
            {
                Transform voice = Instantiate(cloneObject, Camera.main.transform.position, Camera.main.transform.rotation) as Transform;
                // Parenting to the group means the voice is destroyed along with it.
                voice.parent = transform;
                specificAudioSource = voice.GetComponent<AudioSource>();

            }

            if (!isLooping)
            {
                if (specificAudioSource)
                {
                    // The lifetime is divided by pitch because higher pitch plays faster: a 2 s
                    // clip at pitch 2 lasts 1 s.
                    Destroy(specificAudioSource.gameObject, sound.length / pit);
                }
            }
            else
            {
                // Update starts this voice after the loop delay, because it is not playing yet.
                currentlyPlaying = specificAudioSource;
            }
            
        }

        UpdateAudioSourceInfo(sound, specificAudioSource, audPos, vol, pit, fadeInOnStart);

        // A looping voice is played by Update; a single one is played now
        if (!isLooping && specificAudioSource)
        {
            specificAudioSource.Play();
        }



    }
}
