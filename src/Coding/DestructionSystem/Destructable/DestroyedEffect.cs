using UnityEngine;

// Place this script on a prefab which has destroy effects (like exploding parts)
// Effect is triggered when an item has been destroyed
public abstract class DestroyedEffect : MonoBehaviour
{
    /// <summary>
    /// Called by DynamicItem when the item dies, after its GameObject is deactivated.
    /// </summary>
    public abstract void OnDestroyed(Vector3 contactPoint, Vector3 normal, Vector3 relativeVelocity);
}
