/*
 * A click-through fake computer sequence in which each MiniGameState value picks a full-screen
 * Danish or English image in OnGUI, with buttons or a progress bar drawn over it. Update handles
 * the timed transitions: a double-click on the start icon, a loading bar that completes on its
 * own, the blue-screen wait and the key press that loads the next level. NextState advances from
 * those. OnGUI advances directly with state += 1 when a button is clicked and plays its own click
 * and error sounds. A face overlay chosen through faceChanges is drawn on top of every screen.
 */
using UnityEngine;

public class StartMinigame : MonoBehaviour {
    
    /// <summary>
    /// Phases of the bar's motion; GrowLoadingbar steps through them in declaration order every
    /// half second, wrapping after decreasing.
    /// </summary>
    private enum LoadingbarState {
        increasing,
        freeze,
        jerkForward,
        jerkBackward,
        decreasing,
    };
    
    /// <summary>
    /// Cast to int to index backgrounds and backgroundsDK and to compare with faceChanges, so those
    /// arrays follow the enum's numeric order.
    /// </summary>
    private MiniGameState state;
	
    private Rect fullScreenRect;
	
    public Texture2D[] backgrounds;
    public Texture2D[] backgroundsDK;
    /// <summary>
    /// Thresholds in state numbers; OnGUI shows the overlay for the highest index whose threshold
    /// the current state has reached.
    /// </summary>
    public int[] faceChanges;
    public Texture2D[] faceOverlays;

    public Texture2D emptyTexture;
    public GUIStyle greyStyle;
    public GUIStyle buttonStyle;
    public GUIStyle emptyStyle;

    /// <summary>
    /// Counts clicks on the start icon; two clicks before iconCountDown runs out advance from
    /// Picture1.
    /// </summary>
    public int startIconClicked = 0;
    /// <summary>
    /// Reset to 0.5 seconds on each click; when it expires the click count drops to zero, so both
    /// clicks must fall within half a second of each other.
    /// </summary>
    public float iconCountDown = 0;

    // loading bar stuff
    private float loadingbarWidth = 0;
    private LoadingbarState loadingbarState = LoadingbarState.increasing;
    
    public Texture2D loadingbarTexture;
    public Texture2D progressBarTexture;
    private float loadingbarTimer;
	
    /// <summary>
    /// Set to 3 every frame in states Update does not list, so BSODwithWait always begins with a
    /// three-second wait.
    /// </summary>
    private float BSODCountDown = 0;
    public SoundGroup clickSounds;
    public SoundGroup errorSounds;
    public SoundGroup bsodSounds;

    public Vector2 creditButtonPosition;
    public Vector2 creditButtonSize;
    public Vector2 creditButtonPositionDK;
    public Vector2 creditButtonSizeDK;
	
    void Start()
    {
    }

    void Update()
    {
        switch (state) {
            case MiniGameState.Picture1:
                if (startIconClicked >= 2) {
                    NextState();
                } else if (iconCountDown > 0) {
                    iconCountDown -= Time.deltaTime;
                    if (iconCountDown <= 0) {
                        startIconClicked = 0;
                    }
                }
                break;
            case MiniGameState.Picture2:
                // Only this bar advances the state by itself once it reaches a width of 100.
                if (GrowLoadingbar(100)) {
                    NextState();
                }
                break;
            case MiniGameState.Picture5:
                // These bars only fill and stop at full width; leaving these screens takes a
                // button in OnGUI.
                GrowLoadingbar(250);
                break;
            case MiniGameState.Picture7:
                GrowLoadingbar(420);
                break;
            case MiniGameState.BSODwithWait:
                BSODCountDown -= Time.deltaTime;
                if (BSODCountDown <= 0) {
                    state = MiniGameState.BSODPressAnyKey;
                }
                break;
            case MiniGameState.BSODPressAnyKey:
                if (Input.anyKeyDown) {
                    Application.LoadLevel((int)LevelIds.WaitOnLoad2);
                }
                break;
            default:
                // Clearing the width in unlisted states such as Picture3, Picture4 and Picture6
                // means a bar reached from one of them starts empty.
                loadingbarWidth = 0;
                BSODCountDown = 3;
                break;
        }
    }

    // The bar grows by fits and starts, through the LoadingbarState steps; true when it is full
    private bool GrowLoadingbar(float fullWidth)
    {
        // loadingbarTimer starts at zero, so the first call already moves from increasing to
        // freeze.
        loadingbarTimer -= Time.deltaTime;
        if (loadingbarTimer <= 0) {
            loadingbarState = (LoadingbarState)(((int)loadingbarState + 1) % 5);
            loadingbarTimer = 0.5f;
        }

        // Over one 2.5 second cycle the width changes by 0.5 × (60 + 0 + 150 − 60 − 20) = 65
        // units, with pauses and backward jerks along the way; freeze changes nothing.
        switch (loadingbarState) {
            case LoadingbarState.increasing:
                loadingbarWidth += 60 * Time.deltaTime;
                break;
            case LoadingbarState.jerkForward:
                loadingbarWidth += 150 * Time.deltaTime;
                break;
            case LoadingbarState.jerkBackward:
                loadingbarWidth -= 60 * Time.deltaTime;
                break;
            case LoadingbarState.decreasing:
                loadingbarWidth -= 20 * Time.deltaTime;
                break;
        }
        // Clamped to 0..fullWidth, so the bar never goes negative and the result turns true once
        // it has hit exactly fullWidth.
        loadingbarWidth = Mathf.Min(Mathf.Max(loadingbarWidth, 0), fullWidth);
        return loadingbarWidth >= fullWidth;
    }

