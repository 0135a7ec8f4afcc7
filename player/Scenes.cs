/*
 * Builds each level in code as a callback that the engine runs inside LoadLevel, while new scripts
 * are still asleep, so every builder can assign inspector fields before any Awake, OnEnable or
 * Start runs. Once the builder returns, LoadLevel wakes only the root objects it made. Objects
 * made under inactive parents, Prefabs() above all, stay asleep and out of Engine.Active(). Object
 * names matter to the host, since Player's click command finds sprite buttons with GameObject.Find
 * and OnGUI buttons by their GUIStyle name.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The three levels, built in code from the game's scripts as the editor's scenes would hold them:
/// every inspector field wired, blank placeholder art, prefabs under an inactive holder.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The order of registration fixes the level indices: Home is 0, Game is 1 and Ranking is
        // 2. Player.Start loads index 0, so the game opens on Home.
        Engine.AddLevel("Home", Home);
        Engine.AddLevel("Game", Game);
        Engine.AddLevel("Ranking", Ranking);
    }

    static void Home()
    {
        var home = Make("HomeManager").AddComponent<HomeManager>();
        home.guiSkin = Skin();
        home.go = Fade();
        home.openStoreObject = Sprite("OpenStore", null);
        // Made inactive at build time, so LoadLevel's Wake skips it and its scripts sleep until
        // something activates it.
        home.openStoreObject.SetActive(false);
        home.shareFBAsk = Dialog("ShareFBAsk");
        // A button's object name is also what the host's "click" command looks up, but
        // GameObject.Find reaches it only while its dialog is active.
        Button<HomeShareFBOKButton>("HomeShareFBOKButton", home.shareFBAsk, true);
        Button<HomeCancelButton>("HomeCancelButton", home.shareFBAsk, true);
        Sprite("Logo", null).AddComponent<LogoController>();
        Make("AdmobAdListener").AddComponent<AdmobAdListener>();
    }

    static void Game()
    {
        var game = Make("GameManager").AddComponent<GameManager>();
        game.guiSkin = Skin();
        game.go = Fade();
        game.getReadyObject = Sprite("GetReady", null);
        game.getReadyFadeOut = game.getReadyObject.AddComponent<SpriteFading>();
        game.grayFadeIn = Sprite("GrayOverlay", null).AddComponent<SpriteFading>();
        game.grayFadeIn.gameObject.SetActive(false);

        game.gameOverText = Make("GameOverText", null, 0.5f, 0.55f);
        game.gameOverText.AddComponent<GUIText>();
        var animator = game.gameOverText.AddComponent<Animator>();
        // Each frame, the engine sends the message named "end" to this object's scripts once the
        // animator reports it is due.
        animator.eventName = "end";
        animator.eventTime = 0.5f;
        // The handler is given the ScoreCounter that sits on the same object.
        game.gameOverText.AddComponent<GameoverTextEventHanler>().scoreCounter = game.gameOverText.AddComponent<ScoreCounter>();
        game.gameOverText.SetActive(false);
        var best = Make("BestText", null, 0.5f, 0.45f);
        game.bestText = best.AddComponent<GUIText>();
        best.AddComponent<BestScoreTextController>();

        game.gameOverObject = Dialog("GameOver");
        Button<ReplayButton>("ReplayButton", game.gameOverObject, false);
        Button<HomeButton>("HomeButton", game.gameOverObject, false);
        Button<RankingButton>("RankingButton", game.gameOverObject, false);
        Button<ShareButton>("ShareButton", game.gameOverObject, false);
        Button<RateGameButton>("RateGameButton", game.gameOverObject, false);
        game.rateGameAsk = Dialog("RateGameAsk");
        Button<RateGameOKButton>("RateGameOKButton", game.rateGameAsk, true);
        Button<CancelButton>("CancelButton", game.rateGameAsk, true);
        game.shareFBAsk = Dialog("ShareFBAsk");
        Button<ShareFBOKButton>("ShareFBOKButton", game.shareFBAsk, true);
        Button<CancelButton>("CancelButton", game.shareFBAsk, true);

        var shake = Make("CameraShake");
        // Disabled, so Frame's animator pass skips it and sends no event from this object.
        shake.AddComponent<Animator>().enabled = false;
        var flash = Make("Flash").AddComponent<FlashFade>();
        // The camera is a child of CameraShake, so it sits under the object whose animator is
        // switched off above.
        flash.cam = Make("Main Camera", shake.transform);
        flash.guitexture = flash.gameObject.AddComponent<GUITexture>();
        flash.guitexture.color = new Color(1, 1, 1, 1);
        // The chained assignment sets FlashFade.enabled to false first, then the GUITexture's
        // enabled flag, so both start off.
        flash.guitexture.enabled = flash.enabled = false;

        var dragon = Sprite("Dragon", null, -2, 0.5f);
        dragon.AddComponent<Animator>();
        // With gravityScale 0, Physics takes off 9.81 × 0 × 0.02 = 0 from velocity.y each fixed
        // step, so the dragon moves only by the velocity its scripts give it.
        dragon.AddComponent<Rigidbody2D>().gravityScale = 0;
        // Physics checks contacts only for a body that has its own enabled Collider2D, so without
        // this the dragon would never get trigger or collision messages.
        dragon.AddComponent<Collider2D>();
        game.playerController = dragon.AddComponent<PlayerController>();
        game.playerController.go = flash.gameObject;

        game.pipesSpwaner = Make("Pipes").AddComponent<PipesSpwaner>();
        game.pipesSpwaner.obstacleObjects = new GameObject[7];
        for (int type = 0; type < 7; type++)
        {
            // Each of the seven obstacle types is a prefab under the inactive holder.
            var obstacle = game.pipesSpwaner.obstacleObjects[type] = Make("Obstacle" + type, Prefabs());
            Box(Sprite("Top", obstacle.transform, 0, 7), 1.5f, 10);
            // If the boxes are centred on their objects, the 10-unit boxes at y = 7 and y = -7
            // span 2..12 and -12..-2, which leaves a 4-unit opening that matches the Gap trigger's
            // height.
            Box(Sprite("Bottom", obstacle.transform, 0, -7), 1.5f, 10);
            var gap = Box(Make("Gap", obstacle.transform), 0.5f, 4);
            // Because this collider is a trigger, the engine sends the dragon OnTriggerEnter2D on
            // entering it, not OnCollisionEnter2D.
            gap.isTrigger = true;
            gap.tag = "ScoreTrigger";
        }
        game.groundSpwaner = Make("Grounds").AddComponent<GroundSpwaner>();
        game.groundSpwaner.groundObject = Make("Ground", Prefabs());
        Box(Sprite("GroundBox", game.groundSpwaner.groundObject.transform, 0, -8), 30.68f, 5);

        var sounds = Make("SoundManager").AddComponent<SoundManager>();
        // Each clip is an empty AudioClip that carries only its name, in the order given here.
        sounds.sfxClips = new[] { "flap", "point", "hit", "fall", "hit_ground" }.Select(name => new AudioClip { name = name }).ToArray();
        Make("FPSDisplay").AddComponent<FPSDisplay>();
        var particles = Make("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        particles.AddComponent<ParticleFrontSortLayerScript>();
    }

    static void Ranking()
    {
        var ranking = Make("RankingManager").AddComponent<RankingManager>();
        ranking.guiSkin = Skin();
        // The cups and the two row styles live under the inactive holder, so they are never woken
        // and never listed as active.
        ranking.goldCup = Sprite("GoldCup", Prefabs());
        ranking.silverCup = Sprite("SilverCup", Prefabs());
        ranking.bronzeCup = Sprite("BronzeCup", Prefabs());
        ranking.rankingEven = Sprite("RankingEven", Prefabs());
        ranking.rankingOdd = Sprite("RankingOdd", Prefabs());
        ranking.rankingGUI = Sprite("RankingGUI", null);
        // An empty active object with no components.
        ranking.goGenerate = Make("GOGenerate");
    }

    /// <summary>
    /// With a null parent the object is a root, and LoadLevel wakes only roots; the coordinates are
    /// local to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = Make(name, parent, x, y);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    /// <summary>A box collider, solid unless made a trigger.</summary>
    static Collider2D Box(GameObject go, float width, float height)
    {
        // Collider2D is the only collider type used here, and its size gives the box that Overlaps
        // tests.
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A static field, so it outlives any single LoadLevel call.
    /// </summary>
    static Transform prefabs;

    /// <summary>The inactive holder of the level's prefabs, made anew for each level.</summary>
    static Transform Prefabs()
    {
        if (prefabs == null)
        {
            prefabs = Make("Prefabs").transform;
            // Inactivating the holder keeps everything under it asleep and out of Engine.Active().
            prefabs.gameObject.SetActive(false);
        }
        return prefabs;
    }

    /// <summary>A prefab whose buttons take their animator from it.</summary>
    static GameObject Dialog(string name)
    {
        // Every dialog is a prefab, so its buttons are asleep until the dialog is shown.
        var dialog = Sprite(name, Prefabs());
        dialog.AddComponent<Animator>();
        return dialog;
    }

    static void Button<T>(string name, GameObject dialog, bool isDialogButton) where T : MyButton, new()
    {
        // The constraint on T lets AddComponent build any MyButton subclass. For example,
        // "ReplayButton" gets sprNormal "ReplayButton" and sprHover "ReplayButtonHover".
        var button = Sprite(name, dialog.transform).AddComponent<T>();
        button.sprNormal = new Sprite { name = name };
        button.sprHover = new Sprite { name = name + "Hover" };
        button.isDialogButton = isDialogButton;
    }

    static GameObject Fade()
    {
        var fade = Make("SceneFade");
        // The fade script is given the GUITexture on its own object.
        fade.AddComponent<SceneFading>().guitexture = fade.AddComponent<GUITexture>();
        return fade;
    }

    static GUISkin Skin()
    {
        var font = new Font { name = "DragonFont" };
        var names = new[] { "Score", "HomeBtnPlay", "HomeBtnRanking", "HomeBtnFacebook", "HomeBtnRate", "HomeBtnOpenStore", "RankingBtnClose" };
        // Each call makes a fresh skin with one shared font. Player's click matches drawn OnGUI
        // buttons against these style names, so "click HomeBtnPlay" works only if a script draws a
        // button with that style.
        return new GUISkin { name = "GameSkin", customStyles = names.Select(name => new GUIStyle { name = name, font = font }).ToArray() };
    }
}
