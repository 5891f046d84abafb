// Stand-in for the Facebook SDK (namespace Facebook.Unity): nobody is signed in, so every call answers cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    class Result : IResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public static readonly Result Cancel = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
        public static Result Ok(object body) => new Result { RawResult = JsonSerializer.Serialize(body) };
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public override string ToString() => "AccessToken(" + UserId + ")";
    }

    public static class FB
    {
        static string testUser, testName;
        static string[] testFriends;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        // Test-only: the next login dialog is accepted by this account (null signs out and removes it).
        public static void TestLogIn(string userId, string name, string[] friendIds)
        {
            testUser = userId; testName = name; testFriends = friendIds ?? new string[0];
            AccessToken.CurrentAccessToken = null;
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            // In this stub, onInitComplete runs before Init returns and onHideUnity is never
            // called, whereas the Facebook SDK calls back later and calls onHideUnity when its
            // dialogs cover the game.
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
        {
            if (testUser == null) { callback?.Invoke(Result.Cancel); return; }
            AccessToken.CurrentAccessToken = new AccessToken { UserId = testUser };
            callback?.Invoke(Result.Ok(new { access_token = "token-" + testUser, user_id = testUser }));
        }

        public static void API(string query, HttpMethod method, Action<IResult> callback)
        {
            IResult r = Result.Cancel;
            // Only "/me" and "/me/friends" get an answer, and only while signed in. Every other
            // query answers cancelled, whereas the SDK sends it to the Graph API.
            if (IsLoggedIn && query == "/me") r = Result.Ok(new { name = testName });
            else if (IsLoggedIn && query == "/me/friends") r = Result.Ok(new { data = testFriends.Select(f => new { id = f }) });
            callback?.Invoke(r);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, Action<IResult> callback) => callback?.Invoke(Result.Cancel);

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, Action<IResult> callback) => callback?.Invoke(Result.Cancel);
        }
    }
}
