/*
 * Wraps a set of account and payment calls to a remote platform as Unity coroutines, each of which
 * checks its inputs, signs them and posts them as a form. Init must run first: it stores the game
 * id, key, debug flag and platform type on the singleton instance and picks the base URL that
 * every later request starts with. Each request method checks empty fields and lengths, builds an
 * MD5 hash from GAMEKEY, GAMEID, its own fields and a fresh timestamp, posts a WWWForm to PLAT_URL
 * plus its page name, and reports through a CallBack_Result delegate. A local check that fails
 * reports a negative code with text from Get_Message; a finished request reports 1 with the
 * response body, or 0 with the transport error.
 */
using UnityEngine;
using System.Collections;
using System;

namespace GameSDK_QUARIZO
{
    /// <summary>
    /// Configuration lives in instance fields that Init sets, so requests must run on the same
    /// instance that Init configured; DesignPattern.SignleTon&lt;Client_API&gt; is the base type.
    /// </summary>
    public class Client_API : DesignPattern.SignleTon<Client_API>
    {
        //Method
        #region static method
        const string NORMAL_SSL_URL = "https://sdk-prod.example/";
        /// <summary>
        /// PLAT_URL 正式區
        /// </summary>
        const string NORMAL_URL = "http://sdk-prod.example/";

        /// <summary>
        /// PLAT_URL  測試區(外部)
        /// </summary>
        const string TEST_Out_URL = "http://sdk-test.example/";

        /// <summary>
        /// PLAT_URL 測試區(公司內部)
        /// </summary>
        const string TEST_Com_URL = "http://sdk-internal.example/";

        /// <summary>
        /// FUNC Apply
        /// </summary>
        const string FUNC_APPLY = "Apply.aspx";

        /// <summary>
        /// FUNC Login
        /// </summary>
        const string FUNC_LOGIN = "Login.aspx";
        /// <summary>
        /// FUNC Verify
        /// </summary>
        const string FUNC_VERIFY = "Verify_Token.aspx";

        /// <summary>
        /// FUNC Quick
        /// </summary>
        const string FUNC_QUICK = "Quick_Login.aspx";

        /// <summary>
        /// FUNC Bind
        /// </summary>
        const string FUNC_BIND = "Quick_Bind.aspx";

        /// <summary>
        /// FUNC Chg Password
        /// </summary>
        const string FUNC_CHANGE = "Change_Pass.aspx";

        /// <summary>
        /// FUNC Group_Login
        /// </summary>
        const string FUNC_GROUPLOGIN = "Group_Login.aspx";

        /// <summary>
        /// FUNC 9_Save
        /// </summary>
        const string FUNC_SAVE9CARD = "Save_9Card.aspx";

        //LENGTH
        const byte len_min_id = 6;
        /// <summary>
        /// Inclusive bounds for login ids: an id of 6 or 15 characters passes, while 5 or 16
        /// characters reports -6.
        /// </summary>
        const byte len_max_id = 15;
        /// <summary>
        /// Inclusive password bounds used by Apply, Login and Quick_Bind; for example, a
        /// 13-character password fails with -6.
        /// </summary>
        const byte len_min_pass = 6;
        const byte len_max_pass = 12;
        /// <summary>
        /// Applies only when ISEMAIL is true; a 51-character address then reports -10.
        /// </summary>
        const byte len_max_email = 50;

        #endregion

        #region 初始值設定(執行前設定)

        /// <summary>
        /// GAMEID is sent as a field in every form; GAMEKEY is never sent and only enters the hash
        /// string, always first in the concatenation.
        /// </summary>
        string GAMEID = string.Empty;
        string GAMEKEY = string.Empty;
        /// <summary>
        /// Read by Init to choose PLAT_URL: 0 gives TEST_Com_URL, 1 gives NORMAL_SSL_URL, and any
        /// other value, such as 2, gives TEST_Out_URL.
        /// </summary>
        byte TEST_VERSION = 1; //0:TEST_Com  1:NORMAL  其他:TEST_Out
        /// <summary>
        /// When true, requests log their inputs, URLs, hashes and responses through Debug.Log; it
        /// changes no request content.
        /// </summary>
        bool DEBUG = false;
        /// <summary>
        /// Set by Init and shown by Call_Str; the request methods never read it, so they do not
        /// refuse to run before Init.
        /// </summary>
        bool ISINIT = false;
        /// <summary>
        /// Gates the email format and length checks in Apply, Quick_Bind and Change_Pass; with its
        /// starting value of false, those checks are skipped and any email is sent as given.
        /// </summary>
        bool ISEMAIL = false;

