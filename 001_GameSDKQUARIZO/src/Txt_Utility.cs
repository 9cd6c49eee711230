using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GameSDK_QUARIZO
{
    /// <summary>
    /// Text helpers of the account SDK: the request time stamp, the request hash and the e-mail check.
    /// </summary>
    public static class Txt_Utility
    {
        private static readonly Regex mEmail = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Seconds since 1970-01-01 UTC, as text.
        /// </summary>
        public static string GetTimeStamp(DateTime time)
        {
            return ((long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString();
        }

        /// <summary>
        /// MD5 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string SetHash_Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static bool Is_Email(string email)
        {
            return mEmail.IsMatch(email);
        }
    }
}
