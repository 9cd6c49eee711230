// Stand-in for the Facebook SDK for Unity's log-in result (namespace Facebook.Unity).
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// A log-in answer that carries an error and no user data.
    /// </summary>
    internal class LoginResult : ILoginResult
    {
        private readonly string mError;
        private readonly Dictionary<string, object> mResultDictionary = new Dictionary<string, object>();

        public LoginResult(string error)
        {
            mError = error;
        }

        public string Error { get { return mError; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return null; } }
        public IDictionary<string, object> ResultDictionary { get { return mResultDictionary; } }
    }
}
