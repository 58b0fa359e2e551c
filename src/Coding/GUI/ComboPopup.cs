/*
 * Shows a "Combo bonus" text with the amount on the GUI camera for displayTime seconds, then hides
 * it. Calling ShowScore again restarts the countdown.
 */
using UnityEngine;

public class ComboPopup : MonoBehaviour {
	
	public TextMesh scoreText;
	public Material inactiveMaterial;
	public Material blinkOffMaterial;
	public Material blinkOnMaterial;
	
	public float displayTime = 2.0f;
	public int numberOfBlinks = 6;
	private float disappearCountdown;

	public Camera guiCam;
	
	void Start ()
	{
		GUIScale.Set(guiCam);
		// Parenting the popup to the GUI camera keeps it fixed on screen.
		transform.parent = guiCam.transform;
	
		Hide();
	}
	
	void Update () 
	{
		// Countdown to progress
		if (disappearCountdown > 0)
		{
			disappearCountdown -= Time.deltaTime;
			
			if (disappearCountdown <= 0)
			{
				disappearCountdown = 0;
				Hide();
			}
		}
	}

	public void Hide()
	{
		scoreText.gameObject.active = false;
	}
	
	public void ShowScore(string message, int amount)
	{
        scoreText.gameObject.active = true;
		scoreText.text = "Combo bonus\n" + amount;
		
		disappearCountdown = displayTime;
	}
	
}
