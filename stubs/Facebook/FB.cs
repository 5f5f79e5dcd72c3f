// Facebook SDK (sign-in service, plain stand-in): nobody is signed in and nobody has friends, unless a test fills FacebookStandIn.Platform; dialogs pick every friend.
using System.Collections.Generic;
using System.Linq;

namespace FacebookStandIn
{
    /// <summary>The stand-in's platform state: empty (not signed in, no friends) until a test fills it; cleared on Engine.Reset.</summary>
    public static class Platform
    {
        public static bool SignedIn { get; set; }
        public static List<KeyValuePair<string, string>> Friends { get; } = new List<KeyValuePair<string, string>>();

        static Platform()
        {
            UnityStandIn.Engine.Resetting += () => { SignedIn = false; Friends.Clear(); };
        }
    }
}

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public static class FB
    {
        sealed class Result : ILoginResult, IGraphResult, IAppRequestResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public IEnumerable<string> To { get; set; }
        }

        public static bool IsLoggedIn { get { return FacebookStandIn.Platform.SignedIn; } }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            UnityEngine.Debug.Log("[Facebook] login: " + (IsLoggedIn ? "signed in" : "not signed in"));
            if (callback != null) callback(new Result { Cancelled = !IsLoggedIn });
        }

        /// <summary>Answers "me/friends" with the platform's friends ({"data":[{"id","name"}]}); not signed in, an error.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var result = new Result();
            if (!IsLoggedIn) result.Error = "not signed in";
            else result.ResultDictionary = new Dictionary<string, object>
            {
                { "data", FacebookStandIn.Platform.Friends.Select(f => (object)new Dictionary<string, object> { { "id", f.Key }, { "name", f.Value } }).ToList() }
            };
            if (callback != null) callback(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var result = new Result { Cancelled = !IsLoggedIn };
            if (IsLoggedIn) result.To = FacebookStandIn.Platform.Friends.Select(f => f.Key).ToList();
            if (callback != null) callback(result);
        }
    }
}
