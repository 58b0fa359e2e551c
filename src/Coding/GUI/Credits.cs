/*
 * Plays a language-specific credits screen: a background, a scrolling texture covered by a mask,
 * and back and close buttons. Start picks the Danish or English textures and button layout and
 * sizes the scroll from the texture. Update advances and wraps the scroll offset, and OnGUI draws
 * the layers in order. Escape or either button loads the minigame level.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	
	public Texture2D backgroundDanish;
	public Texture2D backgroundEnglish;
	public Texture2D maskDanish;
	public Texture2D maskEnglish;
	public Texture2D scrollingDanish;
	public Texture2D scrollingEnglish;
	
	private Texture2D bg;
	private Texture2D mask;
	private Texture2D scroller;
	private Vector2 scrollStartPosition;
	private Vector2 scrollTextureSize;
    private float scrollLength;
	
	public float scrollSpeed;
	public float scrollOffset;
	public Vector2 danishBackButtonPosition;
	public Vector2 danishBackButtonSize;
	public Vector2 englishBackButtonPosition;
	public Vector2 englishBackButtonSize;
	private Vector2 backButtonPosition;
	private Vector2 backButtonSize;
	
	public Vector2 closeButtonPosition;
	public Vector2 closeButtonSize;		
	public Texture2D closeButtonTexture;
	
	
	// Use this for initialization
	void Start () 
	{
		if(Language.lang == LangValue.Danish)
		{
			bg = backgroundDanish;
			mask = maskDanish;
			scroller = scrollingDanish;
			backButtonPosition = danishBackButtonPosition;
			backButtonSize = danishBackButtonSize;
		}
		else
		{
			bg = backgroundEnglish;
			mask = maskEnglish;
			scroller = scrollingEnglish;
			backButtonPosition = englishBackButtonPosition;
			backButtonSize = englishBackButtonSize;
		}
		
		scrollTextureSize = new Vector2(scroller.width, scroller.height);
		// Layout uses an 800 by 600 reference space, and the scroll starts centered horizontally
		// just below the bottom edge. For example, a 400-pixel-wide texture starts at x 200, y
		// 600.
		scrollStartPosition = new Vector2((800 - scroller.width) / 2f, 600);
		// Wrapping only after 600 plus the texture height lets the whole texture scroll past the
		// top before it restarts.
		scrollLength = 600 + scroller.height;
	}
	
	// Update is called once per frame
	void Update () 
	{
		GUIScale.Set(Camera.main);
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			EndCredits();	
		}
		
		// The offset is kept in screen pixels, so the speed is scaled by GUIScale.Y and the wrap
		// test below uses the same scale.
		scrollOffset += scrollSpeed * Time.deltaTime * GUIScale.Y;
		
		if(scrollOffset > scrollLength * GUIScale.Y)
		{
			scrollOffset = 0f;	
		}
	}
	
	private void EndCredits()
	{
		Application.LoadLevel((int)LevelIds.Minigame);	
	}
	
	void OnGUI()
	{
		Rect screenRect = new Rect(0,0,Camera.main.pixelWidth, Camera.main.pixelHeight);
		
		GUI.DrawTexture(screenRect, bg);
		
		Rect scroll = new Rect(
			GUIScale.X * scrollStartPosition.x,
			GUIScale.Y * scrollStartPosition.y - scrollOffset,
			GUIScale.X * scrollTextureSize.x,
			GUIScale.Y * scrollTextureSize.y
		);
		
		GUI.DrawTexture(scroll, scroller);
				
		// The mask is drawn last over the full screen, so it covers the scrolling layer.
		GUI.DrawTexture(screenRect, mask);
		
		if(
			GUI.Button(
				GUIScale.ScaledRect(backButtonPosition.x, backButtonPosition.y, backButtonSize.x, backButtonSize.y)
			, "")
		)
		{
			EndCredits();	
		}
		
		// close button
		GUI.DrawTexture(
			GUIScale.ScaledRect(
				closeButtonPosition.x,
				closeButtonPosition.y,
				closeButtonSize.x,
				closeButtonSize.y),
			closeButtonTexture);
		// The close button's texture is drawn first, and an invisible button over the same rect
		// handles the click.
		if(
			GUI.Button(
				GUIScale.ScaledRect(
					closeButtonPosition.x,
					closeButtonPosition.y,
					closeButtonSize.x,
					closeButtonSize.y
					),
					""
				)
			)
		{
			EndCredits();
		}
	}
	
}
