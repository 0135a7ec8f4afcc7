/*
 * Plays scripted games through Play and checks what results: objects found by name, lines the
 * stubs print (such as "sound: " plus a clip name, or "open URL: "), GUI items kept in
 * Engine.drawn, PlayerPrefs values, and Facebook posts and scores. Every test begins with
 * Play.Start, then sets any PlayerPrefs, login or static value it needs, then calls Play.ToGame.
 * Play.Run takes commands like "tap", "wait 0.5" and "click ReplayButton", and its result is
 * searched for printed lines. Play.Guide takes a condition that returns true to stop.
 * Play.GameOver(n) reaches the game over screen with n as the score, as the text assertions show.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// World x of the first active object with that name; Find gives null when none exists, so the
    /// property read then throws.
    /// </summary>
    static float X(string name) { return GameObject.Find(name).transform.position.x; }

    [Fact]
    public void TutorialBobsUntilTheFirstTapThenTapsFlap()
    {
        Play.Start();
        Play.ToGame();
        var dragon = Play.Dragon;
        // The dragon's height and the Pipes x before the wait: until the first tap the dragon must
        // move while the pipes stand still and GetReady stays.
        float y = dragon.transform.position.y, pipes = X("Pipes");
        Play.Run("wait 0.2");
        Assert.NotEqual(y, dragon.transform.position.y);
        Assert.Equal(pipes, X("Pipes"));
        Assert.NotNull(GameObject.Find("GetReady"));

        // The first tap ends the tutorial without a flap sound but sets gravity to 3; only a later
        // tap flaps.
        Assert.DoesNotContain("sound: flap", Play.Run("tap"));
        Assert.Equal(3, dragon.rigidbody2D.gravityScale);
        Assert.Contains("sound: flap", Play.Run("wait 0.5", "tap"));
        // The third argument is decimal places, so any velocity that rounds to 10.2 passes.
        Assert.Equal(10.2f, dragon.rigidbody2D.velocity.y, 1);
        Assert.True(X("Pipes") < pipes);
        Assert.Null(GameObject.Find("GetReady"));
    }

    [Fact]
    public void ObstaclesAndGroundRecycleInRuns()
    {
        Play.Start();
        Play.ToGame();
        // Gap to the next obstacle, indexed by the type digit at name[8], just after the eight
        // letters of "Obstacle": after an Obstacle3 the next one must be 13.6 further on.
        var spacing = new[] { 7f, 16.6f, 13.6f, 13.6f, 24.2f, 26.2f, 24.2f };
        var seen = new List<GameObject>();
        Play.Run("tap");
        Play.Guide(() =>
        {
            // Each time Guide checks: six obstacles and two ground copies must be alive, and each
            // obstacle must sit its predecessor's gap after it in Engine.Active's order, to two
            // decimals.
            var obstacles = Engine.Active().Where(go => go.name.StartsWith("Obstacle")).ToList();
            Assert.Equal(6, obstacles.Count);
            Assert.Equal(2, Engine.Active().Count(go => go.name == "Ground(Clone)"));
            for (int i = 1; i < 6; i++)
                Assert.Equal(spacing[obstacles[i - 1].name[8] - '0'], obstacles[i].transform.position.x - obstacles[i - 1].transform.position.x, 2);
            seen.AddRange(obstacles.Except(seen));
            // New obstacles are added in first-seen order; more than 24 stops the guide.
            return seen.Count > 24;
        });
        // Runs of type 0, each followed by three single obstacles of types 1 to 6.
        var types = string.Concat(seen.Select(go => go.name[8] == '0' ? '0' : 'x'));
        // The optional tail lets the record stop mid-pattern: 1 to 15 zeros, or a full run
        // followed by one or two others.
        Assert.Matches("^(0{10,15}xxx)+(0{1,15}|0{10,15}xx?)?$", types);
    }

    [Fact]
    public void PassingAGapScoresAndShowsTheScore()
    {
        Play.Start();
        Play.ToGame();
        Play.Run("tap");
        // The output Guide returns must hold the point sound once the score reaches 1.
        var output = Play.Guide(() => Play.Dragon.curScore == 1);
        Assert.Contains("sound: point", output);
        Play.Run("wait 0.1");
        // Engine.drawn holds what GUI.Button and GUI.Label recorded; a label styled Score with
        // text 1 shows the new score.
        Assert.Contains(Engine.drawn, item => item.style.name == "Score" && item.text == "1");
    }

    [Fact]
    public void HittingAnObstacleKillsAndTheFallEndsTheGame()
    {
        Play.Start();
        Play.ToGame();
        Play.Run("tap");
        // The dragon's collider turning off marks the hit.
        var output = Play.Guide(() => !Play.Dragon.collider2D.enabled, 4);
        Assert.Contains("sound: hit", output);
        Assert.True(GameObject.Find("CameraShake").GetComponent<Animator>().enabled);
        float pipes = X("Pipes"), grounds = X("Grounds");
        output = Play.Run("wait 0.5");
        // After the hit the pipes and the ground no longer scroll.
        Assert.Equal(new[] { pipes, grounds }, new[] { X("Pipes"), X("Grounds") });
        Assert.Contains("sound: fall", output);
        // The game over panel waits for the fall to end: absent after 0.5 s, present once
        // hit_ground has sounded.
        Assert.Null(GameObject.Find("GameOver(Clone)"));
        Assert.Contains("sound: hit_ground", Play.Run("wait 2.5"));
        Assert.NotNull(GameObject.Find("GameOver(Clone)"));
    }

    [Fact]
    public void GameOverShowsTheBestAndCountsTheScoreUp()
    {
        Play.Start();
        PlayerPrefs.SetInt("Highscore", 5);
        Play.ToGame();
        Play.GameOver(2);
        Assert.Equal(1f, GameObject.Find("GrayOverlay").GetComponent<SpriteFading>().renderer.material.color.a);
        Assert.NotNull(GameObject.Find("GameOver(Clone)"));
        Assert.Equal("Best score:      5", GameObject.Find("BestText").guiText.text);
        Assert.Equal("SCORE:      2", GameObject.Find("GameOverText").guiText.text);
        // A score of 2 under the best of 5 keeps the best and opens no share dialog.
        Assert.Equal(5, PlayerPrefs.GetInt("Highscore"));
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
    }

    [Fact]
    public void BestIsSavedOnlyWhenStrictlyHigher()
    {
        Play.Start();
        PlayerPrefs.SetInt("Highscore", 1);
        Play.ToGame();
        // Equalling the best of 1 is not a new best, so no share dialog opens.
        Play.GameOver(1);
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
        Play.Run("click ReplayButton", "wait 0.3");
        // A score of 2 beats the best of 1, so it is saved and shown.
        Play.GameOver(2);
        Assert.Equal(2, PlayerPrefs.GetInt("Highscore"));
        Assert.Equal("Best score:      2", GameObject.Find("BestText").guiText.text);
    }

    [Fact]
    public void NewBestOpensTheShareDialogAndPostsAHigherScore()
    {
        Play.Start();
        FBController.Login();
        FBController.SetMyScores("0");
        Play.ToGame();
        Play.GameOver(1);
        Assert.NotNull(GameObject.Find("ShareFBAsk(Clone)"));
        Assert.True(GameManager.isOnDialog);
        // The new best of 1 replaces the Facebook score of 0.
        Assert.Equal(1, MyScore());
    }

    static int MyScore()
    {
        // Stays -1 unless GetMyScores calls back before returning; Single also needs exactly one
        // entry in the data.
        int score = -1;
        FBController.GetMyScores(result => score = FBController.ScoreToFBUserList(result.Text).data.Single().score);
        return score;
    }

    [Fact]
    public void FacebookScoreIsPostedOnlyWhenHigherOrAbsent()
    {
        Play.Start("{\"appId\":\"7\",\"user\":{\"id\":\"1\",\"name\":\"Me\"}}");
        FBController.Login();
        Play.ToGame();
        // With no Facebook score yet, this game over posts 1.
        Play.GameOver(1);
        Assert.Equal(1, MyScore());

        // A Facebook score of 9 outranks the new local best of 2: the share dialog still opens,
        // but 9 is kept.
        FBController.SetMyScores("9");
        Play.Run("click CancelButton", "click ReplayButton", "wait 0.3");
        Play.GameOver(2);
        Assert.NotNull(GameObject.Find("ShareFBAsk(Clone)"));
        Assert.Equal(9, MyScore());
    }

    [Fact]
    public void FifthGameOverAsksToRate()
    {
        Play.Start();
        Play.ToGame();
        // Four game overs, each replayed, show no rate prompt; the fifth shows it.
        for (int game = 1; game < 5; game++)
        {
            Play.GameOver();
            Assert.Null(GameObject.Find("RateGameAsk(Clone)"));
            Play.Run("click ReplayButton", "wait 0.3");
        }
        Play.GameOver();
        Assert.NotNull(GameObject.Find("RateGameAsk(Clone)"));
        // While the rate dialog is open these clicks do nothing, so the level stays Game.
        Play.Run("click ReplayButton", "click RankingButton", "click HomeButton");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("open URL: market://", Play.Run("click RateGameOKButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateGame"));
        Assert.Null(GameObject.Find("RateGameAsk(Clone)"));
        Assert.False(GameManager.isOnDialog);
    }

    [Fact]
    public void RatePromptIsDeferredByANewBestAndSkippedOnceRated()
    {
        Play.Start();
        // With rateGameCount at 5, a first score of 1 is a new best; the share dialog comes first
        // and the rate prompt moves to the next game over.
        Play.SetStatic(typeof(GameManager), "rateGameCount", 5);
        Play.ToGame();
        Play.GameOver(1);
        Assert.Null(GameObject.Find("RateGameAsk(Clone)"));
        Play.Run("click CancelButton", "click ReplayButton", "wait 0.3");
        Play.GameOver();
        Assert.NotNull(GameObject.Find("RateGameAsk(Clone)"));
        Play.Run("click CancelButton");
        Assert.Null(GameObject.Find("RateGameAsk(Clone)"));

        // A second start with RateGame at 1 never prompts, even with the count at 5.
        Play.Start();
        PlayerPrefs.SetInt("RateGame", 1);
        Play.SetStatic(typeof(GameManager), "rateGameCount", 5);
        Play.ToGame();
        Play.GameOver();
        Assert.Null(GameObject.Find("RateGameAsk(Clone)"));
    }

    [Fact]
    public void GameOverButtonsReplayGoHomeRankAndRate()
    {
        Play.Start();
        Play.ToGame();
        Play.GameOver();
        Assert.Contains("open URL: market://", Play.Run("click RateGameButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateGame"));
        // Kept to check that replay destroys it; == is used because only Object's overloaded
        // operator counts a destroyed object as null, which Assert.Null would not.
        var manager = Object.FindObjectOfType(typeof(GameManager));
        Play.Run("click ReplayButton");
        Assert.True(manager == null);
        Assert.Equal("Game", Application.loadedLevelName);

        Play.Run("wait 0.3");
        Play.GameOver();
        Play.Run("click HomeButton", "wait 0.2");
        Assert.Equal("Home", Application.loadedLevelName);

        Play.ToGame();
        Play.GameOver();
        Play.Run("click RankingButton", "wait 0.2");
        Assert.Equal("Ranking", Application.loadedLevelName);
    }

    [Fact]
    public void ShareDialogPostsAScreenshotOnOkOnly()
    {
        Play.Start();
        Play.ToGame();
        Play.GameOver();
        // Cancel closes the dialog with nothing posted.
        Play.Run("click ShareButton", "click CancelButton");
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
        Assert.Empty(FB.posts);

        Play.Run("click ShareButton", "click ShareFBOKButton");
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
        var post = Assert.Single(FB.posts);
        Assert.Equal("me/photos", post["path"]);
        Assert.StartsWith("I'm an experts", (string)post["message"]);
        // The image is checked by the first four bytes of the PNG signature that the stub's
        // EncodeToPNG writes.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, ((byte[])post["image"]).Take(4));
    }

    [Fact]
    public void InterstitialsShowOnFourCallsInTenAndReloadAfterADismissal()
    {
        Play.Start();
        Play.ToGame();
        Play.GameOver();
        Assert.Contains("AdMob: interstitial shown", Play.Run("click ReplayButton"));
        // Nineteen more calls of Shows; each of the ten windows of ten consecutive calls, starting
        // at 0 to 9, must hold exactly four shows.
        var shown = Enumerable.Range(0, 19).Select(call => Shows()).ToList();
        for (int start = 0; start + 10 <= shown.Count; start++)
            Assert.Equal(4, shown.Skip(start).Take(10).Count(show => show));
    }

    static bool Shows()
    {
        // True when the output Play.Printed gives for TortaVex.showAd contains the interstitial
        // line.
        return Play.Printed(TortaVex.showAd).Contains("AdMob: interstitial shown");
    }

    [Fact]
    public void AdListenerIsKeptOnceAndReloadsExceptOnNetworkErrors()
    {
        Play.Start();
        Play.ToGame();
        Play.GameOver();
        Play.Run("click HomeButton", "wait 0.5");
        Assert.Equal("Home", Application.loadedLevelName);
        // The listener survives loading Home and exists only once.
        Assert.Single(Engine.Active(), go => go.name == "AdmobAdListener");
        var ads = AdmobAd.Instance();
        // Network errors leave the interstitial unloaded; another error reloads it.
        foreach (var error in new[] { "NETWORK_ERROR", "NETWORK_UNAVAILABLE" })
        {
            ads.FailInterstitialAd(error);
            Assert.False(ads.interstitialLoaded);
        }
        ads.FailInterstitialAd("INTERNAL_ERROR");
        Assert.True(ads.interstitialLoaded);
    }

    [Fact]
    public void OnScreenDetails()
    {
        Play.Start();
        Play.Run("wait 0.5");
        float y = GameObject.Find("Logo").transform.position.y;
        Assert.InRange(y, 2, 3);
        Play.ToGame();
        // The only label drawn with an unnamed style is the frame time, such as "16.7 ms (60
        // fps)"; Single throws when there is none or more than one.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", Engine.drawn.Single(item => !item.button && item.style.name == "").text);
        Assert.Equal(40, GameObject.Find("BestText").guiText.fontSize);
        Assert.Equal("ParticleFront", GameObject.Find("Particles").GetComponent<Renderer>().sortingLayerName);
        var manager = Object.FindObjectOfType(typeof(GameManager));
        // RestartGame reloads Game, so the manager found before it is destroyed.
        Play.Dragon.RestartGame();
        Play.Run("wait 0.1");
        Assert.True(manager == null);
        Assert.Equal("Game", Application.loadedLevelName);
    }
}
