using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding a fixed pool of AudioSources. A source counts as free exactly when its
/// GameObject is inactive.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager instance;
	
	private AudioSource[] audioSourcePool;
	// Sources bound to an object follow it: as its children they would be destroyed with it
	private Dictionary<AudioSource, Transform> boundObjects = new Dictionary<AudioSource, Transform>();
	/// <summary>
	/// This caps how many sounds can play at once. Beyond it, new sounds are dropped with an error.
	/// </summary>
	public int soundsourcePoolSize = 40;
	
	public SoundGroup defaultSoundGroup;
	public SoundGroup zapperSpawnSoundgroup;
	
	public Transform soundSourceOriginal;
	
	// This sucks, BatesonLines need to be played after the source of points
	// has stopped playing... This one variable is to make sure only one bates-
	// on line is set up to be played, if many points sources are used at the
	// same time.
	private AudioSource batesonQueueSource;
	private int batesonNextIndex = -1;
	private SoundGroup batesonNextSoundGroup;
	
	// Use this for initialization
	void Start () {
		
		if (instance != null)
		{
			Debug.LogError("Two instances of SoundManager detected");
			Debug.Break();
		}
		else
		{
			instance = this;
		}
		
		// Create audioSource pool :
		audioSourcePool = new AudioSource[soundsourcePoolSize];
		
		// Add the soundsource Original
		audioSourcePool[0] = soundSourceOriginal.GetComponent<AudioSource>();
		// The original is slot 0 of the pool and is deactivated like the clones.
		audioSourcePool[0].gameObject.active = false;
		
		// Create new sources and parent to the original
		for (int i = 1; i < soundsourcePoolSize; i++)
		{
			Transform newTransform = (Transform)Instantiate(soundSourceOriginal);
			newTransform.parent = soundSourceOriginal.parent;
			
			audioSourcePool[i] = newTransform.GetComponent<AudioSource>();
			newTransform.gameObject.active = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Deactivate non-playing sounds
		Transform boundObject;
		foreach (AudioSource source in audioSourcePool)
		{
			// Finished sources are returned to the pool: reparented, deactivated and unbound.
			if (source.gameObject.active && !source.isPlaying) 
			{
				source.transform.parent = soundSourceOriginal.parent;
				source.gameObject.active = false;
				source.transform.position = transform.position;
				boundObjects.Remove(source);
			}
			else if (boundObjects.TryGetValue(source, out boundObject) && boundObject != null)
			{
				source.transform.position = boundObject.position;
			}
		}

		if (batesonQueueSource != null && batesonNextSoundGroup != null)
		{
			// The queued line plays once the comment has stopped. Clearing the group marks it as
			// done.
			if (!batesonQueueSource.isPlaying)
			{
				batesonQueueSource.clip = batesonNextSoundGroup.sounds[batesonNextIndex];
				batesonQueueSource.pitch = Random.Range(batesonNextSoundGroup.soundMinPitch, batesonNextSoundGroup.soundMaxPitch);
				batesonQueueSource.volume = Random.Range(batesonNextSoundGroup.soundMinVolume, batesonNextSoundGroup.soundMaxVolume);
				
				batesonQueueSource.Play();
				
				batesonNextSoundGroup = null;
			}
		}
	}
	
	public static SoundGroup DefaultSoundGroup
	{
		get
		{
			return instance.defaultSoundGroup;
		}
	}
	
	public static SoundGroup ZapperSpawnSoundGroup
	{
		get
		{
			return instance.zapperSpawnSoundgroup;
		}
	}
	
	private AudioSource GetNextFreeSource()
	{
		foreach (AudioSource source in audioSourcePool)
		{
			if (!source.gameObject.active)
			{
				source.gameObject.active = true;
				return source;
			}
		}
		
		Debug.LogError("Too few audiosources in the audiosourcepool!");
		// Callers get null when the pool is exhausted, and PlaySound then skips the sound.
		return null;
	}
	
	private void PlaySound(SoundGroup fromGroup, int index, Vector3 position, Transform bindToObject)
	{
		AudioSource source = GetNextFreeSource();
		
		if (source != null)
		{
			source.clip = fromGroup.sounds[index];
			source.pitch = Random.Range(fromGroup.soundMinPitch, fromGroup.soundMaxPitch);
			source.volume = Random.Range(fromGroup.soundMinVolume, fromGroup.soundMaxVolume);
			source.rolloffFactor = fromGroup.rolloffFactor;
					
			source.transform.position = position;
			if (bindToObject != null)
			{
				boundObjects[source] = bindToObject;
			}
					
			source.Play();
		}
	}
	
	public static void PlayRandomSound(SoundGroup fromGroup, Vector3 position, Transform bindToObject)
	{
		Debug.Log("this group is trying to play: "+fromGroup.name);
		if (fromGroup.sounds.Length == 0) 
		{
			Debug.LogError("Tried to play a random sound from empty soundgroup " + 
				fromGroup.gameObject.name);
			return;
		}
		
		int index = Random.Range(0, fromGroup.sounds.Length);
		
		instance.PlaySound(fromGroup, index, position, bindToObject);
	}
	
	public static void PlayRandomSound(SoundGroup[] fromGroup, Vector3 position, Transform bindToObject)
	{
		// An empty array is ignored silently, unlike an empty group, which logs an error.
		if (fromGroup.Length == 0) { return; }
		
		int indexGroup = Random.Range(0, fromGroup.Length);
		
		if (fromGroup[indexGroup].sounds.Length == 0) 
		{
			Debug.LogError("Tried to play a random sound from empty soundgroup " + 
				fromGroup[indexGroup].gameObject.name);
			return;
		}
		
		int index = Random.Range(0, fromGroup[indexGroup].sounds.Length);
		
		instance.PlaySound(fromGroup[indexGroup], index, position, bindToObject);
	}
	
	public static void PlaySpecificSound(SoundGroup fromGroup, int index, Vector3 position, Transform bindToObject)
	{
		if (index >= 0 && index < fromGroup.sounds.Length)
		{
			instance.PlaySound(fromGroup, index, position, bindToObject);
		}
		else 
		{
			Debug.LogError("Sound index out of bounds when trying to play sound at index " + 
				index+" of group "+fromGroup);
		}
	}

	// Yea, I need batessound to be played last, so this sucks...
	public static void PlayBatesonQueued(SoundGroup commentGroup, SoundGroup pointsGroup, int index) {
		// Both groups need to be set to do anything
		if (commentGroup == null || commentGroup.sounds.Length == 0) { return; }
		// The index must exist in pointsGroup, because Update plays it unchecked.
		if (pointsGroup == null || pointsGroup.sounds.Length < index+1) { return; }

		// Attach the AudioSource to the main camera - as the comment has
		// nothing to do with any world-object.
		if (instance.batesonQueueSource == null) {
			// A single source on the main camera is reused. A new call restarts the comment and
			// replaces any pending line.
			instance.batesonQueueSource = Camera.main.gameObject.AddComponent<AudioSource>();
		}
		
		// Play the one-time comment
		AudioSource source = instance.batesonQueueSource;
		source.clip = commentGroup.sounds[Random.Range(0, commentGroup.sounds.Length)];
		source.pitch = Random.Range(commentGroup.soundMinPitch, commentGroup.soundMaxPitch);
		source.volume = Random.Range(commentGroup.soundMinVolume, commentGroup.soundMaxVolume);
		source.Play();
		
		// Set this to play on the next frame (well, when commentlikely stops)
		instance.batesonNextSoundGroup = pointsGroup;
		instance.batesonNextIndex = index;
	}
}
