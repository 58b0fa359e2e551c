/*
 * Runs the level's countdown. Each frame it lowers the time, shows it as minutes and seconds, and
 * plays instruction clips as their trigger seconds pass, picking Danish or English clips by
 * language. At zero it shows 00:00, suspends character animation and fades player sound. After
 * gameOverTimeOut more seconds, if progressOnTimeOut is set, it transfers the score and loads the
 * time-out game over level.
 */
using UnityEngine;

public class GUICountdown : MonoBehaviour {

    public int countdownInSeconds = 90;
	private float timeLeft = 90;
	public float gameOverTimeOut = 1;
	public bool progressOnTimeOut = true;
    public TextMesh timerTextmesh;
    public TextMesh gameOverText;
    private bool gameOver = false;
	private int minutes = 0;
	private int seconds = 0;
	
	public SoundGroup instructionsSoundGroup;
	public SoundGroup instructionsSoundGroupDK;
	public int[] instructions_triggerOnSeconds;
	private int currentInstruction = 0;
	
	void Start () 
    {
        timeLeft = countdownInSeconds;
        minutes = Mathf.FloorToInt(timeLeft / 60);
        seconds = Mathf.FloorToInt(timeLeft % 60F);
		
		if(instructionsSoundGroup.sounds.Length != instructions_triggerOnSeconds.Length)
		{
			Debug.LogError("Instruction count and trigger count does not match. Instruction count = " + instructionsSoundGroup.sounds.Length + ". Trigger count = " + instructions_triggerOnSeconds.Length);	
		}
		
		if(instructionsSoundGroupDK == null)
		{
			Debug.LogError("Using english sounds for danish version (on the timer)");
			// Falls back to the English clips, so Danish playback still has a group.
			instructionsSoundGroupDK = instructionsSoundGroup;
		}
    }
	
    public bool waitForGameOver = false;
	// Update is called once per frame
	void Update () 
    {
		if(waitForGameOver)
		{
			gameOverTimeOut -= Time.deltaTime;
			if(gameOverTimeOut <= 0 && progressOnTimeOut)
			{
				// Game end
                ScoreSystem.TransferScore();
                Application.LoadLevel((int)LevelIds.GameOverTimeOut);
			}
		}
        timeLeft -= Time.deltaTime;
        minutes = Mathf.FloorToInt(timeLeft / 60);
        seconds = Mathf.FloorToInt(timeLeft % 60F);
		
		float secondsPassed = countdownInSeconds - timeLeft;
		// A while loop lets several triggers passed in one frame all play in order, and index i
		// plays clip i. Triggers need ascending order, since a smaller value waits behind a larger
		// earlier one. For example, triggers {0, 10} at 12 seconds passed play both clips.
		while(currentInstruction < instructions_triggerOnSeconds.Length && instructions_triggerOnSeconds[currentInstruction] <= secondsPassed)
		{
			if(Language.lang == LangValue.Danish)
			{
				SoundManager.PlaySpecificSound(instructionsSoundGroupDK, currentInstruction, Camera.main.transform.position, Camera.main.transform);
			}
			else
			{
				SoundManager.PlaySpecificSound(instructionsSoundGroup, currentInstruction, Camera.main.transform.position, Camera.main.transform);
			}
			currentInstruction++;
		}
        if (timeLeft <= 0)
        {
            gameOver = true;
        }
        if (!gameOver)
        {
            // For example, 75.4 seconds shows as 01:15.
            timerTextmesh.text = string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds);
        }
        else
        {
            timerTextmesh.text = "00:00";
			waitForGameOver = true;
			MainCharAnimations.SuspendEverything();
			PlayerSoundManager.GameOverFadeOut();
        }
    }
}