        byte PLAT_TYPE = 0;
        /// <summary>
        /// Empty until Init runs; request URLs are built as PLAT_URL + page + "?rr=" + timestamp,
        /// so a request made before Init gets a URL with no host part.
        /// </summary>
        string PLAT_URL = "";

        /// <summary>
        /// Init初始化
        /// </summary>
        /// <param name="_gameid"></param>
        /// <param name="_gamekey"></param>
        /// <param name="_plattype"></param>
        /// <param name="_test_version"></param>
        /// <param name="_debug"></param>
        public bool Init(string _gameid, string _gamekey, byte _plattype, byte _test_version, bool _debug)
        {
            // Stores the settings, sets ISINIT, then picks PLAT_URL from TEST_VERSION; it returns
            // true at the end, or logs the exception message and returns false if any step throws.
            try
            {
                this.GAMEID = _gameid;
                this.GAMEKEY = _gamekey;

                this.DEBUG = _debug;
                this.TEST_VERSION = _test_version;
                this.PLAT_TYPE = _plattype;

                // ISINIT is set before the URL is chosen, so it already reads true if a later step
                // throws and Init returns false.
                this.ISINIT = true;


                #region 設定網址


                // Each branch logs the chosen URL whatever DEBUG holds, unlike the DEBUG-gated
                // success line below.
                if (TEST_VERSION == 0) { this.PLAT_URL = TEST_Com_URL; Debug.Log("[TEST_Com  VERSION] ==>" + PLAT_URL); }
                else if (TEST_VERSION == 1)
                {
                    this.PLAT_URL = NORMAL_SSL_URL;
                    Debug.Log("[NORMAL  VERSION] ==>" + PLAT_URL);
                }
                else { PLAT_URL = TEST_Out_URL; Debug.Log("[TEST_Out   VERSION] ==>" + PLAT_URL); }
                #endregion

                if (this.DEBUG) { Debug.Log("[QUARIZO]Init Success " + string.Format("GAMEID:{0} PLATTYPE:{1}", this.GAMEID, PLAT_TYPE)); }
                return true;
            }
            catch (Exception ex) { Debug.LogError("@@[QUARIZO]intial error:" + ex.Message); return false; }
        }

        /// <summary>
        /// 呼叫物件參數
        /// </summary>
        /// <returns></returns>
        public string Call_Str()
        {
            // Builds a one-line summary of the stored settings, GAMEKEY included in plain text; it
            // shows whatever Init last stored, or the field defaults if Init never ran.
            return string.Format("[QUARIZO] GAMEID={0} GAMEKEY={1} DEBUG={2} INIT={3} PLATTYPE={4}", GAMEID, GAMEKEY, DEBUG, ISINIT, PLAT_TYPE);
        }

        /// <summary>
        /// 申請函數的回覆
        /// </summary>
        /// <param name="code">錯誤號碼</param>
        /// <param name="returnmsg">訊息</param>
        public delegate void CallBack_Result(int code, string returnmsg);

        #endregion

        #region 函式

