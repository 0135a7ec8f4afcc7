// Stand-in for the Facebook SDK for Unity (FB, FBResult, the delegates, HttpMethod): no network.
// The app id, the user and the friends' scores come from a data file (graph.json beside this file,
// or the file that FACEBOOK_GRAPH names); scores and posts change in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST }

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public string Text { get; set; }
        public string Error { get; set; }
    }

    public static class FB
    {
        class Account
        {
            public string id { get; set; }
            public string name { get; set; }
            public int? score { get; set; }
        }

        class Graph
        {
            public string appId { get; set; }
            public Account user { get; set; }
            public bool declinesLogin { get; set; }
            public List<Account> friends { get; set; } = new List<Account>();
        }

        static Graph graph;
        const string NoSession = "An active access token must be used";

        /// <summary>The photos and feed posts made in this run, each with its "path" and fields.</summary>
        public static readonly List<Dictionary<string, object>> posts = new List<Dictionary<string, object>>();

        static Graph Data
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH") ?? Path.Combine(AppContext.BaseDirectory, "Facebook", "graph.json");
                return graph ?? (graph = JsonSerializer.Deserialize<Graph>(File.ReadAllText(path)));
            }
        }

        public static string AppId { get { return Data.appId; } }

        public static string UserId { get; private set; } = "";

        public static bool IsLoggedIn { get; private set; }

        /// <summary>Forgets the sign-in, the posts and the changed scores: the data file is read again.</summary>
        public static void Reset()
        {
            graph = null;
            posts.Clear();
            Logout();
        }

        /// <summary>Creates the SDK's object, kept across levels, and calls back.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            if (GameObject.Find("UnityFacebookSDKPlugin") == null)
                UnityEngine.Object.DontDestroyOnLoad(new GameObject("UnityFacebookSDKPlugin"));
            onInitComplete?.Invoke();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            if (Data.user == null)
            {
                callback?.Invoke(new FBResult { Error = "Login failed: no user" });
                return;
            }
            if (Data.declinesLogin)
            {
                // The user closed the permission dialog: no error, and no session.
                callback?.Invoke(new FBResult { Text = JsonSerializer.Serialize(new { is_logged_in = false, cancelled = true }) });
                return;
            }
            IsLoggedIn = true;
            UserId = Data.user.id;
            callback?.Invoke(new FBResult { Text = JsonSerializer.Serialize(new { user_id = UserId, is_logged_in = true }) });
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            UserId = "";
        }

        /// <summary>
        /// Unlike the SDK, which calls back after its HTTP request, this stub answers and runs the
        /// callback before API returns.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
        {
            var result = Answer(query, method, formData ?? new Dictionary<string, string>(), null);
            callback?.Invoke(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            var result = Answer(query, method, formData.fields, formData.files.Values.FirstOrDefault());
            callback?.Invoke(result);
        }

        /// <summary>
        /// GET me/scores and {AppId}/scores answer {"data":[{"score":n,"user":{"name":..,"id":..}}]},
        /// highest first; POST me/scores keeps the user's score; POST me/photos keeps the photo.
        /// </summary>
        static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> fields, byte[] image)
        {
            if (!IsLoggedIn)
                return new FBResult { Error = NoSession };
            var path = query.TrimStart('/').Split('?')[0];
            var user = Data.user;
            if (path == "me/scores" && method == HttpMethod.POST)
            {
                // A POST without a "score" field makes int.Parse throw here, where the Graph API
                // would answer with an error.
                user.score = int.Parse(fields["score"]);
                return new FBResult { Text = "true" };
            }
            if (path == "me/photos" && method == HttpMethod.POST)
                return Post(new Dictionary<string, object> { ["path"] = path, ["to"] = UserId, ["message"] = fields.GetValueOrDefault("message"), ["image"] = image });
            var players = path == "me/scores" ? new List<Account> { user } : path == AppId + "/scores" ? Data.friends.Append(user).ToList() : null;
            // Only the few paths handled above are answered, and every other Graph request gets an
            // error, whereas the Graph API serves many more.
            if (players == null || method != HttpMethod.GET)
                return new FBResult { Error = "Unsupported request: " + method + " " + query };
            var data = players.Where(p => p.score.HasValue).OrderByDescending(p => p.score)
                .Select(p => new { score = p.score, user = new { name = p.name, id = p.id } });
            return new FBResult { Text = JsonSerializer.Serialize(new { data }) };
        }

        static FBResult Post(Dictionary<string, object> post)
        {
            posts.Add(post);
            var id = UserId + "_" + posts.Count;
            Console.WriteLine("Facebook: " + post["path"] + " posted to " + post["to"] + " as " + id);
            return new FBResult { Text = JsonSerializer.Serialize(new { id }) };
        }

        public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
            string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
        {
            var result = !IsLoggedIn ? new FBResult { Error = NoSession }
                : Post(new Dictionary<string, object> { ["path"] = "feed", ["to"] = toId, ["link"] = link, ["name"] = linkName, ["picture"] = picture });
            callback?.Invoke(result);
        }
    }
}
