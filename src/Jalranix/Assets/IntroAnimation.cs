/*
 * Plays an intro. Start attaches the main camera to cameraHandle, so animating the handle moves
 * the camera. After a 1 s delay Update starts the audio and the animation. Once the animation
 * stops, OnGUI draws the splash, and the next Update loads the next level by build index.
 */
using UnityEngine;

public class IntroAnimation : MonoBehaviour {
	
	private bool showSplash = false;
	public Texture2D splashScreen;
	
	public Animation theAnimation;
	
	public GameObject cameraHandle;
	public Camera mainCamera;
	
	bool animationstarted = false;
	float animationCountDown = 1;
	
	// Use this for initialization
	void Start () {
		
		if(mainCamera == null || theAnimation == null || cameraHandle == null || splashScreen == null)
		{
			// Debug.Break pauses the editor; Start itself carries on to the lines below.
			Debug.LogError("Not all properties assigned on the IntroAnimation gameObject. Check that Main camera, splascreen texture, camera handle and animation are assigned!");
			Debug.Break();
		}
		
		mainCamera.transform.parent = cameraHandle.transform;
		// The camera sits at the handle's origin, turned -90 degrees about Y relative to the
		// handle, at unit scale.
		mainCamera.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.up);
		mainCamera.transform.localPosition = Vector3.zero;
		mainCamera.transform.localScale = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
		if(animationCountDown > 0)
		{
			animationCountDown -= Time.deltaTime;
			if(animationCountDown <= 0)
			{
				audio.Play();
				theAnimation.Play();
				animationstarted = true;
			}
		}
		
		// showSplash is checked before it is set, so the load happens one frame after the
		// animation ends; that gives OnGUI one frame to draw the splash.
		if(showSplash)
			Application.LoadLevel(Application.loadedLevel+1);
		
		if(!theAnimation.isPlaying && animationstarted)
			showSplash = true;
	}
	
	void OnGUI()
	{
		if(showSplash)
		{
			GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), splashScreen);
		}
	}
}
