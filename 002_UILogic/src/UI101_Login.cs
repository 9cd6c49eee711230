/*
 * Runs the login screen as a small state machine keyed on ELoginUIType. ResetLoaginView is the
 * hub: button handlers, OnShow and the group-reset helpers all route through it, and it turns the
 * current type into which UI groups are visible. It then runs that type's setup, which may recurse
 * into another type. Typed credentials are checked by CheckAccLimit before LoginManager.DoLogin is
 * called. Contract and privacy toggles gate the channel SDK login, and the account combo box is
 * filled from SettingSys, with a hidden placeholder in slot 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI101_Login : BaseUGUI
{
    public RawImage BackLogo;
    public GameObject LogoutBtn;

    public GameObject GreatAccBtn;
    public InputField AccInput;
    public InputField PwdInput;
    public InputField PwdInput2;
    public GameObject CheckPwdIcon;
    public Text CheckPwdText;
    public RectTransform KeyInBg;
    public RectTransform KeyInOK;
    public RectTransform KeyInCancel;
    public ComboBox CBSelAccount;
    public Text NoneServerText;
    public Text LoginServerText;
    public Text LogoutServerText;
    public Text AccInputText;
    public Text PwdInputText;
    public Text PwdInput2Text;
    public Text LoginAccText;
    public Text LoginBtnText;
    public Image LoginMask;

    public GameObject FirstGroup;
    public GameObject LoginGroup;
    public GameObject LogoutGroup;
    public GameObject CreateGroup;
    public GameObject ContractGroup;

    public Button btn_FB_LogIn;
    public Button btn_FB_LogOut;

    public Toggle tog_Contract;
    public Toggle tog_Privacy;

    public Text ShowVersion;

    public RectTransform QuickLoginBtn;

    /// <summary>
    /// True only while the Create view is up, and set by ResetCreateGroup; Update then compares the
    /// two password fields every frame.
    /// </summary>
    bool mIsCheckPwd = false;
    /// <summary>
    /// Current view state. It is not always the same as the visible group, because some switch
    /// cases in ResetLoaginView overwrite it after the groups have already been toggled.
    /// </summary>
    ELoginUIType mLoginType = ELoginUIType.None;
    /// <summary>
    /// The view to return to on Cancel or when leaving the server list. OnClick_Cancel resets it to
    /// None after using it.
    /// </summary>
    ELoginUIType mLastLoginType = ELoginUIType.None;
    /// <summary>
    /// Consumed by the Logout case of ResetLoaginView. When set, mLoginType stays Logout instead of
    /// becoming LogIn, and the flag is cleared.
    /// </summary>
    bool isChangeServerList = false;

    public ComboBox accKind;

    public override string ResName
    {
        get
        {
            return "UI101";
        }
    }

    #region OnClick Event

    public void OnClick_ShowSetting()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(53, 1);
    }

    public void OnClick_ShowServerList()
    {
        // Remembers the view that was active before the server list opens.
        mLastLoginType = mLoginType;
        ResetLoaginView(ELoginUIType.ServerList);
    }

    public void OnClick_ServerListBack()
    {
        // The variable is true when the account field is empty. Under channel login, or with no
        // typed account, the screen goes back to Logout; otherwise it goes back to LogIn.
        bool isAccountHasValue = string.IsNullOrEmpty(AccInput.text);
        if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
        {
            mLastLoginType = ELoginUIType.Logout;
        }
        else if (isAccountHasValue)
        {
            mLastLoginType = ELoginUIType.Logout;
        }
        else
        {
            mLastLoginType = ELoginUIType.LogIn;
        }
        ResetLoaginView(mLastLoginType);
        // The flag is set after the reset call, so it has no effect on this reset; it is consumed
        // by the next ResetLoaginView(Logout).
        isChangeServerList = true;
    }

    public void OnClick_ChooseAccount()
    {
        // The header text is used as the key into the saved-accounts dictionary. If no entry
        // matches, nothing is saved, but the login group is still refreshed from GPlayerData.
        string SelAccount = this.CBSelAccount.header.textComponent.text;
        AccountData accData = null;
        Singleton<SettingSys>.Inst.AccountsDic().TryGetValue(SelAccount, out accData);
        if (accData != null)
        {
            Singleton<SettingSys>.Inst.SaveAccount(accData.account, accData.password);
        }
        ResetLoginGroup();
        // Closes the list and points the selection back at the hidden placeholder item 0 added in
        // OnLoadComplete.
        this.CBSelAccount.state = ComboBox.PanelState.Close;
        this.CBSelAccount.selected = this.CBSelAccount.items[0];
    }

    public void OnClick_CreateAccount()
    {
        mLoginType = ELoginUIType.Create;
        mLastLoginType = mLoginType;
        ResetLoaginView(ELoginUIType.Create);
    }

    public void OnClick_FBLogIn()
    {
        Singleton<FBManager>.Inst.LogIn();
    }
    public void OnClick_FBLogOut()
    {
        Singleton<FBManager>.Inst.LogOut();
    }

    public void OnClick_KeyInAccount()
    {
        // Under channel login no key-in form is shown. Both agreement toggles must be on before
        // the SDK UI opens, and CheckContractAndPrivacy reports which one is missing.
        if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
        {
            if (CheckContractAndPrivacy())
                //代入平台的帳密，使用代入登入
                SDK_Data.mInit.Open_UI();
        }
        else
        {
            mLoginType = ELoginUIType.KeyIn;
            mLastLoginType = mLoginType;
            ResetLoaginView(ELoginUIType.KeyIn);
        }
    }

    public void OnClick_Play()
    {
        // Only acts in the Notice state, which OnShow leaves as mLoginType when it finishes.
        if (mLoginType == ELoginUIType.Notice)
        {
            mLastLoginType = mLoginType;
            ResetLoaginView(ELoginUIType.Create);
        }
    }

    public void OnClick_Login()
    {
        // A failed check has already shown its own message, so nothing more is done here.
        if (CheckAccLimit())
        {
            Singleton<LoginManager>.Inst.DoLogin(AccInput.text, PwdInput.text);
        }
    }    
    public void OnClick_UserContract()
    {
        Singleton<NoticeSys>.Inst.SetAndOpenUI(3, UserContractCallback);
    }
    public void UserContractCallback(bool agree)
    {
        // Agreeing ticks the matching toggle. Declining goes to DisagreeMsg, whose only button
        // ends the game.
        if (agree)
            SetContractTog(agree);
        else
            DisagreeMsg(28148);
    }
    public void OnClick_Privacy()
    {
        Singleton<NoticeSys>.Inst.SetAndOpenUI(4, PrivacyCallBack);
    }
    public void PrivacyCallBack(bool agree)
    {
        if (agree)
            SetPrivacyTog(agree);
        else
            DisagreeMsg(28149);
    }
    void DisagreeMsg(uint TitleStr)
    {
        // A one-button box whose callback ignores both arguments and calls RMS.CloseGame, so
        // declining either document leaves no way back to the login screen.
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                    GText.Get((uint)TitleStr),
                    GText.Get(231036),
                    null, 0,
                    (tempGameObj, btnType) =>
                    {
                        RMS.CloseGame();
                    },
                    0,
                    GText.Get(231037),
                    TextAnchor.MiddleCenter);
    }

    bool CheckAccLimit()
    {
        // Takes the last three characters, or the whole text if it is three characters or shorter,
        // so an empty field yields an empty string instead of throwing. Example: "player@fb" gives
        // "@fb".
        string tempFBKey = AccInput.text.Substring(AccInput.text.Length - 3 > 0 ? AccInput.text.Length - 3 : 0);
        // Marks the account as a quick-login account when "@" sits at index 9 (e.g. "123456789@x")
        // or the text ends in "@fb". This flag lives on LoginManager and is set on every call, in
        // every view.
        if (AccInput.text.IndexOf("@") == 9 || tempFBKey.Contains("@fb"))
        {
            Singleton<LoginManager>.Inst.isGetQuickLoginAcc = true;
        }
        else
        {
            Singleton<LoginManager>.Inst.isGetQuickLoginAcc = false;
        }

        string inputCheckEG = string.Empty;
        // In any view other than KeyIn or Create, only the quick-login flag is updated and the
        // method returns true.
        if (mLoginType == ELoginUIType.KeyIn)
        {
            if (string.IsNullOrEmpty(AccInput.text))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28072));
                return false;
            }
            if (!Singleton<LoginManager>.Inst.isGetQuickLoginAcc)
            {
                // Only typed, non-quick accounts get the 6–20 length rule. On failure the field is
                // cleared. Example: "abc" (length 3) is rejected.
                if (AccInput.text.Length > 20 || AccInput.text.Length < 6)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28072));
                    AccInput.text = string.Empty;
                    return false;
                }

                // Removing surrounding whitespace and inner spaces, then comparing lengths,
                // rejects any space. Example: "ab cdef" is 7 characters long, but 6 after removal,
                // so it fails.
                inputCheckEG = AccInput.text.Trim();
                inputCheckEG = inputCheckEG.Replace(" ", string.Empty);
                if (!Singleton<LoginManager>.Inst.IsNumandEG(AccInput.text) || inputCheckEG.Length != AccInput.text.Length)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28072));
                    return false;
                }
            }

            if (string.IsNullOrEmpty(PwdInput.text))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28073));
                return false;
            }
            // Password rules apply to quick-login accounts too: 6–20 characters, checked by
            // IsNumandOnlyEG, no spaces. An out-of-range length also clears the field.
            if (PwdInput.text.Length > 20 || PwdInput.text.Length < 6)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(21305));
                PwdInput.text = string.Empty;
                return false;
            }
            inputCheckEG = PwdInput.text.Trim();
            inputCheckEG = inputCheckEG.Replace(" ", string.Empty);
            // Uses IsNumandOnlyEG, while the KeyIn account check above uses IsNumandEG.
            if (!Singleton<LoginManager>.Inst.IsNumandOnlyEG(PwdInput.text) || inputCheckEG.Length != PwdInput.text.Length)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(21305));
                return false;
            }
        }

        // Create checks the account with IsNumandOnlyEG and for spaces, but applies no length
        // limit here.
        if (mLoginType == ELoginUIType.Create)
        {            
            inputCheckEG = AccInput.text.Trim();
            inputCheckEG = inputCheckEG.Replace(" ", string.Empty);
            if (!Singleton<LoginManager>.Inst.IsNumandOnlyEG(AccInput.text) || inputCheckEG.Length != AccInput.text.Length)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28072));
                return false;
            }

            inputCheckEG = PwdInput2.text.Trim();
            inputCheckEG = inputCheckEG.Replace(" ", string.Empty);
            // The confirm field must be non-empty and exactly equal to the first password. Both
            // failures show the same message.
            if (string.IsNullOrEmpty(PwdInput2.text))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(21306));
                return false;
            }
            if (!PwdInput2.text.Equals(PwdInput.text))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(21306));
                return false;
            }
        }
        // Reached by LogIn, Logout and other views without any field checks.
        return true;
    }

    bool CheckContractAndPrivacy()
    {
        // The contract toggle is checked first, so when both are off only the contract message
        // appears.
        if (!tog_Contract.isOn)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28146));
            return false;
        }
        if (!tog_Privacy.isOn)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.HorizontalFade, GText.Get(28147));
            return false;
        }
        return true;
    }

    public void OnClick_Login_Quick()
    {
        mLastLoginType = mLoginType;
        ResetLoaginView(ELoginUIType.QuickLogin);
    }

    public void OnClick_Logout()
    {
        Singleton<LoginManager>.Inst.DoLogout(true);
        ResetLoaginView(ELoginUIType.Logout);
    }

    public void OnClick_Cancel()
    {
        // Create and KeyIn both return to Logout. LogIn, Notice, QuickLogin and ServerList have no
        // case, so the view stays as it is, although the remembered type is still cleared below.
        switch (mLastLoginType)
        {
            case ELoginUIType.None:
                ResetLoaginView(ELoginUIType.None);
                break;
            case ELoginUIType.Logout:
                ResetLoaginView(ELoginUIType.Logout);
                break;
            case ELoginUIType.Create:
                ResetLoaginView(ELoginUIType.Logout);
                break;
            case ELoginUIType.KeyIn:
                ResetLoaginView(ELoginUIType.Logout);
                break;
        }
        mLastLoginType = ELoginUIType.None;
    }

    #endregion

    public void UnLock()
    {
        LoginMask.gameObject.SetActive(false);
    }

    public void SetFBLogBtn(bool isShow)
    {
        // With quick login enabled, both FB buttons shrink to width 180 and shift 100 to the left
        // to leave room for QuickLoginBtn. Otherwise they span width 380, centred.
        if (Singleton<SettingSys>.Inst.ShowQuickLogin)
        {
            var rtfLogin = btn_FB_LogIn.GetComponent<RectTransform>();
            var rtfLogOut = btn_FB_LogOut.GetComponent<RectTransform>();
            rtfLogin.anchoredPosition = new Vector2(-100, -87);
            rtfLogin.sizeDelta = new Vector2(180, 60);
            rtfLogOut.anchoredPosition = new Vector2(-100, -87);
            rtfLogOut.sizeDelta = new Vector2(180, 60);
            QuickLoginBtn.gameObject.SetActive(true);
        }
        else
        {
            var rtfLogin = btn_FB_LogIn.GetComponent<RectTransform>();
            var rtfLogOut = btn_FB_LogOut.GetComponent<RectTransform>();
            rtfLogin.anchoredPosition = new Vector2(0, -87);
            rtfLogin.sizeDelta = new Vector2(380, 60);
            rtfLogOut.anchoredPosition = new Vector2(0, -87);
            rtfLogOut.sizeDelta = new Vector2(380, 60);
            QuickLoginBtn.gameObject.SetActive(false);
        }
        if (isShow)
        {
            if (GFunction.IsStandalone())
            {
                btn_FB_LogIn.gameObject.SetActive(false);
                btn_FB_LogOut.gameObject.SetActive(false);
            }
            else
            {
                btn_FB_LogIn.gameObject.SetActive(false);
                btn_FB_LogOut.gameObject.SetActive(false);
            }
        }
        else
        {
            btn_FB_LogIn.gameObject.SetActive(isShow);
            btn_FB_LogOut.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Steps: store the type, turn off the password-match check, toggle the groups for this type,
    /// then run the type-specific setup. Later writes to mLoginType inside the switch do not change
    /// which groups are visible.
    /// </summary>
    private void ResetLoaginView(ELoginUIType type)
    {
        mLoginType = type;
        mIsCheckPwd = false;
        LogoutBtn.SetActive(mLoginType == ELoginUIType.LogIn);
        FirstGroup.SetActive(mLoginType == ELoginUIType.None);
        LoginGroup.SetActive(mLoginType == ELoginUIType.LogIn);
        // QuickLogin shares the Logout group, and Create and KeyIn share the create group;
        // ResetCreateGroup tells the last two apart by layout.
        LogoutGroup.SetActive(mLoginType == ELoginUIType.Logout || mLoginType == ELoginUIType.QuickLogin);
        CreateGroup.SetActive(mLoginType == ELoginUIType.Create || mLoginType == ELoginUIType.KeyIn);
        // Called on every view change, so the FB button layout is re-applied each time.
        SetFBLogBtn(true);
        if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
        {
            GreatAccBtn.SetActive(false);
        }

        // Trace for None: the groups are set for None, then ResetFirstGroup recurses with Notice,
        // which recurses again into LogIn or Logout. As a result the first group is hidden again
        // by the end.
        switch (mLoginType)
        {
            case ELoginUIType.None:
                ResetFirstGroup();
                break;
            case ELoginUIType.Notice:
                // Each branch assigns mLoginType again after its recursive call. This is needed
                // because the Logout case rewrites mLoginType to LogIn while the Logout group
                // stays visible.
                if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
                {
                    ResetLoaginView(ELoginUIType.Logout);
                    mLoginType = ELoginUIType.Logout;
                }
                else if (string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.LastAccount))
                {
                    ResetLoaginView(ELoginUIType.Logout);
                    mLoginType = ELoginUIType.Logout;
                }
                else
                {
                    ResetLoaginView(ELoginUIType.LogIn);
                    mLoginType = ELoginUIType.LogIn;
                }
                break;
            case ELoginUIType.LogIn:
                ResetLoginGroup();
                break;
            // Fills the logout group from LoginManager's stored account. Unless the server-list
            // flag is set, mLoginType then becomes LogIn.
            case ELoginUIType.Logout:
                ResetLogoutGroup();
                if (isChangeServerList)
                {
                    mLoginType = ELoginUIType.Logout;
                    isChangeServerList = false;
                }
                else
                {
                    mLoginType = ELoginUIType.LogIn;
                }
                break;
            case ELoginUIType.Create:
            case ELoginUIType.KeyIn:
                ResetCreateGroup();
                break;
            case ELoginUIType.QuickLogin:
                Singleton<LoginManager>.Inst.DoQuickLogin();
                break;
            case ELoginUIType.ServerList:
                // The busy indicator is opened and closed with the same kind and arguments. It is
                // closed only inside the callback, once CheckAllServerActLv has finished for the
                // typed account.
                Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.ClientUse, 4, 0);
                Singleton<LoginManager>.Inst.CheckAllServerActLv(AccInput.text, () =>
                {
                    Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.ClientUse, 4, 0);
                    MonoSingleton<UGUIManager>.Inst.OpenUI(116, 0);
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Copies the last-used server, account and password from GPlayerData into the login group and
    /// the input fields. The combo box header is updated only when a last account exists.
    /// </summary>
    private void ResetLoginGroup()
    {
        LoginServerText.text = Singleton<GPlayerData>.Inst.LastServerName;
        LoginAccText.text = Singleton<GPlayerData>.Inst.LastAccount;
        AccInput.text = Singleton<GPlayerData>.Inst.LastAccount;
        PwdInput.text = Singleton<GPlayerData>.Inst.LastPassWord;
        if (!string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.LastAccount))
        {
            this.CBSelAccount.header.textComponent.text = Singleton<GPlayerData>.Inst.LastAccount;
        }
    }

    public void ShowComboBoxAccData()
    {
        // Grows the combo box until it holds one item per saved account plus the placeholder.
        // Example: with 1 existing item and 2 accounts, i=0 and i=1 each add one item, giving 3.
        // On a repeat call both indices are skipped, so nothing is duplicated.
        for (int i = 0; i < Singleton<SettingSys>.Inst.AccountsList().Count; i++)
        {
            if (i < this.CBSelAccount.items.Count - 1)
                continue;

            this.CBSelAccount.AddItem(string.Empty, i);
            this.CBSelAccount.items[i].buttonComponent.interactable = true;
        }
        // Account i is shown in item i+1 because item 0 is the hidden placeholder. Accounts with
        // an empty name leave their item's text as it was.
        for (int i = 0; i < Singleton<SettingSys>.Inst.AccountsList().Count; i++)
        {
            if (!string.IsNullOrEmpty(Singleton<SettingSys>.Inst.AccountsList()[i].account))
            {
                this.CBSelAccount.items[i + 1].textComponent.text = Singleton<SettingSys>.Inst.AccountsList()[i].account;
                this.CBSelAccount.items[i + 1].buttonComponent.interactable = true;
            }
        }
    }

    private void ResetLogoutGroup()
    {
        // Looks up the display name from LastServerID, and loads the account and password fields
        // from LoginManager instead of from GPlayerData.
        LogoutServerText.text = Singleton<GPlayerData>.Inst.GetServerNameByID(Singleton<GPlayerData>.Inst.LastServerID);
        AccInput.text = Singleton<LoginManager>.Inst.mNomalAcc;
        PwdInput.text = Singleton<LoginManager>.Inst.mNomalPwd;
    }

    private void InitTexture()
    {
        TextureManager.Load(string.Format("T_Logo_{0}", ProjectDataManager.GetData().Area), BackLogo);
    }

    /// <summary>
    /// ResetLoaginView(Notice) runs first, so the mLoginType test below sees the LogIn or Logout
    /// state chosen there.
    /// </summary>
    private void ResetFirstGroup()
    {
        ResetLoaginView(ELoginUIType.Notice);
        if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
        {
            if (string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.AccountData.account))
            {
                SetFirstServerID();
            }
            else
            {
                SetServerID();
            }
        }
        else
        {
            // Outside channel login, a remembered last account (which leads to LogIn) keeps the
            // previous server. Otherwise the newest server is chosen.
            if (mLoginType != ELoginUIType.LogIn)
            {
                SetFirstServerID();
            }
        }
    }

    /// <summary>
    /// Makes the newest server the current one and shows its name in both server labels.
    /// </summary>
    private void SetFirstServerID()
    {
        Singleton<GPlayerData>.Inst.LastServerID = Singleton<GPlayerData>.Inst.GetNewServerID;
        NoneServerText.text = Singleton<GPlayerData>.Inst.GetNewServerName;
        LogoutServerText.text = Singleton<GPlayerData>.Inst.GetNewServerName;
    }

    private void SetServerID()
    {
        NoneServerText.text = Singleton<GPlayerData>.Inst.GetServerNameByID(Singleton<GPlayerData>.Inst.LastServerID);
        LogoutServerText.text = Singleton<GPlayerData>.Inst.GetServerNameByID(Singleton<GPlayerData>.Inst.LastServerID);
    }

    /// <summary>
    /// Create gets a taller form with a confirm field: background 840×420, buttons at y -160 and
    /// width 260. KeyIn uses 840×320, buttons at y -106 and width 180.
    /// </summary>
    private void ResetCreateGroup()
    {
        Vector3 pos = Vector3.zero;
        Vector2 btnSize = Vector2.zero;
        bool isCreate = mLoginType == ELoginUIType.Create;
        PwdInput.contentType = InputField.ContentType.Password;
        pos = isCreate ? new Vector3(144f, -160f, 0f) : new Vector3(144f, -106f, 0f);
        btnSize = isCreate ? new Vector2(260f, 60f) : new Vector2(180f, 60f);
        // Also undoes ResetQuickLoginAccount, which switches the password field to plain text,
        // locks the inputs and hides the buttons.
        KeyInBg.sizeDelta = isCreate ? new Vector2(840f, 420f) : new Vector2(840f, 320f);
        KeyInOK.localPosition = pos;
        KeyInOK.sizeDelta = btnSize;
        // Cancel mirrors OK across the vertical centre line, e.g. OK at x 144 puts Cancel at x
        // -144.
        KeyInCancel.localPosition = new Vector3(-pos.x, pos.y, pos.z);
        KeyInCancel.sizeDelta = btnSize;

        AccInput.transform.localPosition = isCreate ? new Vector3(0f, 140f, 0f) : new Vector3(0f, 100f, 0f);
        PwdInput.transform.localPosition = isCreate ? new Vector3(0f, 60f, 0f) : new Vector3(0f, 20f, 0f);
        PwdInput2.gameObject.SetActive(isCreate);
        AccInput.interactable = true;
        PwdInput.interactable = true;
        KeyInOK.gameObject.SetActive(true);
        KeyInCancel.gameObject.SetActive(true);

        AccInput.text = string.Empty;
        AccInputText.text = GText.Get(20297);
        PwdInput.text = string.Empty;
        PwdInputText.text = GText.Get(20299);
        PwdInput2.text = string.Empty;
        PwdInput2Text.text = GText.Get(20301);
        LoginBtnText.text = isCreate ? GText.Get(20302) : GText.Get(20309);
        CheckPwdIcon.SetActive(false);
        if (isCreate)
            CheckPwdText.text = GText.Get(20304);
        CheckPwdText.transform.localPosition = new Vector3(0f, -40f, 0f);
        CheckPwdText.gameObject.SetActive(true);

        // Turns on the per-frame mismatch check in Update for Create only.
        mIsCheckPwd = isCreate;
    }

    public void ResetQuickLoginAccount(string Acc,string pass)
    {
        Vector3 pos = Vector3.zero;
        Vector2 btnSize = Vector2.zero;
        // Shows the generated password as readable text, because the fields are filled in for the
        // player to see.
        PwdInput.contentType = InputField.ContentType.Standard;
        pos = new Vector3(144f, -100f, 0f);
        btnSize = new Vector2(180f, 60f);
        KeyInBg.sizeDelta = new Vector2(840f, 320f);
        KeyInOK.localPosition = pos;
        KeyInOK.sizeDelta = btnSize;
        KeyInCancel.localPosition = new Vector3(-pos.x, pos.y, pos.z);
        KeyInCancel.sizeDelta = btnSize;

        AccInput.transform.localPosition = new Vector3(0f, 100f, 0f);
        PwdInput.transform.localPosition =new Vector3(0f, 20f, 0f);
        PwdInput2.gameObject.SetActive(false);

        AccInput.text = Acc;
        AccInputText.text = Acc;
        PwdInput.text = pass;
        PwdInputText.text = pass;
        PwdInput2.text = pass;
        PwdInput2Text.text = pass;

        // The inputs are locked here and this method does not unlock them. ResetCreateGroup
        // unlocks them again.
        AccInput.interactable = false;
        PwdInput.interactable = false;

        mIsCheckPwd = false;
        CheckPwdIcon.SetActive(false);

        CheckPwdText.transform.localPosition = new Vector3(0f, -40f, 0f);
        CheckPwdText.text = GText.Get(21396);
        CheckPwdText.gameObject.SetActive(true);

        // With OK and Cancel hidden, this view has no buttons of its own; only other handlers or a
        // later view reset can move on from it.
        KeyInOK.gameObject.SetActive(false);
        KeyInCancel.gameObject.SetActive(false);
    }

    void SetContractTog(bool open)
    {
        tog_Contract.isOn = open;
    }
    void SetPrivacyTog(bool open)
    {
        tog_Privacy.isOn = open;
    }

    /// <summary>
    /// An empty stored account clears both toggles, so agreement is needed again before channel
    /// login. Any stored account ticks both.
    /// </summary>
    void CheckFirstLoginSetContract()
    {
        if ((string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.AccountData.account)))
        {
            SetContractTog(false);
            SetPrivacyTog(false);
        }
        else
        {
            SetContractTog(true);
            SetPrivacyTog(true);
        }
    }

    private void SetContractGroup()
    {
        ContractGroup.SetActive(true);
    }

    protected override void OnLoadComplete()
    {
        // Both password fields start masked; ResetQuickLoginAccount is the only place shown that
        // unmasks one.
        PwdInput.contentType = InputField.ContentType.Password;
        PwdInput2.contentType = InputField.ContentType.Password;
        // Creates the placeholder item 0 and hides it, so saved accounts occupy items from index 1
        // on.
        CBSelAccount.AddItem(string.Empty, 0);
        CBSelAccount.items[0].gameObject.SetActive(false);


        SetContractGroup();
    }

    protected override void OnShow(bool show)
    {
        if (show)
        {
            LoginMask.gameObject.SetActive(true);
            // Channel login, or coming back from QuickLogin, restarts from None, so the view goes
            // through the Notice branching again. Any other remembered type is shown as it is.
            if (Singleton<LoginManager>.Inst.CheckDoQuDaoLogin())
            {
                mLoginType = ELoginUIType.None;
            }
            else if (mLoginType == ELoginUIType.QuickLogin)
            {
                mLoginType = ELoginUIType.None;
            }
            Singleton<GPlayerData>.Inst.SetAccount();
            ResetLoaginView(mLoginType);
            InitTexture();
            transform.localScale = Vector3.zero;
            MonoSingleton<LoginSceneSys>.Inst.LoadLoginScene();
            ShowComboBoxAccData();
            if (SoundPlayer.isLoadingUI)
            {
                SoundPlayer.isLoadingUI = false;
            }
            // Left at Notice after the view has been built, so OnClick_Play can move to Create
            // from here.
            mLoginType = ELoginUIType.Notice;
            ShowVersion.text = ProjectDataManager.GetData().Show_Version;
            CheckFirstLoginSetContract();
            MonoSingleton<UGUIManager>.Inst.NextPage(58);
        }
        else
        {
            // Clearing both types on hide means the next show does not return to a stale view or
            // Cancel target.
            mLoginType = ELoginUIType.None;
            mLastLoginType = ELoginUIType.None;
        }
    }

    private void Awake()
    {
    }

    private void Update()
    {
        // Only runs in Create. The icon tracks any mismatch as the player types.
        if (mIsCheckPwd)
        {
            if (!PwdInput2.text.Equals(PwdInput.text))
            {
                CheckPwdIcon.SetActive(true);
            }
            else
            {
                CheckPwdIcon.SetActive(false);
            }
        }

        // Drives FBManager once per frame while this panel is updating.
        Singleton<FBManager>.Inst.FBUpdate();
    }

    public void UpdateUnit(int count, ref NoticeUnit.SNoticeItem unit)
    {

    }
}
