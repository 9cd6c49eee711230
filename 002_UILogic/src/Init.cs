using GameSDK_QUARIZO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The account SDK's screens: it shows one panel at a time (start, id login, register, reset
/// password, bind, last login, messages), runs the Client_API requests the panels ask for, keeps
/// the signed-in account in SDK_Data, and hands it to the game's login once it is verified.
/// </summary>
public class Init : MonoBehaviour
{
    /// <summary>
    /// The answer code of a request the SDK server accepted.
    /// </summary>
    private const int CODE_SUCCESS = 1;

    public string GameID = string.Empty;
    public string GameKey = string.Empty;
    public byte PlatType;
    /// <summary>
    /// 0 internal test server, 1 the normal server, others the outside test server.
    /// </summary>
    public byte TestVersion = 1;

    public GameObject UI_Root;
    public GameObject UI_Start;
    public GameObject UI_IdLogin;
    public GameObject UI_Register;
    public GameObject UI_ResetPass;
    public GameObject UI_HasLogin;
    public GameObject UI_Bind;
    public GameObject UI_Msg;
    public GameObject UI_MsgCheck;

    private bool mIsInit;

    void Awake()
    {
        SDK_Data.mInit = this;
    }

    private bool CheckInit()
    {
        if (!mIsInit)
        {
            mIsInit = Client_API.Instance.Init(GameID, GameKey, PlatType, TestVersion, Debug.isDebugBuild);
        }
        return mIsInit;
    }

