/*
 * Keeps login state in static fields and saves the last login as one line of JSON under the app's
 * persistent data folder. Save_LastLogin copies the statics into a Data_LastLogin and writes it
 * with CreateFile. Load_LastLogin reads it back with LoadFile and either restores the statics or
 * calls Init to clear them. A file is accepted only when its game_version equals GAME_VERSION and
 * both login id and token are non-empty. Small regex checks for account input are also here.
 */
using GameSDK_QUARIZO;
using Newtonsoft.Json;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class SDK_Data  {
    internal static byte plat_no = 1;
    internal const string GAMEID = "YOUR_GAME_ID";
    internal const string GAMEKEY = "YOUR_GAME_KEY";
    internal const byte GAME_VERSION = 1;
    internal const bool ISLOG = false;
    internal const byte game_style = 0;

    public static string LoginId = string.Empty;
    public static string AccessToken = string.Empty;

    public static int isquick = 0;
    internal const string VERSION_NO = "1.11";
    internal const string PC_FacebookLoginUrl = "https://980xplatform.lorletix.net/Fb_Login/";
    public static int Login_Kind = 1;
    public static byte LANGUAGE_NO = 1;

    public class Result_Json
    {
        public Result_Json()
        { }
        public int code { get; set; }
        public string message { get; set; }
    }
    public class Result_Quick
    {
        public Result_Quick()
        { }
        public int code { get; set; }
        public string message { get; set; }
        public string q_loginid { get; set; }
        public string token { get; set; }

    }
    public class Result_Bind
    {
        public Result_Bind()
        { }
        public int code { get; set; }
        public string message { get; set; }
        public string loginid { get; set; }
    }
    /// <summary>
    /// Serialized as is by Save_LastLogin, so each property name is a key in the saved file;
    /// renaming one makes older files load that field as its default.
    /// </summary>
    public class Data_LastLogin
    {
        public Data_LastLogin()
        { }
        /// <summary>
        /// Compared with GAME_VERSION on load, so raising that constant discards every file saved
        /// before.
        /// </summary>
        public byte game_version { get; set; }
        public string loginid { get; set; }
        public string token { get; set; }
        public int isquick { get; set; }
        public int login_kind { get; set; }
        public string group_id { get; set; }
        public string group_name { get; set; }
        public string group_token { get; set; }
    }

    public static bool mIsFBSend = false;
    public static bool mIsFBGet = false;

    public static int mCount = 0;
    public static int MaxLoginCount = 60;
    public static float mTime = 0f;
    public static WWW mFBGet = null;
    public static string Group_Id = string.Empty;
    public static string Group_Name = string.Empty;
    public static string Group_Token = string.Empty;

    public static bool FBLoginDone = false;
    public static bool HaveLastLoginData = false;

    public static bool HasInGame = false;

    internal const string foldername_com = "QUARIZO";
    /// <summary>
    /// Built once when the class is first used; saved files sit at this path followed by "//" and
    /// the file name.
    /// </summary>
    public static string SDK_FOLDER = Application.persistentDataPath + "//" + foldername_com;
    internal const string filename_lastlogin = "lastlogin.txt";

    public static string bind_loginid = string.Empty;

    public static byte msg_check_no = 0;

    public static Init mInit = null;
    public static Msg mMsg = null;
    public static Msg_Check mMsg_Check = null;
    public static S_G03_2 mBind = null;
    public static S_G04 mChange = null;
    public static S_G01 mStart = null;
    public static S_G03 mLogin = null;
    public static S_G02 mRegister = null;
    public static S_G03_1 mHasLogin = null;

    public static byte min_id_len = 6;
    public static byte max_id_len = 15;

    public static byte min_pass_len = 6;
    public static byte max_pass_len = 12;

    public static string temp_code = string.Empty;

    /// <summary>
    /// Clears the login fields and HaveLastLoginData. Login_Kind drops to 0 here, not to its
    /// initial 1, and the Facebook and polling fields are left as they are.
    /// </summary>
    public static void Init() { 
        LoginId = string.Empty;
        AccessToken = string.Empty;
        isquick = 0;
        Login_Kind = 0;
        Group_Id = string.Empty;
        Group_Token = string.Empty;
        Group_Name = string.Empty;
        HaveLastLoginData = false;
    }

    /// <summary>
    /// JsonConvert writes the object on one line by default, which lets LoadFile read it back with
    /// a single ReadLine.
    /// </summary>
    public static void Save_LastLogin()
    {
        Debug.Log("Save_LastLogin");

        string info = string.Empty;

        Data_LastLogin data = new Data_LastLogin();
        data.game_version = GAME_VERSION;
        data.loginid = LoginId;
        data.token = AccessToken;
        data.isquick = isquick;
        data.login_kind = Login_Kind;
        data.group_id = Group_Id;
        data.group_name = Group_Name;
        data.group_token = Group_Token;
        info = JsonConvert.SerializeObject(data);
        CreateFile(filename_lastlogin, info);
    }

    /// <summary>
    /// A missing file gives an empty string and leaves every static untouched. A null from LoadFile
    /// passes the empty-string test and reaches the try block. There, any exception during parsing
    /// or copying goes to the catch and resets state through Init.
    /// </summary>
    public static void Load_LastLogin()
    {
        string data = LoadFile(filename_lastlogin);

        if (data != string.Empty)
        {
            try
            {
                Data_LastLogin j_result = JsonConvert.DeserializeObject<Data_LastLogin>(data);

                if (j_result.game_version == GAME_VERSION)
                {
                    HaveLastLoginData = true;
                    LoginId = j_result.loginid;
                    AccessToken = j_result.token;
                    isquick = j_result.isquick;
                    Login_Kind = j_result.login_kind;

                    Group_Id = j_result.group_id;
                    Group_Name = j_result.group_name;
                    Group_Token = j_result.group_token;

                    // The fields were already copied, so Init must clear them again, including the
                    // HaveLastLoginData just set.
                    if (LoginId == string.Empty || AccessToken == string.Empty)
                    {
                        Init();
                    }
                }
                else
                { 
                    Init();
                }
            }
            catch (System.Exception)
            {
                Init();
            }
        }
    }

    private static void CreateFolder()
    {
        if (!Directory.Exists(SDK_FOLDER))
        {
            Directory.CreateDirectory(SDK_FOLDER);
        }
    }

    /// <summary>
    /// Makes the folder and deletes any old file first, so each save replaces the whole content. An
    /// exception from WriteLine is swallowed, and the writer is closed in finally either way.
    /// CreateText sits outside the try, so its exceptions reach the caller.
    /// </summary>
    private static void CreateFile(string filename , string info)
    {
        CreateFolder();

        FileInfo fileInfo = new FileInfo(SDK_FOLDER + "//" + filename);

        if (fileInfo.Exists)
        {
            DeleteFile(filename);
        }

        StreamWriter sw = fileInfo.CreateText();

        try
        {
            sw.WriteLine(info);
        }
        catch (System.Exception)
        { }
        finally
        {
            sw.Close();
            sw.Dispose();
        }
    }

    public static void DeleteFile(string filename)
    {
        File.Delete(SDK_FOLDER + "//" + filename);
    }

    /// <summary>
    /// Returns only the first line, an empty string when the file does not exist, and null when
    /// opening fails or the file is empty.
    /// </summary>
    private static string LoadFile(string filename)
    {
        string fileinfo = string.Empty;
        StreamReader sr = null;

        if (File.Exists(SDK_FOLDER + "//" + filename))
        {
            try
            {
                sr = File.OpenText(SDK_FOLDER + "//" + filename);
            }
            catch (System.Exception)
            { 
                return null;
            }

            fileinfo = sr.ReadLine();

            sr.Close();
            sr.Dispose();
        }
        else 
        { 
            fileinfo = string.Empty;

        }

        return fileinfo;
    }

    /// <summary>
    /// Returns false regardless of platform.
    /// </summary>
    public static bool IsStandalone()
    {
        return false;
    }

    /// <summary>
    /// The pattern matches any character outside ASCII letters and digits, and the result is
    /// negated: "abc123" gives true, "ab_1" false, and an empty string true.
    /// </summary>
    public static bool IsNumandEG(string word)
    {
        Regex reg = new Regex(@"[^A-Za-z0-9]");

        return !reg.IsMatch(word);

    }

    /// <summary>
    /// Expects word characters, hyphens or dots before the @. After it come dotted labels or a
    /// bracket with three numeric groups. It ends in 2 to 4 letters or 1 to 3 digits, plus an
    /// optional closing bracket.
    /// </summary>
    public static bool Is_Email(string email)
    {
        return Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
}