    private void NextState()
    {
        // Called only from Update, when leaving Picture1 or Picture2; a new state not named below
        // gets the error sound.
        state += 1;

        switch (state) {
            case MiniGameState.Picture1:
            case MiniGameState.Picture2:
            case MiniGameState.Picture5:
            case MiniGameState.Picture7:
                // No sound for these picures (they are essentially button one-offs)...
                break;
            case MiniGameState.BSODwithWait:
                SoundManager.PlayRandomSound(bsodSounds, Camera.main.transform.position, null);
                break;
            default:
                SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null); 
                break;
        }
    }
	
    private void OnGUI() {
        GUIScale.Set(Camera.main);
        fullScreenRect = new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight);
		
        if (Language.lang == LangValue.Danish) {
            // Both arrays need an entry for every state value reached, the blue-screen states
            // included.
            GUI.DrawTexture(fullScreenRect, backgroundsDK[(int) state]);
        } else {
            GUI.DrawTexture(fullScreenRect, backgrounds[(int) state]);
        }

        switch (state) {
            case MiniGameState.Picture1:
                // The icon button only counts clicks, so Update can require two quick ones before
                // advancing.
                if (GUI.Button(GUIScale.ScaledRect(68, 79, 98, 129), emptyTexture, greyStyle))
                {
                    startIconClicked++;
                    iconCountDown = 0.5f;
                }

                // The Danish layout places the credits button elsewhere, so position and size are
                // chosen by language.
                var creditPosition = (Language.lang == LangValue.Danish) ? creditButtonPositionDK : creditButtonPosition;
	            var creditSize = (Language.lang == LangValue.Danish) ? creditButtonSizeDK : creditButtonSize;
			
                if(GUI.Button(GUIScale.ScaledRect(creditPosition.x, creditPosition.y, creditSize.x, creditSize.y), "", greyStyle) )
                {
                    Application.LoadLevel((int)LevelIds.Credits);
                }
                break;
            case MiniGameState.Picture2:
                GUI.DrawTexture(GUIScale.ScaledRect(351, 359, loadingbarWidth, 5), loadingbarTexture);
                break;
            case MiniGameState.Picture3:
                if (GUI.Button(GUIScale.ScaledRect(555, 370, 110, 30), emptyTexture, buttonStyle)) {
                    // Button screens advance without NextState, so each plays its own click and
                    // error sounds here.
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture4:
                if (GUI.Button(GUIScale.ScaledRect(433, 363, 110, 30), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture5:
                GUI.DrawTexture(GUIScale.ScaledRect(274, 320, loadingbarWidth, 30), progressBarTexture);
                if (GUI.Button(GUIScale.ScaledRect(480, 392, 100, 28), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                if (GUI.Button(GUIScale.ScaledRect(594, 392, 100, 28), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture6:
                if (GUI.Button(GUIScale.ScaledRect(425, 358, 110, 30), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                }
                // Either button advances the same way; only the drawn style differs.
                if (GUI.Button(GUIScale.ScaledRect(550, 358, 100, 30), emptyTexture, emptyStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture7:
                GUI.DrawTexture(GUIScale.ScaledRect(199, 411, loadingbarWidth, 29), progressBarTexture);
                if (GUI.Button(GUIScale.ScaledRect(405, 483, 100, 28), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                if (GUI.Button(GUIScale.ScaledRect(519, 483, 100, 28), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture8:
                if (GUI.Button(GUIScale.ScaledRect(461, 446, 110, 30), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture9:
                if (GUI.Button(GUIScale.ScaledRect(460, 339, 110, 30), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture10:
                if (GUI.Button(GUIScale.ScaledRect(318, 406, 110, 30), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                if (GUI.Button(GUIScale.ScaledRect(455, 406, 110, 32), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                if (GUI.Button(GUIScale.ScaledRect(586, 406, 110, 32), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture11:
                if (GUI.Button(GUIScale.ScaledRect(463, 378, 110, 32), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    SoundManager.PlayRandomSound(errorSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.Picture12:
                if (GUI.Button(GUIScale.ScaledRect(555, 466, 110, 32), emptyTexture, buttonStyle)) {
                    state += 1;
                    SoundManager.PlayRandomSound(clickSounds, Camera.main.transform.position, null);
                    // The last button plays the blue-screen sound on the click itself.
                    SoundManager.PlayRandomSound(bsodSounds, Camera.main.transform.position, null);
                }
                break;
            case MiniGameState.BSODwithWait:
                break;
        }

        int faceToShow = -1;
        // Scanning from the end picks the highest index whose threshold is at or below the state;
        // with faceChanges {3, 7} and state 5 it picks index 0, and with state 2 no overlay is
        // drawn.
        for (var i = faceChanges.Length-1; i>=0; i--) {
            if ((int)state >= faceChanges[i]) {
                faceToShow = i;
                break;
            }
        }

        if(faceToShow >= 0) {
            // Drawn last so it covers the screen image and buttons across the full camera rect.
            GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), faceOverlays[faceToShow]);
        }


    }
}
