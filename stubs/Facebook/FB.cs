// Stand-in for Facebook.Unity (FB, AccessToken, IResult, ILoginResult, the delegates): Init succeeds at once;
// logging in signs in a local user (FB.LocalUser* fields, stand-in only) with a fresh access token. Its Graph
// URLs (https://graph.facebook.com/<id>/...) are answered through a WWW handler: the user's first/last name as
// JSON, and a blank 50x50 picture; a wrong user or token answers an error. EngineLoop.Reset logs out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString; UserId = userId; ExpirationTime = expirationTime; Permissions = permissions;
        }
    }

    class LoginResult : ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        const string GraphUrl = "https://graph.facebook.com/";
        public static string LocalUserId = "10000001", LocalUserFirstName = "Local", LocalUserLastName = "Player";
        static int s_tokens;

        static FB() { EngineLoop.OnReset += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            WWW.RegisterHandler(GraphUrl, AnswerGraph);
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("[Facebook] ActivateApp");

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var result = new LoginResult();
            if (!IsInitialized) result.Error = "FB.Init has not been called";
            else
            {
                var token = new AccessToken("local-token-" + (++s_tokens), LocalUserId, DateTime.Now.AddDays(60), new List<string>(permissions ?? new string[0]));
                AccessToken.CurrentAccessToken = result.AccessToken = token;
                result.RawResult = "{\"user_id\":\"" + token.UserId + "\",\"access_token\":\"" + token.TokenString + "\"}";
                Debug.Log("[Facebook] logged in " + token.UserId);
            }
            callback?.Invoke(result);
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
                throw new InvalidOperationException("400 Bad Request: invalid OAuth access token");
            if (parts.Length > 1 && parts[1] == "picture") return new Texture2D(50, 50);
            return "{\"first_name\":\"" + LocalUserFirstName + "\",\"last_name\":\"" + LocalUserLastName + "\",\"id\":\"" + token.UserId + "\"}";
        }
    }
}
