// Stand-in for the Facebook SDK for Unity's FB class (namespace Facebook.Unity): answers not signed in.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's static entry. No sign-in service is reached: the player is never logged in, and a
    /// log-in request answers with an error result.
    /// </summary>
    public static class FB
    {
        public const string NotSignedIn = "Not signed in: no Facebook service on this machine";

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void ActivateApp()
        {
        }

        public static void LogOut()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new LoginResult(NotSignedIn));
            }
        }
    }
}
