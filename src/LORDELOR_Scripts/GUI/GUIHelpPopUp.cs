using UnityEngine;

// Displays a help texture until HelpVisibleInSeconds reaches 0
public class GUIHelpPopUp : MonoBehaviour {
	
	public Texture2D HelpImage;
	public float HelpVisibleInSeconds = 10;
	
	//Coords for the sign
	public float x = 100;
	public float y = 480;
	
	// Update is called once per frame
	void Update () {
		if(HelpVisibleInSeconds > 0)
		{
			HelpVisibleInSeconds -= Time.deltaTime;	
		}
	}

	// Draw the GUI
	void OnGUI () {
		
		if(HelpVisibleInSeconds > 0)
		{
			// Drawn at half the texture's size, at x, y scaled by GUIScale.
			GUI.DrawTexture (GUIScale.ScaledRect(x, y, HelpImage.width*0.5f, HelpImage.height*0.5f), HelpImage);	
		}
		
	}
}
