/*
 * Static wrapper over the Facebook SDK's FB calls for init, login, score reads and writes, and
 * feed posts. Score requests go through the Graph API and hand their FBResult to the caller's
 * callback. ScoreToFBUserList then turns the returned JSON into an FBUserList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class FBController {
	
	public static void Init(InitDelegate OnInitComplete = null, HideUnityDelegate OnHideUnity = null) {
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	/// <summary>
	/// Counts the SDK as initialised when a scene object named UnityFacebookSDKPlugin exists.
	/// Callers use this to skip a second FB.Init.
	/// </summary>
	public static bool CheckInit() {
		if(GameObject.Find("UnityFacebookSDKPlugin") != null){
			return true;
		} else {
			return false;
		}
	}
	
	public static void Login(string scope = "email, publish_actions", FacebookDelegate callback = null) {
		FB.Login(scope, callback);
	}
	
	public static void Logout() {
		FB.Logout();
	}
	
	public static void CallFBAPI(string ApiQuery, FacebookDelegate Callback = null) {
		FB.API (ApiQuery, Facebook.HttpMethod.GET,Callback);
	}
	
	public static void GetFriendScores(FacebookDelegate Callback = null) {
		// Reads the app's scores list, one score per user, from the path built from FB.AppId.
		string apiQuery = string.Format("/{0}/scores?fields=score", FB.AppId);
		FB.API (apiQuery, Facebook.HttpMethod.GET,Callback);
	}

	public static void GetMyScores(FacebookDelegate Callback = null) {
		string apiQuery = string.Format("/me/scores?fields=score", FB.AppId);
		FB.API (apiQuery, Facebook.HttpMethod.GET,Callback);
	}
	
	public static void SetMyScores(string score, FacebookDelegate Callback = null) {
		// Posts the score with HTTP POST as a form field named score.
		string apiQuery = string.Format("/me/scores", FB.AppId);
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict ["score"] = score;
		FB.API (apiQuery, Facebook.HttpMethod.POST, Callback, dict);
	}

	/// <summary>
	/// Expects a top-level object with a data array whose items hold score and a user object with
	/// name and id, and keeps their order. A non-object top level, a missing key or a non-integer
	/// score throws instead of being skipped.
	/// </summary>
	public static FBUserList ScoreToFBUserList(string json) {
		
		Dictionary<string, object> resDict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		List<object> dataList = (List<object>)resDict["data"];

		FBUserList list = new FBUserList();
		foreach (object item	in dataList)
		{
			FBUser user = new FBUser();

			Dictionary<string, object> dictItem = (Dictionary<string, object>)item;
			user.score = Int32.Parse(dictItem["score"].ToString());
			Dictionary<string, object> dictUser = (Dictionary<string, object>)dictItem["user"];
			user.name =  dictUser["name"].ToString();
			user.id = dictUser["id"].ToString();
			
			list.data.Add(user);
		}
		
		return list;
	}
	
	public static void PushFeed (
			string FeedToId = "",
			string FeedLink = UConstant.FEED_LINK,
	        string FeedLinkName = UConstant.FEED_NAME,
	        string FeedLinkCaption = UConstant.FEED_CAPTION,
	        string FeedLinkDescription = UConstant.FEED_DESCRIPTION,
	        string FeedPicture = UConstant.FEED_PICTURE,
	        string FeedMediaSource = UConstant.FEED_MEDIA_SOURCE,
	        string FeedActionName = UConstant.FEED_ACTION_NAME,
	        string FeedActionLink = UConstant.FEED_ACTION_LINK,
	        string FeedReference = UConstant.FEED_REFERENCE,
	        bool IncludeFeedProperties = false,
	        FacebookDelegate Callback = null
			) {
		// The properties dictionary is left empty. It is passed only when IncludeFeedProperties is
		// set; otherwise null is passed.
		Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
		var FBFeedPropeties = (IncludeFeedProperties ? FeedProperties : null);
		
		// An empty recipient defaults to the logged-in user's id.
		if (FeedToId == string.Empty) {
			FeedToId = FB.UserId;
		}

		FB.Feed (
			FeedToId,
			FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription, FeedPicture, FeedMediaSource,
			FeedActionName, FeedActionLink, FeedReference, FBFeedPropeties, Callback
		);
	}

}
