/*
 * Runs the home screen through immediate-mode GUI. Awake lays out button rectangles from
 * master-resolution coordinates. OnGUI, paused while any scene fade runs, draws whatever the
 * current menu state allows. The main-menu buttons start fades to other levels, open the store
 * panel, spawn the Facebook share dialog or open the rating page. The store state shows only a
 * close button, which returns to the main menu. It exposes a lazily found singleton that works the
 * same way as GameManager's.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour {

    private static HomeManager _instance = null;

    public static bool isActive
    {
        get
        {
            return _instance != null;
        }
    }

    public static HomeManager instance
    {
        get {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HomeManager)) as HomeManager;
                
                if (_instance == null)
                {
                    var gObject = new GameObject("_homemanager");
                    DontDestroyOnLoad(gObject);
                    _instance = gObject.AddComponent<HomeManager>();
                }
            }

            return _instance;
        }
    }
    
    private MenuState menuState;

    // Game objects
    public GUISkin guiSkin;
    public GameObject go;
    public GameObject openStoreObject;
    public GameObject shareFBAsk;
    public SceneFading sceneFading;

    private float ratioWidth = Screen.width / UConstant.MASTER_WIDTH;
    private float ratioHeight = Screen.height / UConstant.MASTER_HEIGHT;

    private Rect homeBtnPlayRect;
    private Rect homeBtnRankingRect;
    private Rect homeBtnFacebookRect;
    private Rect homeBtnRateRect;
    private Rect homeBtnOpenStoreRect;
    private Rect homeBtnOpenStoreClose;

    private float getScaleWidth(float w)
    {
        return w * ratioWidth;
    }

    private float getScaleHeight(float h)
    {
        return h * ratioHeight;
    }

    // Use this for initialization
    void Awake () {
        // This sets the frame-rate cap for the whole application, not just this scene.
        Application.targetFrameRate = 60;
        // x and y are scaled separately, but every height is scaled by the width ratio, so buttons
        // keep their authored aspect. The play button, for example, is a square 621.4 master units
        // wide.
        homeBtnPlayRect = new Rect(getScaleWidth(457.3f), getScaleHeight(1200f), getScaleWidth(621.4f), getScaleWidth(621.4f));
        homeBtnRankingRect = new Rect(getScaleWidth(-10f), getScaleHeight(1760f), getScaleWidth(409.5f), getScaleWidth(240.5f));
        homeBtnFacebookRect = new Rect(getScaleWidth(317.4f), getScaleHeight(1760f), getScaleWidth(456.3f), getScaleWidth(240.5f));
        homeBtnRateRect = new Rect(getScaleWidth(699.85f), getScaleHeight(1760f), getScaleWidth(421.20f), getScaleWidth(240.5f));
        homeBtnOpenStoreRect = new Rect(getScaleWidth(1093.25f), getScaleHeight(1760f), getScaleWidth(409.5f), getScaleWidth(240.5f));
        homeBtnOpenStoreClose = new Rect(getScaleWidth(664), getScaleHeight(1800), getScaleWidth(200), getScaleWidth(200));
    }

    void Start() {
        sceneFading = go.GetComponent<SceneFading>();
        // A negative index makes BeginFade fade the scene in without loading anything.
        sceneFading.BeginFade(-1);
    }

    public void SetMenuState(MenuState state)
    {
        this.menuState = state;
    }

    void OnGUI()
    {
        if (SceneFading.isFading)
        { 
            return;
        }

        GUI.skin = guiSkin;

        switch(menuState)
        {
            case MenuState.STATE_MAINMENU:
                {
                    OnGUIMainMenu();
                    break;
                }
            case MenuState.STATE_OPENSTORE:
                {
                    OnGUIOpenStore();
                    break;
                }
            case MenuState.STATE_SHAREFB:
                {
                    // Nothing is drawn in this state, so the main-menu buttons stay hidden while
                    // the share dialog is up. SetMenuState is the public way to change the state.
                    break;
                }
		}
    }

    private void OnGUIOpenStore()
    {
        // Buttons have empty labels because each GUIStyle supplies the artwork. Closing hides the
        // store panel before returning to the main menu.
        if(GUI.Button(homeBtnOpenStoreClose, string.Empty, guiSkin.GetStyle("RankingBtnClose")))
        {
            this.openStoreObject.SetActive(false);
            menuState = MenuState.STATE_MAINMENU;
        }
    }

    private void OnGUIMainMenu()
    {
        // The buttons are tested one after another in the same GUI pass, and each reacts
        // independently.
        if (GUI.Button(homeBtnPlayRect, string.Empty, guiSkin.GetStyle("HomeBtnPlay")))
        {
            // Level 1 is the game scene. Ranking below uses 2, the same index GameManager uses.
            sceneFading.BeginFade(1);
        }
 
        if (GUI.Button(homeBtnRankingRect, string.Empty, guiSkin.GetStyle("HomeBtnRanking")))
        {
            sceneFading.BeginFade(2);
        }

        if (GUI.Button(homeBtnFacebookRect, string.Empty, guiSkin.GetStyle("HomeBtnFacebook")))
        {
            GameObject go = (GameObject)Instantiate(shareFBAsk, Vector2.zero, Quaternion.identity);
            go.SetActive(true);  
            menuState = MenuState.STATE_SHAREFB;
        }

        if (GUI.Button(homeBtnOpenStoreRect, string.Empty, guiSkin.GetStyle("HomeBtnOpenStore")))
        {
            menuState = MenuState.STATE_OPENSTORE;
            openStoreObject.SetActive(true);
        }

        if (GUI.Button(homeBtnRateRect, string.Empty, guiSkin.GetStyle("HomeBtnRate")))
        {
            Application.OpenURL(UConstant.RATE_URL);
        }
    }
}
