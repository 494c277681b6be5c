// Stand-in for Facebook.Unity (FB, AccessToken, ILoginResult, the delegates): Init succeeds at once;
// logging in signs in a local user (FB.LocalUser*Name fields, stand-in only) with a fresh access token. Its Graph
// URLs (https://graph.facebook.com/<id>/...) are answered through a WWW handler: the user's first/last name as
// JSON, and a blank 50x50 picture; a wrong user or token answers an error. EngineLoop.Reset logs out.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    /// <summary>The game reads the login's outcome from FB.IsLoggedIn, not from the result.</summary>
    public interface ILoginResult { }

    class LoginResult : ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString; UserId = userId;
        }
    }

    public static class FB
    {
        const string GraphUrl = "https://graph.facebook.com/", LocalUserId = "10000001";
        public static string LocalUserFirstName = "Local", LocalUserLastName = "Player";
        static int s_tokens;

        static FB() { EngineLoop.OnReset += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            WWW.RegisterHandler(GraphUrl, AnswerGraph);
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("[Facebook] ActivateApp");

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (IsInitialized)
            {
                AccessToken.CurrentAccessToken = new AccessToken("local-token-" + (++s_tokens), LocalUserId);
                Debug.Log("[Facebook] logged in " + LocalUserId + " (" + string.Join(",", permissions) + ")");
            }
            callback?.Invoke(new LoginResult());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] logged out");
        }

        /// <summary>Answers graph.facebook.com/&lt;id&gt;/?fields=... and graph.facebook.com/&lt;id&gt;/picture for the logged-in user.</summary>
        static object AnswerGraph(string url)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            string[] pathQuery = url.Substring(GraphUrl.Length).Split('?');
            string[] parts = pathQuery[0].TrimEnd('/').Split('/');
            string query = "&" + (pathQuery.Length > 1 ? pathQuery[1] : "") + "&";
            if (token == null || parts[0] != token.UserId || !query.Contains("&access_token=" + token.TokenString + "&"))
                throw new System.InvalidOperationException("400 Bad Request: invalid OAuth access token");
            if (parts.Length > 1 && parts[1] == "picture") return new Texture2D(50, 50);
            return "{\"first_name\":\"" + LocalUserFirstName + "\",\"last_name\":\"" + LocalUserLastName + "\",\"id\":\"" + token.UserId + "\"}";
        }
    }
}
