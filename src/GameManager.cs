/*
 * Drives one play session as a state machine. SetGameState runs the entry actions for tutorial,
 * flying, death and game over. OnGUI draws or polls input for the current state, but only while no
 * scene fade is running. Other components reach it through the lazily found singleton: the player
 * reports death, FlashFade reports game over, and the game-over text asks for the score. At game
 * over it stores a new high score, may sync that score to Facebook, and picks between the share
 * and rate dialogs. It can also post a screenshot to the player's Facebook photos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class GameManager : MonoBehaviour {
    private static GameManager _instance;

    public static bool isActive
    {
        get
        {
            return _instance != null;
        }
    }

    public static GameManager instance
    {
        get {
            // A GameManager already in the scene is preferred. Only if none exists is an empty
            // persistent object created with a new component, and its inspector fields are then
            // unassigned.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;

                if (_instance == null)
                {
                    var gObject = new GameObject("_gamemanager");
                    DontDestroyOnLoad(gObject);
                    _instance = gObject.AddComponent<GameManager>();
                }
            }

            return _instance;
        }
    }

    private GameState gameState;

    // Variables for game objects
    public GameObject getReadyObject;
    public GameObject gameOverObject;
    public GameObject gameOverText;
    public GameObject rateGameAsk;
    public GameObject shareFBAsk;
    public PipesSpwaner pipesSpwaner;
    public GroundSpwaner groundSpwaner;
    public PlayerController playerController;
    public GUISkin guiSkin;
    public GameObject go;
    public SceneFading sceneFading;
    public SpriteFading getReadyFadeOut;
    public SpriteFading grayFadeIn;

    // Variables for game playing
    private float ratioWidth = Screen.width / UConstant.MASTER_WIDTH;
    private float ratioHeight = Screen.height / UConstant.MASTER_HEIGHT;
    private Rect flyingScoreRect;
    public GUIText bestText;
    private int highscore;
    private int wasRate;
    /// <summary>
    /// This field is static, so it keeps its value across scene reloads such as RestartGame. It
    /// counts game overs toward the rate-game prompt.
    /// </summary>
    private static int rateGameCount = 1;
    private GUIStyle styleScore;
    public static bool isOnDialog = false;

    private float getScaleWidth(float w)
    {
        return w * ratioWidth;
    }

    private float getScaleHeight(float h)
    {
        return h * ratioHeight;
    }

    void Awake()
    {
        // Positions are authored for the master resolution. The rect's height is scaled by the
        // width ratio too, which keeps the score box square at any aspect ratio.
        flyingScoreRect = new Rect(getScaleWidth(668), getScaleHeight(20), getScaleWidth(200), getScaleWidth(200));

        // Get hight score
        highscore = PlayerPrefs.GetInt("Highscore", 0);

        // Is rate game maybe
        wasRate = PlayerPrefs.GetInt("RateGame", 0);

        // GetStyle hands back the skin's own style object, so this font size applies wherever the
        // skin's Score style is used. The value 160 is the size at master width.
        styleScore = guiSkin.GetStyle("Score");
        styleScore.fontSize = Mathf.RoundToInt(160 * Screen.width / UConstant.MASTER_WIDTH);
    }

    // Use this for initialization
    void Start () {
        // The fade component is fetched from go, replacing any inspector value. BeginFade(-1)
        // fades the scene in without loading a level.
        sceneFading = go.GetComponent<SceneFading>();
        sceneFading.BeginFade(-1);

        SetGameState(GameState.STATE_TUTORIAL);

        // Init runs only when CheckInit reports that Facebook is not initialized, so reloading the
        // scene does not repeat it.
        if (!FBController.CheckInit())
        {
            FBController.Init(null, null);
        }
    }

    public void SetGameState(GameState gameState)
    {
        // A request to re-enter the current state is ignored, so entry actions run once per change
        // of state.
        if (this.gameState == gameState) return;

        this.gameState = gameState;

        switch (this.gameState)
        {
            case GameState.STATE_TUTORIAL:
                {
                    getReadyObject.SetActive(true);
                    break;
                }
            case GameState.STATE_FLYING:
                {
                    // Entering flight fades out the get-ready sprite, gives the player gravity and
                    // its first upward push, and starts the pipes. The ground already scrolls from
                    // its own Start.
                    getReadyFadeOut.BeginFade();
                    playerController.SetGravity(UConstant.BIRD_GRAVITY);
                    pipesSpwaner.SetScroll(true);
                    break;
                }
            case GameState.STATE_DEATH:
                {
                    // Only scrolling stops here. The player keeps falling until FlashFade reports
                    // game over.
                    pipesSpwaner.SetScroll(false);
                    groundSpwaner.SetScroll(false);
                    break;
                }
            case GameState.STATE_GAMEOVER:
                {
                    var score = playerController.curScore;

                    // Order matters here. setHighScore updates highscore before the best-score
                    // text reads it, and it may spawn the share dialog before the game-over panel
                    // appears.
                    grayFadeIn.BeginFade(true);

                    var isNewHighscore = this.setHighScore(score);

                    this.bestText.text = "Best score:      " + highscore;

                    ShowGameOver();

                    // The rate prompt appears only at the game over whose count equals
                    // RATE_GAME_COUNT, and only if the player has not rated. If that run set a new
                    // high score, the share dialog has already shown. In that case the decrement
                    // cancels the increment below, so the same count is tested again at the next
                    // game over.
                    if(this.wasRate == 0 && rateGameCount == UConstant.RATE_GAME_COUNT)
                    {
                        if (!isNewHighscore)
                        {
                            ShowRateGameAsk();
                        }
                        else
                        {
                            rateGameCount--;
                        }
                    }

                    rateGameCount++;
                    break;
                }
        }
    }

    void OnGUI()
    {
        // SceneFading.isFading is static, so any fade in progress suppresses drawing and input
        // here.
        if (SceneFading.isFading)
        {
            return;
        }

        GUI.skin = guiSkin;     

        switch(gameState)
        {
            case GameState.STATE_TUTORIAL:
                {
                    OnGUITutorial();
                    break;
                }
            case GameState.STATE_FLYING:
                {
                    OnGUIFlying();
                    break;
                }
            case GameState.STATE_GAMEOVER:
                {
                    
                    break;
                }
            case GameState.STATE_DEATH:
                {
                    break;
                }
        }
    }

    private void OnGUITutorial()
    {
        // Input is polled inside OnGUI, which can run several times per frame. The first Fire1
        // press starts flight, and the state guard in SetGameState makes the repeated passes
        // harmless.
        if (Input.GetButtonDown("Fire1"))
        {
            SetGameState(GameState.STATE_FLYING);
        }
    }

    private void OnGUIFlying()
    {
        GUI.Label(flyingScoreRect, playerController.curScore.ToString(), styleScore);
    }

    /// <summary>
    /// Returns true only for a score strictly above the stored best; a tie does not count. On a new
    /// best it saves the score, pushes it to Facebook when logged in, and opens the share dialog.
    /// </summary>
    private bool setHighScore(int score)
    {
        if (score > highscore)
        {
            highscore = score;
            PlayerPrefs.SetInt("Highscore", highscore);
            if (FB.IsLoggedIn)
            {
                FBController.GetMyScores(SetFBScore);
            }
            ShowShareFBAsk();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Callback for the score fetch. It rereads the stored high score and posts it when the player
    /// has no Facebook score yet, or when the first returned entry is lower. An error is only
    /// logged.
    /// </summary>
    private void SetFBScore(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            return;
        }

        FBUserList fbUserList = FBController.ScoreToFBUserList(result.Text);

        int hight_score = PlayerPrefs.GetInt("Highscore");

        //Check current user
        if (fbUserList.data.Count > 0)
        {
            var fbscore = fbUserList.data[0].score;
            if (hight_score > fbscore)
            {
                FBController.SetMyScores(hight_score.ToString(), null);
            }
        }
        else
        {
            FBController.SetMyScores(hight_score.ToString(), null);
        }
    }

    /// <summary>
    /// BeginFade with a non-negative index fades out and loads that build level. Index 0 is used
    /// for home and 2 for ranking, matching the home menu's buttons.
    /// </summary>
    public void LoadHomeLevel()
    {
        gameOverText.SetActive(false);
        sceneFading.BeginFade(0);
    }

	public void LoadRankingLevel ()
	{
        gameOverText.SetActive(false);
        sceneFading.BeginFade(2);
	}

    public void ShowShareFBAsk()
    {
        GameObject go = (GameObject)Instantiate(shareFBAsk, Vector2.zero, Quaternion.identity);
        go.SetActive(true);

        isOnDialog = true;
    }

    public void ShowRateGameAsk()
    {
        GameObject go = (GameObject)Instantiate(rateGameAsk, Vector2.zero, Quaternion.identity);
        go.SetActive(true);

        isOnDialog = true;
    }

    public void ShowGameOver()
    {
        GameObject go = (GameObject)Instantiate(gameOverObject, Vector2.zero, Quaternion.identity);
        go.SetActive(true);

        gameOverText.SetActive(true);
    }

    public int getScore()
    {
        return playerController.curScore;
    }

    /// <summary>
    /// Logs in with the publishing permission first when needed. The screenshot coroutine starts
    /// only after a login that succeeded; a failed one is just logged.
    /// </summary>
    public void ShareScreenshot()
    {
        if (!FB.IsLoggedIn)
        {
            FB.Login("email, publish_actions", delegate(FBResult result)
            {
                if (result.Error != null)
                {
                    Debug.Log(result.Error);
                }
                else if (!FB.IsLoggedIn)
                {
                    Debug.Log(result.Error);
                }
                else
                {
                    Debug.Log("Login was successful!");

                    //Go to Feed Screen
                    StartCoroutine(TakeScreenshot());
                }
            });
        }
        else {
            StartCoroutine(TakeScreenshot());
        }
    }

    System.Collections.IEnumerator TakeScreenshot()
    {
        // ReadPixels must run after rendering has finished, so the coroutine waits for the end of
        // the frame before capturing the whole screen.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        // Only the PNG bytes are needed from here on, so the texture is destroyed at once.
        Destroy(tex);

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "FattyDragon.png");
        wwwForm.AddField("message", "I'm an experts in training fatty dragon. Defeat me if you can :D");

        // The image and message are sent as a form to the player's photos through FB.API. Callback
        // only logs the response text.
        FB.API("me/photos", Facebook.HttpMethod.POST, Callback, wwwForm);
    }

    void Callback(FBResult result)
    {
        Debug.Log(result.Text);
    }
}
