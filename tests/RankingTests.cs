/*
 * Checks the Ranking level and FBController against the Facebook data that Play.Start loads,
 * either its default set or JSON text passed in. Text reads a GUI text by object name and returns
 * null when the object is absent, so the tests can assert how many rows were built. ToRanking
 * reaches Ranking from Home with the same timing the Home tests use. Each test starts from
 * Play.Start so that no sign-in, score or post carries over.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class RankingTests
{
    static string Text(string name)
    {
        var go = GameObject.Find(name);
        return go == null ? null : go.guiText.text;
    }

    static void ToRanking()
    {
        Play.Run("wait 0.5", "click HomeBtnRanking", "wait 0.2");
        Assert.Equal("Ranking", Application.loadedLevelName);
    }

    [Fact]
    public void RowsRankFriendsWithTheUserAsTenthRowAtTheirRankWhenLower()
    {
        Play.Start();
        ToRanking();
        Assert.Null(GameObject.Find("Loading"));
        // Only the top three rows get cups. Rows 3 to 8 show their rank, and the tenth row shows
        // the user's own rank, 12, instead of 10.
        Assert.Equal(new[] { "cup0", "cup1", "cup2" }, Engine.Active().Where(go => go.name.StartsWith("cup")).Select(go => go.name));
        Assert.Equal(new[] { "4", "5", "6", "7", "8", "9", "12" }, Enumerable.Range(3, 7).Select(row => Text("rankingOrder" + row)));
        Assert.Equal(new[] { "Ada Stone", "Ben Alder", "Cleo Marsh", "Dev Patel", "Eva Lund", "Finn Gray", "Gia Russo", "Hugo Brandt", "Iris Kaye", "Robin Player" },
            Enumerable.Range(0, 10).Select(row => Text("rankingUsername" + row)));
        Assert.Equal(new[] { "96", "88", "75", "61", "54", "47", "39", "33", "28", "14" }, Enumerable.Range(0, 10).Select(row => Text("rankingScore" + row)));
        Assert.NotNull(GameObject.Find("rankingAvatar9").guiTexture.texture);

        // Closing the ranking shows an AdMob interstitial and then loads Game.
        Assert.Contains("AdMob: interstitial shown", Play.Run("click RankingBtnClose"));
        Assert.Equal("Game", Application.loadedLevelName);

        // With one friend, only two rows are built, so the third username is null.
        Play.Start("{\"appId\":\"7\",\"user\":{\"id\":\"1\",\"name\":\"Me\",\"score\":5},\"friends\":[{\"id\":\"2\",\"name\":\"You\",\"score\":3}]}");
        ToRanking();
        Assert.Equal(new[] { "Me", "You", null }, Enumerable.Range(0, 3).Select(row => Text("rankingUsername" + row)));
    }

    [Fact]
    public void SignInErrorOrDeclineShowsItsMessageInsteadOfLoading()
    {
        // This graph has no user, so sign-in fails. The error replaces Loading and no rows are
        // built.
        Play.Start("{\"appId\":\"7\",\"friends\":[]}");
        ToRanking();
        Assert.StartsWith("Login unsuccessfully.", Text("Connection Error"));
        Assert.Null(GameObject.Find("Loading"));
        Assert.Null(GameObject.Find("rankingUsername0"));

        // A declined login shows the permission message instead.
        Play.Start("{\"appId\":\"7\",\"user\":{\"id\":\"1\",\"name\":\"Me\"},\"declinesLogin\":true}");
        ToRanking();
        Assert.StartsWith("You need \n facebook permission", Text("Connection Error"));
        Assert.Null(GameObject.Find("Loading"));
    }

    [Fact]
    public void ScoreSetIsWhatMyScoresAndTheRankingAnswer()
    {
        Play.Start();
        // CheckInit is false until Init is called.
        Assert.False(FBController.CheckInit());
        FBController.Init();
        Assert.True(FBController.CheckInit());
        FBController.Login();
        FBController.SetMyScores("50");
        FBUserList mine = null;
        FBController.GetMyScores(result => mine = FBController.ScoreToFBUserList(result.Text));
        // Setting 50 makes GetMyScores answer one entry: the user's id with that score.
        Assert.Equal(new[] { ("1000", 50) }, mine.data.Select(user => (user.id, user.score)));
        ToRanking();
        // At 50 the user ranks sixth. Since the user is already among the shown rows, no separate
        // tenth row is added, and rankingUsername9 is absent.
        Assert.Equal("Robin Player", Text("rankingUsername5"));
        Assert.Equal("50", Text("rankingScore5"));
        Assert.Null(GameObject.Find("rankingUsername9"));

        FBController.Logout();
        FBResult answer = null;
        // Once logged out, a Graph call answers with an error.
        FBController.CallFBAPI("/me/scores", result => answer = result);
        Assert.NotNull(answer.Error);
    }

    [Fact]
    public void PushFeedPostsToTheSignedInUserByDefault()
    {
        Play.Start();
        FBController.Login();
        FBController.PushFeed();
        FBController.PushFeed("1005");
        // Without an argument, PushFeed posts to the signed-in user, 1000. With an id, it posts to
        // that id.
        Assert.Equal(new object[] { "1000", "1005" }, FB.posts.Select(post => post["to"]));
        Assert.Equal(UConstant.FEED_NAME, FB.posts[0]["name"]);
    }

    [Fact]
    public void ScoreToFBUserListKeepsTheAnswerInOrderAndNeedsAUser()
    {
        // The list keeps the answer's order, 30 before 45, rather than sorting by score. An entry
        // without a user throws KeyNotFoundException.
        var list = FBController.ScoreToFBUserList("{\"data\":[{\"score\":30,\"user\":{\"name\":\"B\",\"id\":\"2\"}},{\"score\":45,\"user\":{\"name\":\"A\",\"id\":\"1\"}}]}");
        Assert.Equal(new[] { ("2", "B", 30), ("1", "A", 45) }, list.data.Select(user => (user.id, user.name, user.score)));
        Assert.Throws<KeyNotFoundException>(() => FBController.ScoreToFBUserList("{\"data\":[{\"score\":30}]}"));
    }
}
