using UnityEngine;

// Stops all child emitters on start and fires them when the item is destroyed
// It also moves the emitters away from the object when the effect is fired
public class Glasspane : DestroyedEffect 
{
    public SoundGroup breakSound;
    private ParticleEmitter[] emitters;
    public float bashDirectionScale = 3f;

    void Start()
    {
 
        emitters = GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter emitter in emitters)
        {
            emitter.emit = false;
        }
    }

    public override void OnDestroyed(Vector3 contactPoint, Vector3 normal, Vector3 relativeVelocity)
    {
        foreach (ParticleEmitter emitter in emitters)
        {
            emitter.emit = true;
            // Unparented so the particles outlive the item when its GameObject is destroyed.
            emitter.transform.parent = null;
            // Particles move against the contact normal, e.g. normal (0, 0, 1) with scale 3 gives
            // (0, 0, -3).
            emitter.worldVelocity = -normal * bashDirectionScale;
        }
        // Requires a Renderer on this object.
        GetComponent<Renderer>().enabled = false;

        if (breakSound != null)
        {
            SoundManager.PlayRandomSound(breakSound, transform.position, null);
        }
    }
}
