using UnityEngine;

// Base class for effects that are played relative to a camera
public abstract class HitEffect : MonoBehaviour 
{
    /// <summary>
    /// Subclasses call this from Start with Camera.main or, failing that, the first camera found.
    /// </summary>
    public abstract void Play(Camera camera);
}
