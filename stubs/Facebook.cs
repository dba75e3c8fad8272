// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, login as the user from the setting, and graph answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }

        public Result(IDictionary<string, object> dict, string error = null, bool cancelled = false)
        {
            Error = error;
            Cancelled = cancelled;
            ResultDictionary = dict ?? new Dictionary<string, object>();
            if (error != null) ResultDictionary["error"] = error;
            RawResult = JsonSerializer.Serialize(ResultDictionary);
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        internal AccessToken(string token, string userId)
        {
            TokenString = token;
            UserId = userId;
        }
    }

    public static class FB
    {
        static string userName;   // the logged-in user's "First Last"

        static FB()
        {
            StandIn.Engine.OnReset += () =>
            {
                IsInitialized = false;
                userName = null;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// onHideUnity is ignored in this stub, unlike the SDK, which calls it when its own UI
        /// covers or uncovers the game. Init completes on the next frame.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            StandIn.Engine.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        /// <summary>
        /// Empty in this stub, so no app activation event is logged, unlike the SDK.
        /// </summary>
        public static void ActivateApp() { }

        static string Slug(string name)
        {
            return string.Join("-", name.ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// No login dialog appears in this stub. The user comes from StandIn.Settings.FacebookUser,
        /// and a blank setting counts as cancelled. Every requested permission is reported as
        /// granted.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> perms = permissions == null ? new List<string>() : permissions.ToList();
            Result result;
            if (!IsInitialized)
                result = new Result(null, "FB.Init() has not completed");
            else
            {
                string name = (StandIn.Settings.FacebookUser ?? string.Empty).Trim();
                if (name.Length == 0)
                {
                    AccessToken.CurrentAccessToken = null;
                    userName = null;
                    result = new Result(new Dictionary<string, object> { { "cancelled", true } }, null, true);
                }
                else
                {
                    string slug = Slug(name);
                    userName = name;
                    AccessToken.CurrentAccessToken = new AccessToken("fbtoken-" + slug, "fb-" + slug);
                    result = new Result(new Dictionary<string, object> {
                        { "user_id", "fb-" + slug }, { "access_token", "fbtoken-" + slug },
                        { "granted_permissions", string.Join(",", perms) } });
                }
            }
            StandIn.Engine.Post(() => { if (callback != null) callback(result); });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Result result = Graph(query ?? string.Empty, method);
            StandIn.Engine.Post(() => { if (callback != null) callback(result); });
        }

        /// <summary>
        /// Unlike the Graph API behind the SDK, this stub answers only GET of /me and /me/picture,
        /// and gives an error for anything else.
        /// </summary>
        static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn) return new Result(null, "An active access token must be used to query information about the current user.");
            if (method != HttpMethod.GET) return new Result(null, "Unsupported method " + method + " for " + query);
            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).TrimEnd('/');
            if (!path.StartsWith("/")) path = "/" + path;
            var args = new Dictionary<string, string>();
            if (q >= 0)
                foreach (string pair in query.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }

            string userId = AccessToken.CurrentAccessToken.UserId;
            if (path == "/me/picture")
            {
                var data = new Dictionary<string, object> {
                    { "url", "http://graph.facebook.example/fb/" + userId + ".png" }, { "is_silhouette", false } };
                return new Result(new Dictionary<string, object> { { "data", data } });
            }
            if (path == "/me")
            {
                string[] parts = userName.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string first = parts[0], last = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                var known = new Dictionary<string, object> {
                    { "id", userId }, { "name", userName }, { "first_name", first }, { "last_name", last },
                    { "email", Slug(userName).Replace('-', '.') + "@facebook.example" } };
                string fields;
                if (!args.TryGetValue("fields", out fields)) fields = "id,name";
                var answer = new Dictionary<string, object> { { "id", userId } };
                foreach (string f in fields.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    object v;
                    if (!known.TryGetValue(f, out v)) return new Result(null, "(#100) Tried accessing nonexisting field (" + f + ")");
                    answer[f] = v;
                }
                return new Result(answer);
            }
            return new Result(null, "Unsupported get request: " + query);
        }
    }
}
