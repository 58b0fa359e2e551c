using UnityEngine;

// Basically the same as HitEffect but ignores to the camera
public class EndEffectByTime : HitEffect {
	
	public float endTime = 3f;
	private float curTime = 0.0f;
	// Use this for initialization
	void Start () {
		Camera cam = Camera.main ?? FindObjectOfType(typeof(Camera)) as Camera;
		Play(cam);
	}
	
	// Update is called once per frame
	void Update () {
		curTime += Time.deltaTime;
		if(curTime>=endTime)
		{
			// Deactivating also stops Update, so no further time is counted.
			gameObject.active = false;
		}
		Debug.Log(curTime);
	}
	
	/// <summary>
	/// Empty, so unlike other hit effects this one does not align with the camera.
	/// </summary>
	public override void Play(Camera camera)
	{
	}
}
