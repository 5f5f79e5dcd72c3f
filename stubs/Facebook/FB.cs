// Facebook SDK (sign-in service, plain stand-in): nobody is ever signed in.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public static class FB
    {
        sealed class LoginResult : ILoginResult
        {
            public bool Cancelled { get { return true; } }
            public string Error { get { return null; } }
        }

        public static bool IsLoggedIn { get { return false; } }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null) callback(new LoginResult());
        }
    }
}
