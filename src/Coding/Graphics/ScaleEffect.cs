/*
 * Pulses the object's uniform scale between startScale and topScale at scaleSpeed units per
 * second. Play, called from Start, resets the scale to startScale and sets it growing.
 */
using UnityEngine;

// Derives from hit effect and scales an object in and out
public class ScaleEffect : HitEffect {

    public float scaleFactor = 1.0f;
    public float scaleSpeed = 1.0f;

    public float startScale = 1.0f;
    public float topScale = 2.0f;

    private bool scaleUp = true;

	void Start () {
        Camera cam = Camera.main ?? FindObjectOfType(typeof(Camera)) as Camera;
        Play(cam);
	}
	
	void Update () 
    {
        if (scaleUp)
        {
            scaleFactor += Time.deltaTime * scaleSpeed;
            // The direction flips only after a bound is passed, so the scale overshoots by up to
            // one frame's step. For example, at 1.99 with a step of 0.05 it reaches 2.04 before
            // shrinking.
            if (scaleFactor > topScale)
                scaleUp = false;
        }
        else
        {
            scaleFactor -= Time.deltaTime * scaleSpeed;
            if (scaleFactor < startScale)
                scaleUp = true;
        }
        transform.localScale = Vector3.one * scaleFactor;
	}

    public override void Play(Camera camera)
    {
        scaleFactor = startScale;
        scaleUp = true;
    }
}
