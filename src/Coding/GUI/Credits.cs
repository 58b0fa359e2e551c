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
	private Vector2 scrollTextureSixe;
    private float scrollLength;
	
	public float scrollSpeed;
	public float scrollOffset;
	public Vector2 danishBackButtonPosition;
	public Vector2 danishBackButtonSize;
	public Vector2 englishBackButtonPosition;
	public Vector2 englishBackButtonSize;
	private Vector2 bbPos;
	private Vector2 bbSize;
	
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
			bbPos = danishBackButtonPosition;
			bbSize = danishBackButtonSize;
		}
		else
		{
			bg = backgroundEnglish;
			mask = maskEnglish;
			scroller = scrollingEnglish;
			bbPos = englishBackButtonPosition;
			bbSize = englishBackButtonSize;
		}
		
		scrollTextureSixe = new Vector2(scroller.width, scroller.height);
		scrollStartPosition = new Vector2((800 - scroller.width) / 2f, 600);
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
		Rect scrn = new Rect(0,0,Camera.main.pixelWidth, Camera.main.pixelHeight);
		
		GUI.DrawTexture(scrn, bg);
		
		Rect scroll = new Rect(
			GUIScale.X * scrollStartPosition.x,
			GUIScale.Y * scrollStartPosition.y - scrollOffset,
			GUIScale.X * scrollTextureSixe.x,
			GUIScale.Y * scrollTextureSixe.y
		);
		
		GUI.DrawTexture(scroll, scroller);
				
		GUI.DrawTexture(scrn, mask);
		
		if(
			GUI.Button(
				GUIScale.ScaledRect(bbPos.x, bbPos.y, bbSize.x, bbSize.y)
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