        /// <summary>
        /// 申請遊戲帳號-IEnumerator
        /// </summary>
        /// <param name="loginid">申請帳號</param>
        /// <param name="loginpass">申請密碼</param>
        /// <param name="email">email</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Apply(string loginid, string loginpass, string email, CallBack_Result CallBack)
        {
            // Runs as a coroutine, so the caller must drive it, for example with StartCoroutine;
            // on every path the callback is invoked exactly once, either by a check that then ends
            // with yield break or after the request finishes.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Apply INIT  {0} {1}", loginid, email)); }

            // Only the empty string is caught here; a null loginid or loginpass passes this test
            // and then throws NullReferenceException at the Length check below when the coroutine
            // runs.
            if (loginid == "") { CallBack(-6, Get_Message(-6)); /*申請id不得為空白*/ yield break; }
            if (loginpass == "") { CallBack(-6, Get_Message(-6)); /*申請密碼不得為空白*/ yield break; }

            // Only length is tested, not which characters are used; for example, an id of
            // "abcdefg" (7 characters) passes, and Get_Message(-6) gives "id or pass rules error"
            // on failure.
            if (loginid.Length < len_min_id || loginid.Length > len_max_id) { CallBack(-6, Get_Message(-6)); /*申請id 6-15的英數字*/ yield break; }
            if (loginpass.Length < len_min_pass || loginpass.Length > len_max_pass) { CallBack(-6, Get_Message(-6)); /*申請pwd密碼6-12英數字*/ yield break; }

            // An empty or null email skips both checks; a non-empty one must pass
            // Txt_Utility.Is_Email and be at most 50 characters, else the callback gets -10,
            // "email have error".
            if (ISEMAIL)
            {
                if (!String.IsNullOrEmpty(email))
                {
                    if (!Txt_Utility.Is_Email(email)) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
                    if (email.Length > len_max_email) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
                }
            }


            // This one timestamp is hashed, sent as timeStamp and appended as rr, so all three
            // uses must come from this single call.
            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, loginid, loginpass, email, timestamp; each method has
            // its own fixed order, and reordering or adding a value gives a different hash for the
            // same inputs.
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + loginid + loginpass + email + timestamp);
            if (DEBUG) { Debug.Log("[QUARIZO] Apply hash:" + hash); }

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("loginId", loginid);
            form.AddField("loginPass", loginpass);
            form.AddField("email", email);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            // The rr query value puts the current timestamp in each request URL, while the signed
            // fields travel in the form body.
            msg = PLAT_URL + FUNC_APPLY + "?rr=" + timestamp;
            // chksum is built only for the DEBUG log line below and is not sent.
            chksum = string.Format("?gameid={0}&loginid={1}&email={2}&timestamp={3}&hash={4}", GAMEID, loginid, email, timestamp, hash);
            if (DEBUG) { Debug.Log("[QUARIZO] Apply url " + msg + " temp:" + chksum); }
            #endregion
            // Passing a form makes WWW send a POST; the using block disposes it only after the
            // callback has read text or error.
            using (WWW one = new WWW(msg, form))
            {
                // Yielding the WWW suspends the coroutine until the request finishes.
                yield return one;
                // Code 1 means only that the HTTP exchange completed; the server's own result is
                // inside the text passed on unparsed, while code 0 carries the transport error
                // string.
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Apply Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Apply Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 帳號登入-IEnumerator
        /// </summary>
        /// <param name="loginid">登入id</param>
        /// <param name="loginpass">登入密碼</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Login(string loginid, string loginpass, CallBack_Result CallBack)
        {
            // Same checking, signing and posting as Apply without the email: the hash covers
            // GAMEKEY, GAMEID, loginid, loginpass and timestamp, and the form carries each of them
            // except the key.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Login INIT  {0}", loginid)); }

            if (loginid == "") { CallBack(-6, Get_Message(-6)); /*申請id不得為空白*/ yield break; }
            if (loginpass == "") { CallBack(-6, Get_Message(-6)); /*申請密碼不得為空白*/ yield break; }

            if (loginid.Length < len_min_id || loginid.Length > len_max_id) { CallBack(-6, Get_Message(-6)); /*申請id 6-15的英數字*/ yield break; }
            if (loginpass.Length < len_min_pass || loginpass.Length > len_max_pass) { CallBack(-6, Get_Message(-6)); /*申請pwd密碼6-12英數字*/ yield break; }


            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + loginid + loginpass + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("loginId", loginid);
            form.AddField("loginPass", loginpass);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_LOGIN + "?rr=" + timestamp;
            if (DEBUG) { Debug.Log("[QUARIZO] Login url " + msg); }
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Login Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Login Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 檢查token-IEnumerator
        /// </summary>
        /// <param name="token">token識別碼</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Verify(string token, CallBack_Result CallBack)
        {
            // Only an empty token is rejected locally, with -11, "token is empty"; any other token
            // is signed and posted for the server to judge.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            string Result = string.Empty;

            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Verify INIT  {0}", token)); }

            if (token == "") { CallBack(-11, Get_Message(-11)); yield break; }

            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, token, timestamp.
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + token + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("token", token);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_VERIFY + "?rr=" + timestamp;
            if (DEBUG) { Debug.Log("[QUARIZO] Verify url " + msg); }
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Verify Return " + one.text); }
                    Result = one.text;
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Verify Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 快登-IEnumerator
        /// </summary>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Quick_Login(CallBack_Result CallBack)
        {
            // Takes no user input, so there is no local check and the callback always comes from
            // the request; the hash covers only GAMEKEY, GAMEID and timestamp.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            string Result = string.Empty;
            if (DEBUG) { Debug.Log("[QUARIZO] Quick_Login INIT  {0}"); }

            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_QUICK + "?rr=" + timestamp;
            if (DEBUG) { Debug.Log("[QUARIZO] Quick_Login PARAM:" + GAMEID + " timeStamp:" + timestamp + " hash:" + hash); }
            if (DEBUG) { Debug.Log("[QUARIZO] Quick_Login URL:" + msg); }
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Quick_Login Return " + one.text); }
                    Result = one.text;
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Quick_Login Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 快速綁定機制-IEnumerator
        /// </summary>
        /// <param name="loginid">登入名字</param>
        /// <param name="loginpass">登入密碼</param>
        /// <param name="email">email</param>
        /// <param name="q_loginid">原始快登id</param>
        /// <param name="token">token識別碼</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Quick_Bind(string loginid, string loginpass, string email, string q_loginid, string token, CallBack_Result CallBack)
        {
            // Sends a quick-login identity, q_loginid and token, together with a new loginid,
            // password and email; loginid and loginpass get the same checks as Apply, while
            // q_loginid and token are sent unchecked.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Quick_Bind INIT  {0} {1} {2} {3}", loginid, email, q_loginid, token)); }

            if (loginid == "") { CallBack(-6, Get_Message(-6)); /*申請id不得為空白*/ yield break; }
            if (loginpass == "") { CallBack(-6, Get_Message(-6)); /*申請密碼不得為空白*/ yield break; }

            if (loginid.Length < len_min_id || loginid.Length > len_max_id) { CallBack(-6, Get_Message(-6)); /*申請id 6-15的英數字*/ yield break; }
            if (loginpass.Length < len_min_pass || loginpass.Length > len_max_pass) { CallBack(-6, Get_Message(-6)); /*申請pwd密碼6-12英數字*/ yield break; }
            if (ISEMAIL)
            {
                if (!String.IsNullOrEmpty(email))
                {
                    if (!Txt_Utility.Is_Email(email)) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
                }
                // With ISEMAIL true, this length test runs for every email, an empty one included;
                // a null email throws NullReferenceException here.
                if (email.Length > len_max_email) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
            }

            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, q_loginid, token, loginid, loginpass, email,
            // timestamp; the form fields below are added in that same order.
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + q_loginid + token + loginid + loginpass + email + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("q_loginid", q_loginid);
            form.AddField("token", token);
            form.AddField("loginId", loginid);
            form.AddField("loginPass", loginpass);
            form.AddField("email", email);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_BIND + "?rr=" + timestamp;
            if (DEBUG) { Debug.Log("[QUARIZO] Quick_Bind url " + msg); }
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Quick_Bind Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Quick_Bind Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 變更密碼-IEnumerator
        /// </summary>
        /// <param name="loginid">變更密碼登入id</param>
        /// <param name="email">email</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Change_Pass(string loginid, string email, CallBack_Result CallBack)
        {
            // Sends loginid and email with no password; the id gets the same 6 to 15 length rule
            // as the other methods, and the email gets the ISEMAIL-gated checks laid out as in
            // Quick_Bind.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Change_Pass INIT  {0} {1}", loginid, email)); }

            if (loginid == "") { CallBack(-6, Get_Message(-6)); /*申請id不得為空白*/ yield break; }

            if (loginid.Length < len_min_id || loginid.Length > len_max_id) { CallBack(-6, Get_Message(-6)); /*申請id 6-15的英數字*/ yield break; }
            // As in Quick_Bind, the length test sits outside the empty test, so with ISEMAIL true
            // a null email throws at email.Length.
            if (ISEMAIL)
            {
                if (!String.IsNullOrEmpty(email))
                {
                    if (!Txt_Utility.Is_Email(email)) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
                }
                if (email.Length > len_max_email) { CallBack(-10, Get_Message(-10)); /*Email 無效*/ yield break; }
            }

            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, loginid, email, timestamp.
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + loginid + email + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("loginId", loginid);
            form.AddField("email", email);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_CHANGE + "?rr=" + timestamp;
            if (DEBUG) { Debug.Log("[QUARIZO] Change_Pass url " + msg); }
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Change_Pass Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Change_Pass Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 群組登入-IEnumerator
        /// </summary>
        /// <param name="groupid">群id</param>
        /// <param name="groupkind">群類別</param>
        /// <param name="grouptoken">群token</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Group_Login(string groupid, string groupkind, string grouptoken, CallBack_Result CallBack)
        {
            // Signs in through a group identity given as id, kind and token; none of these get
            // length rules, only empty-string checks.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Group_Login INIT  {0} {1} {2}", groupid, groupkind, grouptoken)); }

            // An empty groupid or groupkind reports -6, while an empty grouptoken reports -11, the
            // same code Verify uses for a missing token.
            if (groupid == "") { CallBack(-6, Get_Message(-6)); /*群id不得為空白*/ yield break; }
            if (groupkind == "") { CallBack(-6, Get_Message(-6)); /*群類別不得為空白*/ yield break; }
            if (grouptoken == "") { CallBack(-11, Get_Message(-11)); /*群token不得為空白*/ yield break; }




            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, groupid, groupkind, grouptoken, timestamp; unlike the
            // other methods, this one logs only the response under DEBUG, not its URL.
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + groupid + groupkind + grouptoken + timestamp);

            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("groupid", groupid);
            form.AddField("groupkind", groupkind);
            form.AddField("grouptoken", grouptoken);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);
            msg = PLAT_URL + FUNC_GROUPLOGIN + "?rr=" + timestamp;
            #endregion
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Group_Login Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Group_Login Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }

        /// <summary>
        /// 儲值9卡系統-IEnumerator
        /// </summary>
        /// <param name="loginid">登入id</param>
        /// <param name="cardno">9卡卡號</param>
        /// <param name="cardpass">9卡卡密</param>
        /// <param name="serverno">歸屬伺服器</param>
        /// <param name="flowno">贈送比例</param>
        /// <param name="callbackurl">訂單返回網址</param>
        /// <param name="extraInfo">額外訊息</param>
        /// <param name="CallBack">回呼</param>
        public IEnumerator Save_9Card(string loginid, string serverno, string flowno, string cardno, string cardpass, string callbackurl, string extraInfo, CallBack_Result CallBack)
        {
            // The argument order puts serverno and flowno before cardno and cardpass; flowno,
            // callbackurl and extraInfo get no checks and may be empty.
            string msg = string.Empty;
            string hash = string.Empty;
            string timestamp = string.Empty;
            string chksum = string.Empty;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Save_9Card INIT  {0} {1} {2} {3} {4} {5}", loginid, serverno, flowno, cardno, callbackurl, extraInfo)); }

            if (loginid == "") { CallBack(-6, Get_Message(-6)); /*申請id不得為空白*/ yield break; }
            // An empty serverno reports -15, which Get_Message has no case for, so the callback
            // text comes from its default branch.
            if (serverno == "") { CallBack(-15, Get_Message(-15)); /*封包錯誤*/ yield break; }
            // An empty card number or card password both report -2, "param miss".
            if (cardno == "") { CallBack(-2, Get_Message(-2)); yield break; }
            if (cardpass == "") { CallBack(-2, Get_Message(-2)); yield break; }


            timestamp = Txt_Utility.GetTimeStamp(System.DateTime.Now);
            // Hash order is GAMEKEY, GAMEID, loginid, serverno, flowno, cardno, cardpass,
            // callbackurl, extraInfo, timestamp; note the form names flowno as "flow".
            hash = Txt_Utility.SetHash_Md5(GAMEKEY + GAMEID + loginid + serverno + flowno + cardno + cardpass + callbackurl + extraInfo + timestamp);
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Save_9Card hssh{0}", hash)); }
            #region 建立HASH
            WWWForm form = new WWWForm();
            form.AddField("gameId", GAMEID);
            form.AddField("loginId", loginid);
            form.AddField("serverNo", serverno);
            form.AddField("flow", flowno);
            form.AddField("cardNo", cardno);
            form.AddField("cardPass", cardpass);
            form.AddField("callbackurl", callbackurl);
            form.AddField("extraInfo", extraInfo);
            form.AddField("timeStamp", timestamp);
            form.AddField("hash", hash);

            msg = PLAT_URL + FUNC_SAVE9CARD + "?rr=" + timestamp;
            // param mirrors the form as a query string for the DEBUG log only and is never sent;
            // it leaves out cardPass, and its values are joined without escaping.
            string param = "gameId=" + GAMEID + "&loginId=" + loginid + "&serverNo=" + serverno + "&flow=" + flowno + "&cardNo=" + cardno + "&extraInfo=" + extraInfo + "&callbackurl=" + callbackurl + "&timeStamp=" + timestamp + "&hash=" + hash;
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Save_9Card URL={0}", msg)); }
            if (DEBUG) { Debug.Log(string.Format("[QUARIZO] Save_9Card param={0}", param)); }
            #endregion
            // Same POST-and-wait pattern as the other methods: code 1 with the body when error is
            // empty, otherwise code 0 with the error text.
            using (WWW one = new WWW(msg, form))
            {
                yield return one;
                if (string.IsNullOrEmpty(one.error))
                {
                    if (DEBUG) { Debug.Log("[QUARIZO] Save_9Card Return " + one.text); }
                    CallBack(1, one.text);
                }
                else
                {
                    if (DEBUG) { Debug.Log("@@[QUARIZO] ERROR Save_9Card Return " + one.error); }
                    CallBack(0, one.error);
                }
            }
        }


        #endregion
        #region inherition-method
        /// <summary>
        /// 錯誤號碼翻譯
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private string Get_Message(int code)
        {
            // Maps a result code to a fixed English message; this class calls it only with its
            // local check codes (-2, -6, -10, -11 and -15), so the other cases are not reached
            // from here.
            string message = string.Empty;
            switch (code)
            {
                case -1:
                    message = "hash error";
                    break;
                case -2:
                    message = "param miss";
                    break;
                case -3:
                    message = "token is not value";
                    break;
                case -4:
                    message = "id is exist";
                    break;
                case -5:
                    message = "gameid not exist";
                    break;
                case -6:
                    message = "id or pass rules error";
                    break;
                case -7:
                    message = "Id Or Pass error";
                    break;
                case -8:
                    message = "Id Or Email is no exist";
                    break;
                case -9:
                    message = "over time";
                    break;
                case -10:
                    message = "email have error";
                    break;
                case -11:
                    message = "token is empty";
                    break;
                case -12:
                    message = "Group Token is Error";
                    break;
                case -98:
                    message = "Func is not Ready";
                    break;
                case -99:
                    message = "exception error";
                    break;
                case 1:
                    message = "success";
                    break;
                // Any code with no case, such as -15 or 0, leaves message as string.Empty.
                default:

                    break;
            }
            return message;
        }
        #endregion
    }

}
