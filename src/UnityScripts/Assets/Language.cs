/*
 * The first level draws a full-screen background with two unlabelled buttons placed through
 * GUIScale. Choosing one sets the static lang, which other scripts such as NameLister read, and
 * then loads the loading screen.
 */
using UnityEngine;

// The first level: choose the language, then go on to the loading screen
public class Language : MonoBehaviour {
	
	public static LangValue lang = LangValue.English;
	
	public Texture2D background;
	public Vector2 danishButtonPosition;
	public Vector2 danishButtonSize;
	public Vector2 englishButtonPosition;
	public Vector2 englishButtonSize;
	
	void Update ()
	{
		// GUIScale is set in Update so its scale is ready for the ScaledRect calls in OnGUI.
		GUIScale.Set(Camera.main);
	}
	
	void OnGUI()
	{
		// The background fills the camera's full pixel size, unscaled.
		GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), background);
		
		if(GUI.Button(GUIScale.ScaledRect(danishButtonPosition.x, danishButtonPosition.y, danishButtonSize.x, danishButtonSize.y), ""))
		{
			Choose(LangValue.Danish);
		}
		if(GUI.Button(GUIScale.ScaledRect(englishButtonPosition.x, englishButtonPosition.y, englishButtonSize.x, englishButtonSize.y), ""))
		{
			Choose(LangValue.English);
		}
	}
	
	private void Choose(LangValue value)
	{
		lang = value;
		Application.LoadLevel((int)LevelIds.WaitOnLoad);
	}
}
