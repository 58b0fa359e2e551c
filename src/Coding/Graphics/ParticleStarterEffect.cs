using UnityEngine;

public class ParticleStarterEffect : HitEffect {

	// Use this for initialization
	void Start () {
        Camera cam = Camera.main ?? FindObjectOfType(typeof(Camera)) as Camera;
        Play(cam);
	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void Play(Camera camera)
    {
        // Requires a legacy particle emitter on the same object.
        particleEmitter.emit = true;
    }
}
