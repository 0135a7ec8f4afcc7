/*
 * Checks the Home screen's buttons by driving it through Play, which resets the game's statics and
 * runs player commands such as waits and clicks. Each test then inspects the loaded level, the
 * objects found by name, the items the engine drew and the Facebook posts recorded. Every case
 * begins with Play.Start, because this state is static and would otherwise carry over from the
 * previous case.
 */
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void PlayAndRankingFadeToTheirLevels()
    {
        Play.Start();
        // A click right after start fails, so HomeBtnPlay appears only after the half-second wait.
        Assert.Contains("error: no button 'HomeBtnPlay'", Play.Run("click HomeBtnPlay"));
        Play.Run("wait 0.5", "click HomeBtnPlay");
        // The click begins a fade rather than a load. The level stays 0 and further Home clicks
        // print an error until 0.2 seconds have passed.
        Assert.Equal(0, Engine.loadedLevel);
        Assert.Contains("error", Play.Run("click HomeBtnRanking"));
        Play.Run("wait 0.2");
        Assert.Equal("Game", Application.loadedLevelName);

        Play.Start();
        Play.Run("wait 0.5", "click HomeBtnRanking", "wait 0.2");
        Assert.Equal("Ranking", Application.loadedLevelName);
    }

    [Fact]
    public void ShareDialogPostsTheFeedOnOkOnly()
    {
        Play.Start();
        Play.Run("wait 0.5", "click HomeBtnFacebook");
        Assert.NotNull(GameObject.Find("ShareFBAsk(Clone)"));
        // While the share dialog is open, no drawn item is a button, so the Play click that
        // follows neither loads a level nor posts.
        Assert.DoesNotContain(Engine.drawn, item => item.button);
        Play.Run("click HomeBtnPlay", "click HomeCancelButton");
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
        Assert.Empty(FB.posts);
        Assert.Equal(0, Engine.loadedLevel);

        // Only OK posts, and it sends one feed post to the signed-in user's id, 1000.
        Play.Run("click HomeBtnFacebook", "click HomeShareFBOKButton");
        Assert.Null(GameObject.Find("ShareFBAsk(Clone)"));
        var post = Assert.Single(FB.posts);
        Assert.Equal("feed", post["path"]);
        Assert.Equal("1000", post["to"]);
        Assert.Contains(Engine.drawn, item => item.style.name == "HomeBtnPlay");
    }

    [Fact]
    public void StorePanelClosesAndRateOpensTheStore()
    {
        Play.Start();
        Play.Run("wait 0.5", "click HomeBtnOpenStore");
        Assert.NotNull(GameObject.Find("OpenStore"));
        // The open store panel leaves its close button as the only drawn item.
        Assert.Equal(new[] { "RankingBtnClose" }, Engine.drawn.Select(item => item.style.name));
        Play.Run("click RankingBtnClose");
        Assert.Null(GameObject.Find("OpenStore"));
        Assert.Contains("open URL: " + UConstant.RATE_URL, Play.Run("click HomeBtnRate"));
    }
}
