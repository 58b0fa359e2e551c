/*
 * Keeps the camera at a fixed offset above and behind the target, set once in Start. LateUpdate
 * only moves the camera, so the view angle never changes.
 */
using UnityEngine;

public class FixedCameraFollow : MonoBehaviour
{
    public Transform followObject;
    public float height = 5f;
    public float distanceFromPlayer = 3f;
    Vector3 toObject;

    // Use this for initialization
    void Start()
    {
        toObject = Vector3.forward * distanceFromPlayer + Vector3.up * -height;
        transform.position = followObject.position - toObject;
        transform.LookAt(followObject.position + Vector3.up * 2, Vector3.up);
    }

    // Update is called once per frame
    void LateUpdate ()
    {
        transform.position = followObject.position - toObject;
    }
}
