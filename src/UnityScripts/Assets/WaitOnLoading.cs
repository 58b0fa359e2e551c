/*
 * Shows a loading screen while every level from the one after the current level up to the target
 * streams in, then waits for any key, or for autoProgress, before loading the target. Start and
 * each Update call CheckLoading, which updates currentProgress until it reaches 1 and then latches
 * isLoaded. OnGUI reads that state to draw either the progress screen, with a percentage and a bar
 * texture, or the done screen with the message for the chosen language. In the editor, progress is
 * simulated at half a unit per second, so the fake load takes about two seconds.
 */
using UnityEngine;

public class WaitOnLoading : MonoBehaviour {
	
	private bool    isLoaded = false;
	private float   currentProgress = 0.0f; // For a value between 0 and 1
	
	private float   fakeProgress = 0.0f;
	private bool    fakeLoading = false;
	
	public Texture2D loadingTexture;
	public Texture2D doneloadingTexture;
	public Texture2D [] progressTextures;
	public Vector2 progressPosition;
	public Vector2 progressSize;
	
	public LevelIds targetLevel;
	
	private int		startLevelNumber;
	private int		targetLevelNumber;
	private int		levelsToLoad;
	
	void Start()
    {
		fakeLoading = Application.isEditor;
		startLevelNumber = Application.loadedLevel;
		targetLevelNumber = (int) targetLevel;
		// This is the count of levels after the current one up to the target: with current level 1
		// and target 2 it is 1.
		levelsToLoad = targetLevelNumber-startLevelNumber;
		CheckLoading();
		
		if(Language.lang == LangValue.Danish)
		{
			doneMessage = doneMessageDA;	
		}
		else
		{
			doneMessage = doneMessageEN;
		}
    }
	
	public string doneMessageDA;
	public string doneMessageEN;
	private string doneMessage;
	
	void Update()
	{
		GUIScale.Set(Camera.main);
		CheckLoading();	
	}
	
	public GUIStyle loadingPercentStyle;
	public Vector2 loadingPercentPosition;
	private GUIContent percentElem = new GUIContent();
	
	public bool autoProgress;
	
	private void CheckLoading()
	{
		if(!isLoaded)
		{
			if(fakeLoading)
			{
				fakeProgress += Time.deltaTime*0.5f;
				currentProgress = fakeProgress;
			}
			else
			{
				float sum = 0;
        		// Averages the stream progress of levels startLevelNumber+1 through
        		// targetLevelNumber: levels at 1.0 and 0.5 give 0.75.
        		for (int i = startLevelNumber+1; i <= targetLevelNumber; i++)
				{
					sum += Application.GetStreamProgressForLevel(i);
				}
				currentProgress = sum/levelsToLoad;
			}
			
			// Clamping to 1 keeps the label at 100 and the bar index in range, and isLoaded then
			// stops any further progress updates.
			if(currentProgress >= 1.0f)
			{
				currentProgress = 1.0f;
				isLoaded = true;	
			}
		}
		else
		{
			if(Input.anyKeyDown || autoProgress)
			{
				Application.LoadLevel(targetLevelNumber);
			}
		}
	}
	
	void OnGUI() 
    {
		Rect backgroundRect = new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight);
		if(isLoaded)
		{
			GUI.DrawTexture(backgroundRect, doneloadingTexture);
			
		 	percentElem.text = doneMessage;
			Vector2 percentSize = loadingPercentStyle.CalcSize(percentElem);
			// The configured position is scaled and used as the label's bottom-right corner, since
			// the label's size is subtracted from it.
			Vector2 percentPosition = new Vector2(GUIScale.X*loadingPercentPosition.x-percentSize.x, GUIScale.Y*loadingPercentPosition.y-percentSize.y);
        	Rect percentRect = new Rect(percentPosition.x, percentPosition.y, percentSize.x, percentSize.y);
			GUI.Label(percentRect, percentElem, loadingPercentStyle);
		}
		else
		{
			GUI.DrawTexture(backgroundRect, loadingTexture);
			
			percentElem.text = string.Format("{0:0.00}%", (currentProgress*100));
			Vector2 percentSize = loadingPercentStyle.CalcSize(percentElem);
			Vector2 percentPosition = new Vector2(GUIScale.X*loadingPercentPosition.x-percentSize.x, GUIScale.Y*loadingPercentPosition.y-percentSize.y);
        	Rect percentRect = new Rect(percentPosition.x, percentPosition.y, percentSize.x, percentSize.y);
			GUI.Label(percentRect, percentElem, loadingPercentStyle);
			
			// Maps progress to a bar frame: with 10 textures, 0.37 gives index 3. A progress of
			// exactly 1 gives 10, so it is pulled back to the last index.
			int currentProgressTexture = (int) (currentProgress*progressTextures.Length);
			if(currentProgressTexture == progressTextures.Length)
			{
				currentProgressTexture --;
			}
			GUI.DrawTexture(
				GUIScale.ScaledRect(progressPosition.x, progressPosition.y, progressSize.x, progressSize.y),
				progressTextures[currentProgressTexture]
			);
			
		}
         
    }
}
