/*
 * Game-over sequence: a sound plays while background images advance on the timeDelays schedule,
 * then a localized final screen shows the score and destroyed count with a blinking object and
 * retry and quit buttons. Start pulls the totals from ScoreTransfer and destroys that carrier.
 * Update counts down to NextScreen, which on the last background sets isDone and fills the text
 * meshes. OnGUI draws the image currentState selects and, once done, buttons that load the game or
 * the credits.
 */
using UnityEngine;

public class StartGameOver : MonoBehaviour {
	
	private Rect fullScreenRect;
	
	public Texture2D[] backgrounds;
	
	public Texture2D lastBackground_Danish;
	public Texture2D lastBackground_English;

	private AudioSource audioSource;
	
	public float[] timeDelays;
	
	private int currentState;
	private float counter;
	private bool isDone;
	
	private int score;
	private int destroyed;
	
	public float blinkTime;
	private float blinkCountdown;
	
	public GameObject blinkingThingie;
	
	public string totalScoreTextDA;
	public string totalScoreTextEN;
	
	public string totalDestroyedTextDA;
	public string totalDestroyedTextEN;
	
	public TextMesh totalScoreTextmesh;
	public TextMesh totalScoreNumbermesh;
	public TextMesh totalDestroyedTextmesh;
	public TextMesh totalDestroyedNumbermesh;
	
	public Vector2 retryButtonPosition;
	public Vector2 retryButtonSize;
	
	public Vector2 quitButtonPosition;
	public Vector2 quitButtonSize;
	
	void Start() {
		// timeDelays is read for each background state, so it must have at least one more entry
		// than backgrounds.
		if (backgrounds.Length > timeDelays.Length - 1)
		{
			throw new System.ArgumentException("StartGameOver: Number of backgrounds must be 1 less of the number of delays.");
		}
		
		audioSource = gameObject.GetComponent<AudioSource>();
		if (audioSource == null)
		{
			throw new System.ArgumentNullException("StartGameOver: AudioSource missing!");
		}
		
		currentState = 0;
		counter = timeDelays[currentState];

		audioSource.Play();
		
		if (ScoreTransfer.instance != null)
		{
			score = ScoreTransfer.instance.totalScore;
			destroyed = ScoreTransfer.instance.totalDestroyed;
			
			// The totals are copied out before the carrier object is destroyed and its static
			// reference cleared.
			Destroy(ScoreTransfer.instance.gameObject);
			ScoreTransfer.instance = null;
		}
	}
	
	private void NextScreen()
	{
		if (currentState == backgrounds.Length - 1)
		{
			// Advancing past the last background makes currentState equal backgrounds.Length,
			// which OnGUI draws as the Danish or English final background.
			isDone = true;
			// Show the text stuff and finally the buttons and blinking text...
			currentState++;
			if (Language.lang == LangValue.Danish)
			{
				totalScoreTextmesh.text = totalScoreTextDA;
				totalDestroyedTextmesh.text = totalDestroyedTextDA;
			}
			else 
			{
				totalScoreTextmesh.text = totalScoreTextEN;
				totalDestroyedTextmesh.text = totalDestroyedTextEN;
			}
			
			string scoreStr = string.Format("{0:n}", score);
			
			// The "n" format adds two decimals, so 12345 becomes "12,345.00" in an English culture
			// and cutting the last three characters leaves "12,345".
			totalScoreNumbermesh.text = scoreStr.Substring(0, scoreStr.Length - 3);
			totalDestroyedNumbermesh.text = string.Format("{0:d}", destroyed);
		}
		else
		{
			currentState++;
			if (currentState < timeDelays.Length)
			{
				counter = timeDelays[currentState];
			}
		}
	}
	
	void Update() {
		if (!isDone)
		{
			counter -= Time.deltaTime;
			if (counter <= 0)
			{
				NextScreen();
			}
		}
		else
		{
			// blinkCountdown starts at zero, so the object toggles on the first done frame and
			// then every blinkTime seconds.
			blinkCountdown -= Time.deltaTime;
			if (blinkCountdown <= 0)
			{
				blinkCountdown = blinkTime;
				blinkingThingie.active = !blinkingThingie.active;
			}
		}
	}
	
	void OnGUI() {
        GUIScale.Set(Camera.main);
		fullScreenRect = new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight);
		if (currentState == backgrounds.Length)
		{
			if (Language.lang == LangValue.Danish)
			{
				GUI.DrawTexture(fullScreenRect, lastBackground_Danish);
			}
			else
			{
                GUI.DrawTexture(fullScreenRect, lastBackground_English);
			}
		}
		else if (currentState < backgrounds.Length)
		{
            GUI.DrawTexture(fullScreenRect, backgrounds[currentState]);
		}
		if (isDone)
		{
			if (GUI.Button(GUIScale.ScaledRect(retryButtonPosition.x, retryButtonPosition.y, retryButtonSize.x, retryButtonSize.y),"") )
			{
				Application.LoadLevel((int)LevelIds.InGame);
			}
			
			if (GUI.Button( GUIScale.ScaledRect(quitButtonPosition.x, quitButtonPosition.y, quitButtonSize.x, quitButtonSize.y),"") )
			{
				Application.LoadLevel((int)LevelIds.Credits);
			}
		}
	}
}
