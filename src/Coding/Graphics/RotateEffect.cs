using UnityEngine;

// Derives from hit effect and rotates an object around the Z axis and lets the
// camera determine the look rotation.
public class RotateEffect : HitEffect
{
    public bool clockwise = true;
    /// <summary>
    /// Degrees per second, e.g. 90 is a quarter turn each second.
    /// </summary>
    public float speed = 90.0f;

	// Use this for initialization
	void Start () {
        Camera cam = Camera.main ?? FindObjectOfType(typeof(Camera)) as Camera;
        Play(cam);
	}
	
	// Update is called once per frame
	void Update () {
        if (!clockwise)
        {
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
        else
        {
            transform.Rotate(Vector3.forward, -speed * Time.deltaTime);
        }
	}

    public override void Play(Camera camera)
    {
        // Aligned once with the camera. Update then spins about local Z, so it keeps facing the
        // view while turning.
        transform.rotation = camera.transform.rotation;
    }
}
