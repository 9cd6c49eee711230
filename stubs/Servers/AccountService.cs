// Stand-in for the account SDK's sign-in service: the pages Client_API (001_GameSDKQUARIZO/src/Client_API.cs)
// posts to, answered with the JSON Init (002_UILogic/src/Init.cs) reads. A plain service that keeps its
// accounts in memory; codes and messages are the SDK's own table (Client_API.Get_Message). A 9-card payment is
// refused (-98, the SDK's "Func is not Ready") and only logged: no order is ever paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Servers
{
    /// <summary>
    /// Answers Apply, Login, Verify_Token, Quick_Login, Quick_Bind, Change_Pass, Group_Login and Save_9Card
    /// (by the page's path; the host is the SDK's own address). Each form carries gameId, timeStamp and a hash:
    /// lower-case hex MD5 of key + game id + the page's fields in the SDK's order + timeStamp.
    /// </summary>
    public static class AccountService
    {
        /// <summary>The fields each page signs, in the order the SDK joins them.</summary>
        private static readonly Dictionary<string, string[]> sSigned = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Apply.aspx", new[] { "loginId", "loginPass", "email" } },
            { "Login.aspx", new[] { "loginId", "loginPass" } },
            { "Verify_Token.aspx", new[] { "token" } },
            { "Quick_Login.aspx", new string[0] },
            { "Quick_Bind.aspx", new[] { "q_loginid", "token", "loginId", "loginPass", "email" } },
            { "Change_Pass.aspx", new[] { "loginId", "email" } },
            { "Group_Login.aspx", new[] { "groupid", "groupkind", "grouptoken" } },
            { "Save_9Card.aspx", new[] { "loginId", "serverNo", "flow", "cardNo", "cardPass", "callbackurl", "extraInfo" } },
        };

        private static readonly object sLock = new object();
        private static string sGameId = "10001";
        private static string sGameKey = "local-game-key";
        /// <summary>Accounts with a password (applied or bound): login id to password, and to e-mail.</summary>
        private static readonly Dictionary<string, string> sPasswords = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> sEmails = new Dictionary<string, string>();
        /// <summary>Quick-login (guest) ids not bound yet.</summary>
        private static readonly HashSet<string> sGuests = new HashSet<string>();
        /// <summary>"kind:group id" to the login id it signs in as.</summary>
        private static readonly Dictionary<string, string> sGroups = new Dictionary<string, string>();
        /// <summary>Issued token to its login id.</summary>
        private static readonly Dictionary<string, string> sTokens = new Dictionary<string, string>();
        private static readonly List<string> sCards = new List<string>();
        private static int sNextId = 100000;

        /// <summary>The game id and key the SDK is set up with (Init's GameID and GameKey).</summary>
        public static void Configure(string gameId, string gameKey)
        {
            lock (sLock)
            {
                sGameId = gameId;
                sGameKey = gameKey;
            }
        }

        /// <summary>
        /// Answers the request when its page is one of the SDK's; false, with nothing written, otherwise.
        /// </summary>
        public static bool TryAnswer(HttpListenerContext ctx)
        {
            string page = ctx.Request.Url.AbsolutePath.TrimStart('/');
            string[] signed;
            if (!sSigned.TryGetValue(page, out signed))
            {
                return false;
            }
            Dictionary<string, string> form = ReadForm(ctx.Request);
            Dictionary<string, object> answer;
            lock (sLock)
            {
                answer = Answer(page, signed, form);
            }
            string json = JsonSerializer.Serialize(answer);
            Console.WriteLine("account: " + page + " " + (form.ContainsKey("loginId") ? form["loginId"] : string.Empty) + " -> " + json);
            byte[] body = Encoding.UTF8.GetBytes(json);
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            return true;
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string text;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[name] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        private static Dictionary<string, object> Answer(string page, string[] signed, Dictionary<string, string> form)
        {
            StringBuilder text = new StringBuilder(sGameKey + sGameId);
            foreach (string field in signed)
            {
                if (!form.ContainsKey(field))
                {
                    return Result(-2, "param miss");
                }
                text.Append(form[field]);
            }
            if (!form.ContainsKey("gameId") || !form.ContainsKey("timeStamp") || !form.ContainsKey("hash"))
            {
                return Result(-2, "param miss");
            }
            if (form["gameId"] != sGameId)
            {
                return Result(-5, "gameid not exist");
            }
            text.Append(form["timeStamp"]);
            if (!string.Equals(form["hash"], Md5(text.ToString()), StringComparison.OrdinalIgnoreCase))
            {
                return Result(-1, "hash error");
            }
            switch (page.ToLowerInvariant())
            {
                case "apply.aspx": return Apply(form["loginId"], form["loginPass"], form["email"]);
                case "login.aspx": return Login(form["loginId"], form["loginPass"]);
                case "verify_token.aspx":
                    return sTokens.ContainsKey(form["token"]) ? Result(1, "success") : Result(-3, "token is not value");
                case "quick_login.aspx": return SignedIn(NewId("guest"), sGuests);
                case "quick_bind.aspx": return Bind(form["q_loginid"], form["token"], form["loginId"], form["loginPass"], form["email"]);
                case "change_pass.aspx": return ChangePass(form["loginId"], form["email"]);
                case "group_login.aspx": return GroupLogin(form["groupid"], form["groupkind"]);
                default: return SaveCard(form);
            }
        }

        private static Dictionary<string, object> Apply(string id, string pass, string email)
        {
            if (IsKnown(id))
            {
                return Result(-4, "id is exist");
            }
            sPasswords[id] = pass;
            sEmails[id] = email;
            return Result(1, NewToken(id));
        }

        private static Dictionary<string, object> Login(string id, string pass)
        {
            string kept;
            if (!sPasswords.TryGetValue(id, out kept))
            {
                return Result(-8, "Id Or Email is no exist");
            }
            if (kept != pass)
            {
                return Result(-7, "Id Or Pass error");
            }
            return Result(1, NewToken(id));
        }

        /// <summary>A guest id (or a group's account) signed in: the id and a new token.</summary>
        private static Dictionary<string, object> SignedIn(string id, HashSet<string> into)
        {
            if (into != null)
            {
                into.Add(id);
            }
            Dictionary<string, object> answer = Result(1, "success");
            answer["q_loginid"] = id;
            answer["token"] = NewToken(id);
            return answer;
        }

        private static Dictionary<string, object> Bind(string guest, string token, string id, string pass, string email)
        {
            string owner;
            if (!sGuests.Contains(guest))
            {
                return Result(-8, "Id Or Email is no exist");
            }
            if (!sTokens.TryGetValue(token, out owner) || owner != guest)
            {
                return Result(-3, "token is not value");
            }
            if (IsKnown(id))
            {
                return Result(-4, "id is exist");
            }
            sGuests.Remove(guest);
            sPasswords[id] = pass;
            sEmails[id] = email;
            foreach (string t in new List<string>(sTokens.Keys))
            {
                if (sTokens[t] == guest)
                {
                    sTokens[t] = id;
                }
            }
            Dictionary<string, object> answer = Result(1, "success");
            answer["loginid"] = id;
            return answer;
        }

        /// <summary>A forgotten password: a new one is set; with no mail here, the answer and the console tell it.</summary>
        private static Dictionary<string, object> ChangePass(string id, string email)
        {
            string kept;
            if (!sPasswords.ContainsKey(id) || !sEmails.TryGetValue(id, out kept) || !string.Equals(kept, email, StringComparison.OrdinalIgnoreCase))
            {
                return Result(-8, "Id Or Email is no exist");
            }
            const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
            char[] pass = new char[8];
            for (int i = 0; i < pass.Length; i++)
            {
                pass[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
            }
            sPasswords[id] = new string(pass);
            return Result(1, "new password sent to " + email + ": " + sPasswords[id]);
        }

        /// <summary>Another service's account (kind 2 Facebook): the first sign-in gives it a login id of its own.</summary>
        private static Dictionary<string, object> GroupLogin(string groupId, string kind)
        {
            string key = kind + ":" + groupId;
            string id;
            if (!sGroups.TryGetValue(key, out id))
            {
                id = NewId("group");
                sGroups[key] = id;
            }
            return SignedIn(id, null);
        }

        private static Dictionary<string, object> SaveCard(Dictionary<string, string> form)
        {
            if (!IsKnown(form["loginId"]))
            {
                return Result(-8, "Id Or Email is no exist");
            }
            sCards.Add(string.Join(" ", form["loginId"], form["serverNo"], form["flow"], form["cardNo"], form["callbackurl"], form["extraInfo"]));
            Console.WriteLine("account: card refused: " + sCards[sCards.Count - 1]);
            return Result(-98, "Func is not Ready");
        }

        private static bool IsKnown(string id)
        {
            return sPasswords.ContainsKey(id) || sGuests.Contains(id) || sGroups.ContainsValue(id);
        }

        private static string NewId(string prefix)
        {
            string id;
            do
            {
                id = prefix + (++sNextId);
            }
            while (IsKnown(id));
            return id;
        }

        private static string NewToken(string id)
        {
            string token = Guid.NewGuid().ToString("N");
            sTokens[token] = id;
            return token;
        }

        private static Dictionary<string, object> Result(int code, string message)
        {
            return new Dictionary<string, object> { { "code", code }, { "message", message } };
        }

        private static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
