/*
 * Drives Facebook sign-in and account binding on two paths. On mobile builds LogIn and Binding ask
 * the Facebook SDK for read permissions, and LogInResult or BindingResult take the user id and
 * access token from the result. On standalone builds SendFBLogin opens a browser page keyed by a
 * new GUID. FBUpdate, called each frame, then polls GetFBToken about once a second until the
 * server returns an id and token or 60 attempts fail. The token then goes either to
 * LoginManager.DoFBLogin or into an SDK_LOGIN_TEMPCODE_FB packet; on standalone,
 * LoginManager.IsLogin picks which.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FBManager : Singleton<FBManager> {
    /// <summary>
    /// Set while a GetFBToken request is in flight so FBUpdate starts no second one; cleared when a
    /// poll fails or the flow is reset.
    /// </summary>
    private bool mIsFBGet;
    /// <summary>
    /// Set once the browser page has been opened; FBUpdate polls only while this is true.
    /// </summary>
    private bool mIsFBSend;
    private int mCount;
    /// <summary>
    /// Seconds counted toward the next poll; it stops growing during a request because FBUpdate
    /// returns early then.
    /// </summary>
    private float mTime;
    private WWW mFBGet;
    private const int MaxLoginCount = 60;
    private string lastResponse = string.Empty;
    private string fbname = string.Empty;
    private string fbToken = string.Empty;
    private string status = "Ready";

    /// <summary>
    /// GUID sent to the login page and reused by every poll so the server can pair the two;
    /// ClearStandaloneLoginInfo empties it.
    /// </summary>
    private string tempcode = string.Empty;

    protected string LastResponse {
        get {
            return this.lastResponse;
        }
        set {
            this.lastResponse = value;
        }
    }

    protected string Status {
        get {
            return this.status;
        }
        set {
            this.status = value;
        }
    }

    public void SetInit()
    {
        D.log("FB init done", new object[0]);
        if (FB.IsLoggedIn)
        {
            D.log("FB Logged In", new object[0]);
        }
    }

    /// <summary>
    /// Pauses the game with Time.timeScale 0 while it is hidden, and restores 1 and reports app
    /// activation to Facebook when it is shown again.
    /// </summary>
    public void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Null when the UI manager does not exist or the UCID_101 component is not a UI101_Login.
    /// </summary>
    public UI101_Login LoginUI
    {
        get
        {
            if (MonoSingleton<UGUIManager>.Inst != null)
            {
                return MonoSingleton<UGUIManager>.Inst.GetUIComponent(UGUIComponentID.UCID_101) as UI101_Login;
            }
            return null;
        }
    }

    public bool isLogin()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// Standalone builds skip the SDK login dialog and use the browser and polling flow instead.
    /// </summary>
    public void LogIn()
    {
        if (GFunction.IsStandalone())
        {
            CoroutineMgr.StartCoroutineEx(SendFBLogin());
        }
        else
        {
                    List<string> list = new List<string>();
            list.Add("public_profile");
            list.Add("email");
            list.Add("user_friends");
                    FB.LogInWithReadPermissions(list, new FacebookDelegate<ILoginResult>(this.LogInResult));
        }
    }

    /// <summary>
    /// When the login UI cannot be found, nothing happens, not even the Facebook logout.
    /// </summary>
    public void LogOut()
    {
        if (LoginUI != null)
        {
            FB.LogOut();
            LoginUI.SetFBLogBtn(true);
        }
    }
    #region FB登入流程

    /// <summary>
    /// Sends the same permission request as LogIn but routes the reply to BindingResult; on
    /// standalone it starts the same browser flow as LogIn.
    /// </summary>
    public void Binding()
    {
        if (GFunction.IsStandalone())
        {
            CoroutineMgr.StartCoroutineEx(SendFBLogin());
        }
        else
        {

            List<string> list = new List<string>();
            list.Add("public_profile");
            list.Add("email");
            list.Add("user_friends");
            FB.LogInWithReadPermissions(list, new FacebookDelegate<ILoginResult>(this.BindingResult));
        }
    }

    /// <summary>
    /// The status block only records and logs text, and on an empty response Status keeps its
    /// previous value. Whether to go on rests on FB.IsLoggedIn. Only the token is pushed into the
    /// packet. Otherwise text 28071 is shown.
    /// </summary>
    public void BindingResult(IResult result)
    {
        if (result == null)
        {
            this.LastResponse = "Null Response\n";
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            this.Status = "Error - Check log for details";
            this.LastResponse = "Error Response:\n" + result.Error;
        }
        else
        {
            if (result.Cancelled)
            {
                this.Status = "Cancelled - Check log for details";
                this.LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                this.Status = "Success - Check log for details";
                this.LastResponse = "Success Response:\n" + result.RawResult;
            }
            else
            {
                this.LastResponse = "Empty Response\n";
            }
        }
        Debug.Log(Status);

        if (FB.IsLoggedIn)
        {

            // A key missing from the result leaves the earlier fbname or fbToken in place.
            if (result.ResultDictionary.ContainsKey("user_id"))
            {
                fbname = result.ResultDictionary["user_id"].ToString();
            }
            if (result.ResultDictionary.ContainsKey("access_token"))
            {
                fbToken = result.ResultDictionary["access_token"].ToString();
            }

            TPacket.PushString(fbToken);
            GSocket.SendMsg((byte)PROTOCOL_TYPE.PKT_SDK, (byte)PROTOCOL_SUB.SDK_LOGIN_TEMPCODE_FB, isImmediate: true);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(28071));

        }
    }

    /// <summary>
    /// Returns early on a null result without touching the UI. Otherwise it runs the same status
    /// steps as BindingResult, passes id and token to LoginManager when FB.IsLoggedIn holds, and
    /// re-enables the Facebook login button either way.
    /// </summary>
    public void LogInResult(IResult result)
	{
        if (result == null)
        {
            this.LastResponse = "Null Response\n";
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            this.Status = "Error - Check log for details";
            this.LastResponse = "Error Response:\n" + result.Error;
        }
        else
        {
            if (result.Cancelled)
            {
                this.Status = "Cancelled - Check log for details";
                this.LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                this.Status = "Success - Check log for details";
                this.LastResponse = "Success Response:\n" + result.RawResult;
            }
            else
            {
                this.LastResponse = "Empty Response\n";
            }
        }
        Debug.Log(Status);

        if (FB.IsLoggedIn)
        {

            if (result.ResultDictionary.ContainsKey("user_id"))
            {
                fbname = result.ResultDictionary["user_id"].ToString();
            }
            if (result.ResultDictionary.ContainsKey("access_token"))
            {
                fbToken = result.ResultDictionary["access_token"].ToString();
            }

            Singleton<LoginManager>.Inst.DoFBLogin(fbname, fbToken);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(28071));
   
        }
        LoginUI.SetFBLogBtn(true);
    }

    /// <summary>
    /// Shows a busy indicator, waits one frame, then opens the login page with a new GUID as
    /// TempCode. mIsFBSend is set last, so polling starts only after the page has been requested.
    /// </summary>
    private IEnumerator SendFBLogin()
    {
        Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.ClientUse, 5);
        yield return null;
        tempcode = System.Guid.NewGuid().ToString();
        string temp = string.Format(ProjectDataManager.GetCustomData.FacebookLoginUrl + "facebooklogin.aspx?TempCode={0}", tempcode);
        D.log("tempcode created");
        Application.OpenURL(temp);
        mIsFBSend = true;
    }

    private IEnumerator GetFBToken()
    {
        // Asks for the token stored under the same TempCode that SendFBLogin gave the browser.
        mFBGet = new WWW(string.Format(ProjectDataManager.GetCustomData.FacebookLoginUrl + "get_facebooktoken.aspx?TempCode={0}", tempcode));

        yield return mFBGet;
        D.log("mFBGet received");

        // A failed request, a reply of "0" (the token is not ready yet) or one without a separator
        // counts as one attempt, so 60 attempts at least a second apart give up after a minute or
        // more.
        if (!string.IsNullOrEmpty(mFBGet.error) || mFBGet.text == "0" || mFBGet.text.IndexOf('&') < 0)
        {
            mCount++;
            mIsFBGet = false;
            if (mCount >= MaxLoginCount)
            {
                ClearStandaloneLoginInfo();
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, GText.LOGINFB_ERROR, null, (byte)0, null, (byte)0, "", TextAnchor.MiddleCenter);
            }
        }
        else
        {
            // A reply with a separator is read as "id&token". For example, "123&abc" gives fbname
            // "123" and fbToken "abc".
            string[] temp = mFBGet.text.Split('&');

            fbname = temp[0];
            fbToken = temp[1];
            ClearStandaloneLoginInfo();

            // When no login exists yet the token logs in; otherwise it is sent as a binding, the
            // same packet BindingResult sends.
            if (!Singleton<LoginManager>.Inst.IsLogin)
            {
                Singleton<LoginManager>.Inst.DoFBLogin(fbname, fbToken);
            }
            else
            { 
                TPacket.PushString(fbToken);
                GSocket.SendMsg((byte)PROTOCOL_TYPE.PKT_SDK, (byte)PROTOCOL_SUB.SDK_LOGIN_TEMPCODE_FB, isImmediate: true);
            }
        }

        // On success, and on the last allowed failure, ClearStandaloneLoginInfo has already
        // disposed and nulled mFBGet, so this runs only for other failed polls.
        if (mFBGet != null)
        {
            mFBGet.Dispose();
            mFBGet = null;
        }
    }

    /// <summary>
    /// The check comes before the increment, so a poll starts on the first call after a full second
    /// has built up. At 60 fps that is about 60 calls between polls, plus the request time.
    /// </summary>
    public void FBUpdate()
    {
        if (!GFunction.IsStandalone()) { return; }

        if (!mIsFBSend) { return; }
        if (mIsFBGet) { return; }

        if (mTime >= 1f)
        {
            mIsFBGet = true;
            mTime = 0f;
            CoroutineMgr.StartCoroutineEx(GetFBToken());
        }

        mTime += Time.deltaTime;
    }

    /// <summary>
    /// Returns the standalone flow to idle. Polling stops because mIsFBSend is false, and the count
    /// and timer restart. Any pending request is disposed and the busy indicator opened by
    /// SendFBLogin is closed.
    /// </summary>
    private void ClearStandaloneLoginInfo() 
    {
        mIsFBGet = false;
        mIsFBSend = false;

        mCount = 0;
        mTime = 0f;
        tempcode = string.Empty;

        if (mFBGet != null) { mFBGet.Dispose(); }
        mFBGet = null;
        
        Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.ClientUse, 5);
	}
    #endregion
}
