/*
 * Shows a timed game-over slideshow, then retry and quit buttons. Update moves currentIndex on
 * after times[currentIndex] seconds, and stops at the last image of imagesDA. OnGUI draws the
 * Danish or English image at that index over the full camera, and the buttons appear once the
 * index reaches the last entry of times. imagesDA, imagesEN and times are read with the same
 * index, so they are kept the same length.
 */
using UnityEngine;

public class GameOverHandler : MonoBehaviour {
	
	public Texture2D[] imagesDA;
	public Texture2D[] imagesEN;
	public float[] times;
	private int currentIndex = 0;
	private float currentCounter = 0f;
	
	//application.camera.scaled pixels 
	public Vector2 retryButtonPosition;
	public Vector2 retryButtonSize;
	
	public Vector2 quitButtonPosition;
	public Vector2 quitButtonSize;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Rescaling every frame keeps the button rects matched to the current camera size.
		GUIScale.Set(Camera.main);
		
		// No advancing happens at the last image, so the index never passes imagesDA.Length - 1.
		if(currentIndex < imagesDA.Length - 1)
		{
			currentCounter += Time.deltaTime;
			if(currentCounter >= times[currentIndex])
			{
				currentIndex++;
				currentCounter = 0f;
			}
		}
	}
	
	void OnGUI()
	{
		if(Language.lang == LangValue.Danish){
		GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), imagesDA[currentIndex]);
		
		}else{
		GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), imagesEN[currentIndex]); 
		}
		
		if(currentIndex == times.Length-1)
		{
			//retry
			if(GUI.Button(GUIScale.ScaledRect(retryButtonPosition.x, retryButtonPosition.y, retryButtonSize.x, retryButtonSize.y), ""))
			{
				Application.LoadLevel((int)LevelIds.InGame);
			}
			//quit
			if(GUI.Button(GUIScale.ScaledRect(quitButtonPosition.x, quitButtonPosition.y, quitButtonSize.x, quitButtonSize.y), ""))
			{
				Application.LoadLevel((int)LevelIds.Credits);
			}
		}
	}
}
