/*
 * Keeps the running score and an adrenaline meter that steps between levels, all reached through
 * static members that forward to the one instance set in Start, so none of them may be called
 * before that Start runs. Attacks report through CommitAttack, which applies a combo multiplier,
 * adds score, shows a popup and picks commentary sounds. OnObjectDamaged and OnObjectDestroyed add
 * score and adrenaline directly. Each frame Update drains adrenaline at the current level's rate,
 * and reaching zero drops one level. At the lowest level OutOfAdrenaline sets goEndGame, after
 * which Update only counts down to loading the game-over level. TransferScore hands the totals to
 * a ScoreTransfer object that outlives the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreSystem : MonoBehaviour {

    /// <summary>
    /// Set by the first Start; every static member dereferences it, so using them earlier throws a
    /// NullReferenceException.
    /// </summary>
    private static ScoreSystem instance; 
    /// <summary>
    /// When true, running out of adrenaline still zeroes the points but never starts the end-game
    /// countdown.
    /// </summary>
    public bool neverLose;
    public bool printDebugInfo = false;
    public TextMesh totalScoreTextmesh;
    /// <summary>
    /// Kept as a float so fractional multiplied points add up; the display and ScoreTransfer
    /// truncate it to an int.
    /// </summary>
    private float totalScore = 0;
    /// <summary>
    /// Summed from every CommitAttack and handed on by TransferScore.
    /// </summary>
    private int totalDestroyed = 0;
    /// <summary>
    /// Cast to int, it indexes the per-level arrays below, so each of them needs an entry for every
    /// level.
    /// </summary>
    private AdrenalineLevel currentAdrenalineLevel;
    private float adrenalinePoints;
    /// <summary>
    /// Displayed value that chases adrenalinePoints at ten times the decay step; RageMeterValue
    /// reads it, so the meter eases rather than jumps.
    /// </summary>
    private float shownAdrenalinePoints;
    /// <summary>
    /// Seconds left during which Level2 points are held below the level-up threshold. It is set to
    /// CoolDownForRageLevel3 when dropping into Level2 and counted down in Update; -1 means it has
    /// not been set yet.
    /// </summary>
    private float accessToLevel3Count = -1;
    public float CoolDownForRageLevel3 = 7;
    /// <summary>
    /// Points lost per second at each level, indexed by the level's int value.
    /// </summary>
    public float[] adrenalineDecreasePerSecond = {10, 10, 10};
    /// <summary>
    /// Per-level threshold: points strictly above it move up one level, and Start begins at half of
    /// it.
    /// </summary>
    public float[] adrenalinePointsPerRagelevel = {100,100,100};
    public AdrenalineLevel startingAdrenalineLevel;
    /// <summary>
    /// Entry n-1 applies to an attack hitting n objects, so 3 hits multiply by 1.2.
    /// </summary>
    public float[] comboMultipliers = { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.6f, 1.8f, 2f, 2.4f, 2.8f, 3.2f, 3.8f, 4.5f, 5f };
    /// <summary>
    /// Added per hit beyond the table: 16 hits with 14 entries give 5 + 2 × 0.1 = 5.2.
    /// </summary>
    public float additionalMuliplierPerHit = 0.1f;
    public float damageThreshold = 50;
    public float environmentWeightWhenCalculatingDamage = 100;
    public float totalScoreOnDamageMultiplier = 0.5f;
    public float bonusScoreOnDamageMultiplier = 0.5f;
    public float adrenalinePerDamagedObject = 1f;
    public float adrenalinePerDamagedObjectPunch = 1f;
    public float totalScoreOnDestroyedMultiplier = 0.5f;
    public float bonusScoreOnDestroyedMultiplier = 0.5f;
    public float adrenalinePerDestroyedObject = 5f;
    public float adrenalinePerDestroyedObjectPunch = 1f;
    /// <summary>
    /// Hit counts checked from the last entry down, so they must ascend; entry i selects
    /// batesonSoundGroups[i], which therefore needs at least as many entries.
    /// </summary>
    public int[] batesonTriggerLevels = { 10, 20, 50 };
    public SoundGroup[] batesonSoundGroups = new SoundGroup[3];
    public SoundGroup batesonPointSounds;
    /// <summary>
    /// Point totals checked from the last entry down; the matching index is also the clip index
    /// played from batesonPointSounds.
    /// </summary>
    public int[] batesonPointTriggerLevels = { 10000, 100000, 1000000 };
    public int numberOfBlinksOnCombo = 4;
    public int numberOfBlinksOnScore = 2;
    public float blinkSpeed = 8.0f;
    public float blinkThreshold = 0.8f;
    /// <summary>
    /// Raised to at least numberOfBlinksOnCombo or numberOfBlinksOnScore by the latest combo or
    /// score event.
    /// </summary>
    private float blinkValue = 4;
    public Material[] blinkMaterials = new Material[2];
    private float adrenalineDecayDelay = 0;
    public ComboPopup comboPopup;
    public Transform scoreTransferPrefab;
    public Camera guiCam;
    /// <summary>
    /// Set by OutOfAdrenaline; from then on Update does nothing but the countdown to the game-over
    /// level.
    /// </summary>
    public bool goEndGame;

	/// <summary>
	/// Seconds between running out of adrenaline and loading the game-over level.
	/// </summary>
	public float ZeroRageLifeTime = 1f;
	/// <summary>
	/// Refilled to ZeroRageLifeTime every frame that adrenaline stays above zero.
	/// </summary>
	private float ZeroRageLifeLeft = 1;
	/// <summary>
	/// Holds at most five messages, because DebugMessage drops the oldest once more than four are
	/// queued.
	/// </summary>
	private Queue<string> debugMessages = new Queue<string>(5);

    #region Properties

    public float TotalScore
    {
        get { return totalScore; }
        private set { totalScore = value; }
    }

    public static AdrenalineLevel CurrentAdrenalineLevel
    {
        get { return instance.currentAdrenalineLevel; }
        private set { instance.currentAdrenalineLevel = value; }
    }

    public static int RageLevelNumber
    {
        get { return (int)instance.currentAdrenalineLevel; }
    }

    public static float AdrenalinePoints
    {
        get { return instance.adrenalinePoints; }
        private set { instance.adrenalinePoints = value; }
    }

    /// <summary>
    /// Points as a fraction of the current level's threshold: 50 of 100 gives 0.5.
    /// </summary>
    public static float AdrenalinePointNormalized
    {
        get { return AdrenalinePoints / instance.adrenalinePointsPerRagelevel[(int)CurrentAdrenalineLevel]; }
    }

    /// <summary>
    /// Same ratio as AdrenalinePointNormalized but from the eased display value, which lags behind
    /// the real points.
    /// </summary>
    public static float RageMeterValue
    {
        get { return instance.shownAdrenalinePoints / instance.adrenalinePointsPerRagelevel[(int)CurrentAdrenalineLevel]; }
    }

    public static float DamageThreshold
    {
        get { return instance.damageThreshold; }
    }

    public static float EnvironmentWeightWhenCalculatingDamage
    {
        get { return instance.environmentWeightWhenCalculatingDamage; }
    }

    public static float BonusScoreOnDamageMultiplier
    {
        get { return instance.bonusScoreOnDamageMultiplier; }
    }

    public static float BonusScoreOnDestroyedMultiplier
    {
        get { return instance.bonusScoreOnDestroyedMultiplier; }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        // The first ScoreSystem to start becomes the instance. A later one logs an error and
        // pauses the editor, yet still initialises its own fields.
        if( instance == null )
        {
            instance = this;
        }
        else
        {
            Debug.LogError( "Multiple instances of scoresystem detected in the scene. There should only be one!" );
            Debug.Break();
        }

        currentAdrenalineLevel = startingAdrenalineLevel;
        // Starts halfway up the starting level, e.g. 50 with a threshold of 100.
        adrenalinePoints = adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel] * 0.5f;
        shownAdrenalinePoints = adrenalinePoints;

        // Parenting to the GUI camera keeps the score text fixed on screen.
        totalScoreTextmesh.transform.parent = guiCam.transform;
        totalScoreTextmesh.text = "0";

        blinkValue = numberOfBlinksOnCombo;
    }

    // Update is called once per frame
    void Update()
    {
		// Once the game is ending, decay and meter easing stop, and the level loads when
		// ZeroRageLifeLeft reaches zero.
		if(goEndGame){
			ZeroRageLifeLeft -= Time.deltaTime;
			if(ZeroRageLifeLeft <= 0){
                Application.LoadLevel((int)LevelIds.GameOverOutOfRage);
			}
			return;
		}
        GUIScale.Set(guiCam);

        // This frame's drain: 10 per second at 60 frames per second removes about 0.167.
        float timeToDecreaseBy = Time.deltaTime * adrenalineDecreasePerSecond[(int)currentAdrenalineLevel];
        adrenalinePoints = Mathf.Max(adrenalinePoints - timeToDecreaseBy, 0.0f);
        // Hitting zero drops a level, or ends the game at the lowest one; any frame above zero
        // refills the end-game timer.
        if (adrenalinePoints <= 0.0f)
        {
            DecreaseAdrenalineLevel();
        } else {
			ZeroRageLifeLeft = ZeroRageLifeTime;
		}

        // The shown value moves ten times the drain step toward the real one (about 1.67 in the
        // example above) and is clamped so it never overshoots.
        if (adrenalinePoints > shownAdrenalinePoints)
        {
            shownAdrenalinePoints = Mathf.Min(shownAdrenalinePoints + (timeToDecreaseBy * 10f), adrenalinePoints);
        }
        else if (adrenalinePoints < shownAdrenalinePoints)
        {
            shownAdrenalinePoints = Mathf.Max(shownAdrenalinePoints - (timeToDecreaseBy * 10f), adrenalinePoints);
        }

        // Counts the Level3 cooldown down; once it is at or below zero, Level2 gains are no longer
        // capped.
        if (accessToLevel3Count > 0.0f)
        {
            accessToLevel3Count -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Reached only from DecreaseAdrenalineLevel when no lower level exists.
    /// </summary>
    private void OutOfAdrenaline()
    {
        // Game over man!
        adrenalinePoints = 0.0f;

        if( !neverLose )
        {
            MainCharAnimations.SuspendEverything();
            PlayerSoundManager.GameOverFadeOut();
			goEndGame = true;
        }

    }

    /// <summary>
    /// Draws the debug overlay only when printDebugInfo is set.
    /// </summary>
    void OnGUI()
    {
        PrintDebugTexts();
    }

    /// <summary>
    /// Adds damage points scaled by totalScoreOnDamageMultiplier (100 becomes 50 at 0.5) with no
    /// combo multiplier. Adrenaline is granted for Punch or Throw, and any other attack type adds
    /// score only.
    /// </summary>
    public static void OnObjectDamaged(float points, AttackType attackType)
    {
        instance.AddScoreInternal(points * instance.totalScoreOnDamageMultiplier);

        switch (attackType)
        {
            case AttackType.Punch:
                instance.AddAdrenalineInternal(instance.adrenalinePerDamagedObjectPunch);
                break;
            case AttackType.Throw:
                instance.AddAdrenalineInternal(instance.adrenalinePerDamagedObject);
                break;
        }
    }

    /// <summary>
    /// Same flow as OnObjectDamaged but with the destruction multiplier and adrenaline amounts.
    /// </summary>
    public static void OnObjectDestroyed(float points, AttackType attackType)
    {
        instance.AddScoreInternal(points * instance.totalScoreOnDestroyedMultiplier);

        switch (attackType)
        {
            case AttackType.Punch:
                instance.AddAdrenalineInternal(instance.adrenalinePerDestroyedObjectPunch);
                break;
            case AttackType.Throw:
                instance.AddAdrenalineInternal(instance.adrenalinePerDestroyedObject);
                break;
        }
    }

    public static void AddAdrenaline(float amount)
    {
        instance.AddAdrenalineInternal(amount);
    }

    /// <summary>
    /// Unlike the per-frame drain, this snaps the shown value straight to the new points. Reaching
    /// zero drops a level exactly as decay does.
    /// </summary>
    public static void DecreaseAdrenaline(float amount)
    {
        instance.adrenalinePoints = Mathf.Max(instance.adrenalinePoints - amount, 0.0f);
        instance.shownAdrenalinePoints = instance.adrenalinePoints;
        if (instance.adrenalinePoints <= 0.0f)
        {
            instance.DecreaseAdrenalineLevel();
        }
    }

    /// <summary>
    /// Gains are ignored at Level3.
    /// </summary>
    public void AddAdrenalineInternal(float amount)
	{
		if(currentAdrenalineLevel == AdrenalineLevel.Level3){
			return;
		}
		// During the cooldown after leaving Level3, Level2 is held at threshold minus one, so the
		// strict check below cannot fire: at threshold 100, 95 + 10 stops at 99.
		if( currentAdrenalineLevel == AdrenalineLevel.Level2 && accessToLevel3Count > 0){
			if( adrenalinePoints + amount > (adrenalinePointsPerRagelevel[(int)AdrenalineLevel.Level2]-1)){
				adrenalinePoints = (adrenalinePointsPerRagelevel[(int)AdrenalineLevel.Level2]-1);
			} else {
				adrenalinePoints += amount;
			}
		} else {
			adrenalinePoints += amount;
		}
		
        // Strictly greater, so landing exactly on the threshold stays at the current level.
        if ( adrenalinePoints > adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel])
        {
            IncreaseAdrenalineLevel();
        }

    }

    /// <summary>
    /// Each step notifies PlayerSoundManager of the new level; the Level3 case only refills the
    /// points to the cap.
    /// </summary>
    private void IncreaseAdrenalineLevel()
    {
        switch (currentAdrenalineLevel)
        {
            case AdrenalineLevel.Level1:
                currentAdrenalineLevel = AdrenalineLevel.Level2;
                // Level2 starts low, at 1/15 of its threshold: 100 / 15 ≈ 6.67.
                adrenalinePoints = (adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel] / 15);
                shownAdrenalinePoints = adrenalinePoints;
                PlayerSoundManager.OnRageLevelChange(currentAdrenalineLevel);
                break;
            case AdrenalineLevel.Level2:
                currentAdrenalineLevel = AdrenalineLevel.Level3;
                // Level3 starts full while the shown value starts at 1/15, so the meter visibly
                // fills up.
                adrenalinePoints = adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel];
                shownAdrenalinePoints = (adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel] / 15);
                PlayerSoundManager.OnRageLevelChange(currentAdrenalineLevel);
                break;
            case AdrenalineLevel.Level3:
                adrenalinePoints = adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel];
                shownAdrenalinePoints = adrenalinePoints;
                // No more levels, cap it
                break;
        }
    }

    /// <summary>
    /// When the level's int value is above zero, it steps down one level; at zero or below the game
    /// runs out of adrenaline.
    /// </summary>
    private void DecreaseAdrenalineLevel()
    {
        // Whatever needs doing when your adrenalinepoints get below 0
        if ( (int)currentAdrenalineLevel > 0 )
        {
            currentAdrenalineLevel = (AdrenalineLevel)((int)currentAdrenalineLevel-1);
            if(currentAdrenalineLevel == AdrenalineLevel.Level2){
                // Entering Level2 from above starts the cooldown that blocks an immediate return
                // to Level3.
                accessToLevel3Count = CoolDownForRageLevel3;
            }
            // The lower level starts at 90% of its threshold, e.g. 90 of 100, giving time before
            // the next drop.
            adrenalinePoints = adrenalinePointsPerRagelevel[(int)currentAdrenalineLevel]*0.9f;
            shownAdrenalinePoints = adrenalinePoints;
            PlayerSoundManager.OnRageLevelChange(currentAdrenalineLevel);
        }
        else
        {
            OutOfAdrenaline();
        }
    }

    /// <summary>
    /// Logs the message and keeps it for the on-screen overlay.
    /// </summary>
    private void DebugMessage(string message)
    {
        Debug.Log(message);
        if (debugMessages.Count > 4)
            debugMessages.Dequeue();

        debugMessages.Enqueue(message);
    }

    public static void AddScore(float itempoints)
    {
        instance.AddScoreInternal(itempoints);
    }

    public void AddScoreInternal(float itempoints)
    {
        blinkValue = Mathf.Max(blinkValue, numberOfBlinksOnScore);

        totalScore += itempoints;
        // The n format adds group separators and two decimals. Cutting the last three characters
        // removes the separator and decimals, so 12345 becomes "12,345.00" and then "12,345".
        string localTotalScore = string.Format("{0:n}", (int)totalScore);
        localTotalScore = localTotalScore.Substring(0, (localTotalScore.Length - 3));
        totalScoreTextmesh.text = localTotalScore;
    }

    private void PrintDebugTexts()
    {
        if (printDebugInfo)
        {
            // Each label is drawn one labelHeight below the previous one; positions scale with
            // GUIScale while the width stays fixed at 400.
            float y = 0;
            float labelX = 50 * GUIScale.X;
            float labelHeight = 20 * GUIScale.Y;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "Press shift to add 5 adrenaline and Space to hit something");
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "AdrenalineLevel: " + currentAdrenalineLevel);
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "AdrenalinePoints: " + adrenalinePoints);
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "AdrenalineDecayDelay: " + adrenalineDecayDelay);
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "Total score: " + totalScore);
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "AdrenalineLevel: " + (int)currentAdrenalineLevel);
            y += labelHeight;
            y += labelHeight;

            GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), "Messages:");
            y += labelHeight;

            foreach (string message in debugMessages)
            {
                GUI.Label(new Rect(labelX, y + labelHeight, 400, labelHeight), message);
                y += labelHeight;
            }
        }
    }

    public static void DisplayDebugMessage(string message)
    {
        // Routes the text through the combo popup, passing -1 as the points argument.
        instance.comboPopup.ShowScore(message, -1);
    }

    public static void CommitAttack(int objectsDamaged, int objectsDestroyed, int points)
    {
        // Attacks with no points or no objects hit change nothing, not even the blink count.
        if (points <= 0)
            return; // Nothing to do here if the scor is lower than one and the game doesn't support negative points

        int itemCount = objectsDamaged + objectsDestroyed;
        if (itemCount <= 0)
            return; // There is no need to calculate anything if there where no objects hit

        instance.blinkValue = Mathf.Max(instance.blinkValue, instance.numberOfBlinksOnCombo);

        float multiplier = 1f;
        // Hit counts within the table use entry count-1: 3 hits give 1.2. Larger counts extend the
        // last entry by additionalMuliplierPerHit per extra hit.
        if (itemCount <= instance.comboMultipliers.Length)
        {
            multiplier = instance.comboMultipliers[itemCount - 1]; // We start count on 0
        }
        else
        {
            multiplier = instance.comboMultipliers[instance.comboMultipliers.Length - 1] + (itemCount - instance.comboMultipliers.Length) * instance.additionalMuliplierPerHit;
        }

        // e.g. 100 points at 3 hits gives 120.
        float finalPoints = points * multiplier;

        instance.comboPopup.ShowScore((objectsDamaged + objectsDestroyed) + "xHit", (int)finalPoints);

        // AddScore applies no further multiplier, so the popup and the score agree.
        AddScore(finalPoints);
        PlayerSoundManager.PointCollected();

        // Now lets do some line-based batesoning!  

		SoundGroup batesonSounds = null;
		// -1 means no point threshold was reached.
		int batesonPointLevel = -1;

		// Find out which level of batesoning we want to do
        for (int i = instance.batesonTriggerLevels.Length - 1; i >= 0; i--)
        {
			if (itemCount >= instance.batesonTriggerLevels[i])
			{
				batesonSounds = instance.batesonSoundGroups[i];
				break;
			}
		}
		
		// Find out if we want do do a scoreline
		for (int i = instance.batesonPointTriggerLevels.Length - 1; i >= 0; i--)
		{
			if (finalPoints >= instance.batesonPointTriggerLevels[i])
			{
				batesonPointLevel = i;
				break;
			}
		}

		// If both levels are reached, the hit comment plays first and PlayBatesonQueued holds the
		// points line until it ends. A hit comment alone plays at once, and a points line alone
		// plays its indexed clip.
		if(batesonSounds != null)
		{
			if(batesonPointLevel != -1){
	            SoundManager.PlayBatesonQueued(
					batesonSounds, 
					instance.batesonPointSounds, 
					batesonPointLevel);
			} else {
	            SoundManager.PlayRandomSound(
					batesonSounds, 
					Camera.main.transform.position,null);
			}
		}
		else if(batesonPointLevel != -1)
		{
			SoundManager.PlaySpecificSound(
				instance.batesonPointSounds, 
				batesonPointLevel, 
				Camera.main.transform.position, 
				null);
		}

        instance.totalDestroyed += objectsDestroyed;

        Debug.Log("Attack ended with " + objectsDamaged + " affected objects and " + objectsDestroyed + " objects destroyed for a total of " + finalPoints);
    }

    /// <summary>
    /// Call before the scene changes. The spawned object keeps the truncated score and the
    /// destroyed count across the load because of DontDestroyOnLoad.
    /// </summary>
    public static void TransferScore()
    {
        Transform pointTransferObject = Instantiate(instance.scoreTransferPrefab) as Transform;
        ScoreTransfer pointTransferScript = pointTransferObject.GetComponent<ScoreTransfer>();
        pointTransferScript.totalScore = (int)instance.totalScore;
        pointTransferScript.totalDestroyed = instance.totalDestroyed;
        DontDestroyOnLoad(pointTransferScript.gameObject);
    }

}
