/*
 * Draws a rage meter HUD in 800x600 layout units, with a face panel on top and a column of bars
 * beneath it. Update copies the adrenaline level, the fill fraction and the zapped flag from
 * ScoreSystem and MainCharAnimations, and steps two flashing counters. OnGUI reads that copied
 * state to pick the face and bar textures. Start must run before the first OnGUI, because it
 * derives the heights the layout depends on. Every rect goes through GUIScale.ScaledRect, so the
 * layout scales with the camera.
 */
using UnityEngine;

public class GUIRageMeter : MonoBehaviour {
	
	private float width = 80;
	private float width_face = 70;
	private float width_meterbar = 48;
	
	private float height_top;
	private float height_bottom;
	private float height_meterbar = 10;
	private float height_face;
	
	private float meterBarOffset = 1.5f;
	private float verticalSpan = 1;
	
	private int numberOfMeterBars;
	
	public int rage1Bars = 4;
	public int rage2Bars = 10;
	public int rage3Bars = 6;
	
	private int numberOfMeterBarsToRender;
	
	public float xOffset;
	public float yOffset;
	
	public Texture2D[] faceLevels = new Texture2D[3];
	
	public Texture2D faceBackground;
	public Texture2D meterBackground;
	public Texture2D[] meterLevels = new Texture2D[3];
	public Texture2D[] ZapperFace = new Texture2D[2];
	public Texture2D ZapperBar;
	
	private int currentRageLevel;
	private float currentRagePointsPct;
	private bool isGettingZapped;

	float zapperBarFlasherCounter;
	float zapperFaceFlasherCounter;
	bool zapperBarGoesUp = true;
	bool zapperFaceGoesUp = true;
	
	// Use this for initialization
	void Start () {
		// With the default counts there are 4 + 10 + 6 = 20 bars.
		numberOfMeterBars = rage1Bars + rage2Bars + rage3Bars;
		// Heights keep a fixed 1.45 aspect to the widths: the panel is 80 * 1.45 = 116 units tall
		// and the face is 70 * 1.45 = 101.5.
		height_top = width * 1.45f;
		height_face = width_face * 1.45f;
		// Reserves two bar slots more than the bar count; with the defaults that is (10 + 1.5) *
		// (20 + 2) = 253 units.
		height_bottom = (height_meterbar + meterBarOffset) * (numberOfMeterBars + 2);
	}
	
	// Update is called once per frame
	void Update () {
		// The level indexes faceLevels, which has three entries, so it is expected to be 0 to 2.
		currentRageLevel = (int)ScoreSystem.CurrentAdrenalineLevel;
		currentRagePointsPct = ScoreSystem.RageMeterValue;
		isGettingZapped = MainCharAnimations.IsGettingZapped();
		
		// Each counter bounces between 0 and its limit (0.06 s for bars, 0.08 s for the face) and
		// reverses when it passes either end; the direction flags give the flash phase that OnGUI
		// reads.
		if(zapperBarFlasherCounter < 0)
				zapperBarGoesUp = true;
			if(zapperBarFlasherCounter > 0.06f)
				zapperBarGoesUp = false;
			if(zapperFaceFlasherCounter < 0)
				zapperFaceGoesUp = true;
			if(zapperFaceFlasherCounter > 0.08f)
				zapperFaceGoesUp = false;
			
			if(zapperBarGoesUp)
				zapperBarFlasherCounter += Time.deltaTime;
			else
				zapperBarFlasherCounter -= Time.deltaTime;
			if(zapperFaceGoesUp)
				zapperFaceFlasherCounter += Time.deltaTime;
			else
				zapperFaceFlasherCounter -= Time.deltaTime;
	}
	
	void OnGUI () {
		//Draw face--background first
		GUI.DrawTexture(GUIScale.ScaledRect(xOffset, yOffset, width, height_top), faceBackground);
		// Centres the face in its panel: with widths 80 and 70, newX = xOffset + 5.
		float newX = xOffset + (width - width_face)/2;
		float newY = yOffset + (height_top - height_face)/2;
		//Draw face icon--foreground next
		if(!isGettingZapped)
			GUI.DrawTexture(GUIScale.ScaledRect(newX, newY, width_face, height_face), faceLevels[currentRageLevel]);
		else
		{
			if(zapperFaceGoesUp)
				GUI.DrawTexture(GUIScale.ScaledRect(newX, newY, width_face, height_face), ZapperFace[0]);
			else
				GUI.DrawTexture(GUIScale.ScaledRect(newX, newY, width_face, height_face), ZapperFace[1]);
		}
		
		//Draw meter background
		GUI.DrawTexture(GUIScale.ScaledRect(xOffset, yOffset + height_top + verticalSpan, width, height_bottom), meterBackground);
		
		// The count is cumulative: bars of lower levels stay full and only the current level's
		// bars scale with the fraction. For example, level 1 at 0.35 gives ceil(4 + 10 * 0.35) =
		// ceil(7.5) = 8 bars; any level above 1 takes the last branch.
		if(currentRageLevel == 0)
			numberOfMeterBarsToRender = Mathf.CeilToInt(rage1Bars * currentRagePointsPct);
		else if(currentRageLevel == 1)
			numberOfMeterBarsToRender = Mathf.CeilToInt(rage1Bars + rage2Bars * currentRagePointsPct);
		else
			numberOfMeterBarsToRender = Mathf.CeilToInt(rage1Bars + rage2Bars + rage3Bars * currentRagePointsPct);
			
		//draw meter bars
		newX = xOffset + (width - width_meterbar)/2;
		// Bar i's top edge sits (i + 1) slots above the background's bottom edge, so the bars fill
		// upward. With the defaults bar 1 starts two slots up and bar 20 ends one slot below the
		// top.
		newY = yOffset + height_top + verticalSpan + height_bottom - (height_meterbar + meterBarOffset);
		for(int i = 1; i <= numberOfMeterBarsToRender; ++i)
		{
			// While zapped, every visible bar shows ZapperBar during the rising half of the bar
			// counter, which makes the whole column flash.
			if(isGettingZapped && zapperBarGoesUp)
			{
				GUI.DrawTexture(GUIScale.ScaledRect(newX, newY - (i * (height_meterbar + meterBarOffset)), width_meterbar, height_meterbar), ZapperBar);
			}
			else 
			{
				// The colour follows the bar's position, not the current level: with the defaults
				// bars 1–4 use meterLevels[0], bars 5–14 use meterLevels[1] and the rest use
				// meterLevels[2].
				if(i <= rage1Bars)
				{
					GUI.DrawTexture(GUIScale.ScaledRect(newX, newY - (i * (height_meterbar + meterBarOffset)), width_meterbar, height_meterbar), meterLevels[0]);
				}
				else if(i <= rage1Bars + rage2Bars)
				{
					GUI.DrawTexture(GUIScale.ScaledRect(newX, newY - (i * (height_meterbar + meterBarOffset)), width_meterbar, height_meterbar), meterLevels[1]);
				}
				else
				{
					GUI.DrawTexture(GUIScale.ScaledRect(newX, newY - (i * (height_meterbar + meterBarOffset)), width_meterbar, height_meterbar), meterLevels[2]);
				}
			}
		}
	}
}