    private void ShowOnly(GameObject panel)
    {
        GameObject[] all = { UI_Start, UI_IdLogin, UI_Register, UI_ResetPass, UI_HasLogin, UI_Bind };
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != null)
            {
                all[i].SetActive(all[i] == panel);
            }
        }
    }

    /// <summary>
    /// Opens the SDK: the last login when one is kept, the start panel otherwise.
    /// </summary>
    public void Open_UI()
    {
        CheckInit();
        SDK_Data.Load_LastLogin();
        UI_Root.SetActive(true);
        if (SDK_Data.HaveLastLoginData)
        {
            ShowOnly(UI_HasLogin);
        }
        else
        {
            Open_UI_Start();
        }
    }

    public void Open_UI_Start()
    {
        ShowOnly(UI_Start);
    }

    public void Open_UI_IdLogin()
    {
        ShowOnly(UI_IdLogin);
    }

    public void Open_UI_Register()
    {
        ShowOnly(UI_Register);
    }

    public void Open_UI_ResetPass()
    {
        ShowOnly(UI_ResetPass);
    }

    public void Open_UI_Bind()
    {
        ShowOnly(UI_Bind);
    }

    public void Close_UI_Bind()
    {
        ShowOnly(UI_HasLogin);
    }

    public void Open_FBLogin()
    {
        SDK_Data.Login_Kind = 2;
        Singleton<FBManager>.Inst.LogIn();
    }

    public void Show_Msg(string msg)
    {
        UI_Msg.SetActive(true);
        SDK_Data.mMsg.Show_Msg(msg);
    }

    public void Close_MsgUI()
    {
        UI_Msg.SetActive(false);
    }

    public void Close_Msg_CHeck_UI()
    {
        UI_MsgCheck.SetActive(false);
    }

    #region requests

    public void Register(string id, string pass, string mail)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Apply(id, pass, mail, (code, msg) =>
        {
            SDK_Data.Result_Json result;
            if (!TryGetResult(code, msg, out result))
            {
                SDK_Data.mRegister.Enable_AllButton();
                return;
            }
            SDK_Data.isquick = 0;
            SDK_Data.Login_Kind = 1;
            SignedIn(id, result.message);
        }));
    }

    public void Login(string id, string pass)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Login(id, pass, (code, msg) =>
        {
            SDK_Data.Result_Json result;
            if (!TryGetResult(code, msg, out result))
            {
                SDK_Data.mLogin.Enable_Button();
                return;
            }
            SDK_Data.isquick = 0;
            SDK_Data.Login_Kind = 1;
            SignedIn(id, result.message);
        }));
    }

    public void Quick_Login()
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Quick_Login((code, msg) =>
        {
            SDK_Data.Result_Quick result = Parse<SDK_Data.Result_Quick>(code, msg);
            if (result == null || result.code != CODE_SUCCESS)
            {
                Show_Msg(result != null ? result.message : msg);
                SDK_Data.mStart.Enable_AllBtn();
                return;
            }
            SDK_Data.isquick = 1;
            SDK_Data.Login_Kind = 0;
            SignedIn(result.q_loginid, result.token);
        }));
    }

    /// <summary>
    /// Checks the kept token of the last login; a good one signs in again.
    /// </summary>
    public void Veri_Token(string token)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Verify(token, (code, msg) =>
        {
            SDK_Data.Result_Json result;
            if (!TryGetResult(code, msg, out result))
            {
                SDK_Data.Init();
                Open_UI_Start();
                return;
            }
            SignedIn(SDK_Data.LoginId, token);
        }));
    }

    /// <summary>
    /// Turns a quick login into an id of its own.
    /// </summary>
    public void Bind_Quick_Id(string id, string pass, string mail, string q_loginid, string token)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Quick_Bind(id, pass, mail, q_loginid, token, (code, msg) =>
        {
            SDK_Data.Result_Bind result = Parse<SDK_Data.Result_Bind>(code, msg);
            if (result == null || result.code != CODE_SUCCESS)
            {
                Show_Msg(result != null ? result.message : msg);
                SDK_Data.mBind.Enable_AllButton();
                return;
            }
            SDK_Data.LoginId = result.loginid;
            SDK_Data.isquick = 0;
            SDK_Data.Save_LastLogin();
            Close_UI_Bind();
            SDK_Data.mHasLogin.Reflesh_Data();
        }));
    }

    public void Change_Pass(string id, string mail)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Change_Pass(id, mail, (code, msg) =>
        {
            SDK_Data.Result_Json result;
            SDK_Data.mChange.Enable_AllButton();
            if (TryGetResult(code, msg, out result))
            {
                Show_Msg(result.message);
                Open_UI_IdLogin();
            }
        }));
    }

    /// <summary>
    /// Signs in through another account (Facebook is kind 2) with its id and token.
    /// </summary>
    public void Group_Login(int kind, string groupID, string groupToken)
    {
        if (!CheckInit())
        {
            return;
        }
        StartCoroutine(Client_API.Instance.Group_Login(groupID, kind.ToString(), groupToken, (code, msg) =>
        {
            SDK_Data.Result_Quick result = Parse<SDK_Data.Result_Quick>(code, msg);
            if (result == null || result.code != CODE_SUCCESS)
            {
                Show_Msg(result != null ? result.message : msg);
                SDK_Data.mHasLogin.Enable_AllButton();
                return;
            }
            SDK_Data.Login_Kind = kind;
            SDK_Data.Group_Id = groupID;
            SDK_Data.Group_Token = groupToken;
            SignedIn(result.q_loginid, result.token);
        }));
    }

    #endregion

    /// <summary>
    /// A request's answer: code CODE_SUCCESS from Client_API carries the server's JSON; anything
    /// else is the request's own error text.
    /// </summary>
    private T Parse<T>(int code, string msg) where T : class
    {
        if (code != CODE_SUCCESS)
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(msg);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    private bool TryGetResult(int code, string msg, out SDK_Data.Result_Json result)
    {
        result = Parse<SDK_Data.Result_Json>(code, msg);
        if (result == null || result.code != CODE_SUCCESS)
        {
            Show_Msg(result != null ? result.message : msg);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The account is signed in: it is kept for next time and the game logs in with it.
    /// </summary>
    private void SignedIn(string loginID, string token)
    {
        SDK_Data.LoginId = loginID;
        SDK_Data.AccessToken = token;
        SDK_Data.HaveLastLoginData = true;
        SDK_Data.Save_LastLogin();
        UI_Root.SetActive(false);
        Singleton<LoginManager>.Inst.DoLogin(loginID, token);
    }
}
