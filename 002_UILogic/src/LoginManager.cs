/*
 * Runs account login, logout and a per-server account level scan over GSocket. Each Do*Login
 * refuses while LoginFlag or GSocket.ProtocalFlag is set and stores the credentials in shared
 * fields. It then connects through DoConnect, and after RMSGlobal.CheckSameDataVersion an
 * Act*Login sends packet 1-71 or 1-80 and sets both flags. RecMsg_Login clears them, then either
 * reads the role block through RecRole, which fills GPlayerData and enters the role's scene, or
 * starts role creation. DoOffLine returns to the login scene and then resets the game systems.
 * CheckAllServerActLv chains connect, packet 1-50 and reply or timeout across the server list.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class LoginManager : Singleton<LoginManager>
{
    /// <summary>
    /// -1 before the scan's first step; after that, the ServerListAy index being queried.
    /// </summary>
    private int mGetServerIdx = -1;
    /// <summary>
    /// The server count taken when a scan starts; later changes to the list are not seen by that
    /// scan.
    /// </summary>
    private int mServerCount = -1;
    /// <summary>
    /// Account of the last scan started; CheckAllServerActLv skips a new scan for the same account.
    /// </summary>
    private string mGetAct = string.Empty;
    private byte[] mActServerLvAy;
    /// <summary>
    /// Per-server levels for the scanned account, indexed like ServerListAy at scan start; a server
    /// that could not be reached or timed out holds 0.
    /// </summary>
    private ushort[] mServerActLv;
    /// <summary>
    /// Called once the scan steps past the last server.
    /// </summary>
    private Action mCheckServerActLvEnd;

    /// <summary>
    /// Credentials kept from a Do*Login call until its Act*Login sends them; the quick-login reply
    /// overwrites them.
    /// </summary>
    public string mNomalAcc = string.Empty;
    public string mNomalPwd = string.Empty;
    /// <summary>
    /// Login type and two extra strings for the channel login; SendLogin writes the extra strings
    /// only for LoginType.TerceraWeb.
    /// </summary>
    public byte mLoginType = 0;
    public string mExpand1 = string.Empty;
    public string mExpand2 = string.Empty;

    public bool IsLogin { get; set; }
    public bool isGetQuickLoginAcc { get; set; }
    /// <summary>
    /// Set when a login packet is sent and cleared by RecMsg_Login or DoLogout; while it is set,
    /// each Do*Login returns at once.
    /// </summary>
    public bool LoginFlag { get; set; }

    public bool CheckDoQuDaoLogin()
    {
        return true;
    }

    public bool CheckFB()
    {
        return Singleton<GPlayerData>.Inst.LastLoginKind == EAccount.Facebook;
    }

    public bool CheckLastAccAndPassWord()
    {
        // False when either saved value is null or empty.
        if (string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.LastAccount) ||
            string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.LastPassWord))
            return false;

        return true;
    }

    /// <summary>
    /// testconnect is true only for the level scan.
    /// </summary>
    private void PolicyServer(string ip, int port, bool testconnect = false, Action<bool> callback = null)
    {
        GSocket.Connect(ip, port, testconnect, callback);
    }

    /// <summary>
    /// A null callback ends the coroutine before anything happens. With no ip given, the last
    /// server is used, and port 0 falls back to GSocket.ServerPort; with no saved IP it ends
    /// before the mask opens and the callback gets false.
    /// </summary>
    public IEnumerator DoConnect(Action<bool> success, string ip = "", int port = 0)
    {
        if (success == null)
            yield break;

        IsLogin = false;
        // An explicit ip keeps its port as given, 0 included; only the saved-server path
        // substitutes GSocket.ServerPort.
        if (string.IsNullOrEmpty(ip))
        {
            if (string.IsNullOrEmpty(Singleton<GPlayerData>.Inst.LastServerIP))
            {
                success(false);
                yield break;
            }
            //開始
            ip = Singleton<GPlayerData>.Inst.LastServerIP;
            port = Singleton<GPlayerData>.Inst.LastServerPort;
            port = port == 0 ? GSocket.ServerPort : port;
        }

        Singleton<AutoMaskChange>.Inst.Open();
        // One frame passes between opening the mask and starting the connect.
        yield return null;
        PolicyServer(ip, port, false, success);
    }

    /// <summary>
    /// Each Act*Login sets LoginFlag, sends its packet, then sets ProtocalFlag. The type bytes sent
    /// are 0 here, 26 for GameTopia, 29 for 980x, 1 for Facebook, 12 for ZhongWen and mLoginType
    /// for the channel login.
    /// </summary>
    private void ActNomalLogin()
    {
        LoginFlag = true;
        Singleton<SettingSys>.Inst.SaveAccount(mNomalAcc, mNomalPwd);
        SendLogin(0, mNomalAcc, mNomalPwd);
        GSocket.ProtocalFlag = true;
    }

    private void ActGameTopiaLogin()
    {
        LoginFlag = true;
        Singleton<SettingSys>.Inst.SaveAccount(mNomalAcc, mNomalPwd);
        SendLogin(26, mNomalAcc, mNomalPwd);
        D.log($"GameTopiaLogin ACC: {mNomalAcc}");
        GSocket.ProtocalFlag = true;
    }

    private void Act980xLogin()
    {
        LoginFlag = true;
        Singleton<SettingSys>.Inst.SaveAccount(mNomalAcc, mNomalPwd);
        SendLogin(29, mNomalAcc, mNomalPwd);
        D.log($"quarizoLogin ACC: {mNomalAcc}");
        GSocket.ProtocalFlag = true;
    }

    private void ActQuickLogin()
    {
        LoginFlag = true;
        SendQuickLogin();
        GSocket.ProtocalFlag = true;
    }

    private void ActFBLogin()
    {
        LoginFlag = true;
        // Facebook logins do not save the account. The inquire byte is true only when no saved
        // account key starts with this account.
        SendLogin(1, mNomalAcc, mNomalPwd, CheckHaveFBAccout());
        GSocket.ProtocalFlag = true;
    }

    private void ActZhongWenLogin()
    {
        LoginFlag = true;
        SendLogin(12, mNomalAcc, mNomalPwd);
        D.log($"GameZhongWenLogin ACC: {mNomalAcc}");
        GSocket.ProtocalFlag = true;
    }

    private void ActQuDaoLogin()
    {
        LoginFlag = true;
        SendLogin(mLoginType, mNomalAcc, mNomalPwd, false, mExpand1, mExpand2);
        var str = Enum.GetName(typeof(LoginType), mLoginType);
        Debug.LogWarning($"GameQuDaoLogin LoginType: {str}, ACC: {mNomalAcc}");
        GSocket.ProtocalFlag = true;
    }

    /// <summary>
    /// Also returns true when no accounts are saved.
    /// </summary>
    private bool CheckHaveFBAccout()
    {
        string[] sArray = Singleton<SettingSys>.Inst.AccountsDic().Keys.ToArray();
        for (int i = 0; i < sArray.Length; i++)
        {
            if (sArray[i].StartsWith(mNomalAcc))
                return false;
        }
        return true;
    }

    #region Login

    public void DoLogin(string acc, string pwd)
    {
        if (LoginFlag) return;
        if (GSocket.ProtocalFlag) return;
        if (string.IsNullOrEmpty(acc) || string.IsNullOrEmpty(pwd))
            return;

        mNomalAcc = acc;
        mNomalPwd = pwd;

        // An empty ip makes DoConnect use the last saved server. A failed connect goes no further
        // and leaves both flags clear, so the call can be repeated.
        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActNomalLogin();
                }));
            }
        }), string.Empty));
    }

    public void DoFBLogin(string acc, string pwd)
    {
        if (LoginFlag)
            return;

        if (GSocket.ProtocalFlag) return;
        if (string.IsNullOrEmpty(acc) || string.IsNullOrEmpty(pwd))
            return;

        mNomalAcc = acc;
        mNomalPwd = pwd;

        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActFBLogin();
                }));
            }
        }), string.Empty));
    }

    public void DoTopiaLogin(string acc, string pwd)
    {
        if (LoginFlag) return;
        if (GSocket.ProtocalFlag) return;
        if (string.IsNullOrEmpty(acc) || string.IsNullOrEmpty(pwd))
            return;

        mNomalAcc = acc;
        mNomalPwd = pwd;

        // The Spinner closes as soon as the connect finishes, whether or not it succeeded, before
        // the version check and the login packet, which run in their own coroutine.
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActGameTopiaLogin();
                }));
            }
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }), string.Empty));
    }

    public void Do980xLogin(string acc, string pwd)
    {
        if (LoginFlag) return;
        if (GSocket.ProtocalFlag) return;
        if (string.IsNullOrEmpty(acc) || string.IsNullOrEmpty(pwd))
            return;

        mNomalAcc = acc;
        mNomalPwd = pwd;

        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    Act980xLogin();
                }));
            }
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }), string.Empty));
    }

    public void DoZhongWenLogin(string acc, string pwd)
    {
        if (LoginFlag) return;
        if (GSocket.ProtocalFlag) return;
        if (string.IsNullOrEmpty(acc) || string.IsNullOrEmpty(pwd))
            return;

        mNomalAcc = acc;
        mNomalPwd = pwd;

        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActZhongWenLogin();
                }));
            }
        }), string.Empty));
    }

    public void DoQuDaoLogin(byte LoginType, string Acc, string Pwd, string expand1 = "", string expand2 = "")
    {
        Debug.LogWarning("DoQuDaoLogin Start");
        //檢查
        if (LoginFlag)
        {
            Debug.LogWarning("LoginFlag is true");
            return;
        }

        if (GSocket.ProtocalFlag)
        {
            Debug.LogWarning("ProtocalFlag is true");
            return;
        }

        if (string.IsNullOrEmpty(Acc) || string.IsNullOrEmpty(Pwd))
        {
            Debug.LogWarning("Acc or Pwd IsNullOrEmpty");
            return;
        }

        mLoginType = LoginType;
        mNomalAcc = Acc;
        mNomalPwd = Pwd;
        mExpand1 = expand1;
        mExpand2 = expand2;

        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActQuDaoLogin();
                }));
            }
        }), string.Empty));

        // Logged right after the coroutine starts, before any connect or login has finished.
        Debug.LogWarning("DoQuDaoLogin End");
    }

    public void DoQuickLogin()
    {
        if (LoginFlag) return;
        if (GSocket.ProtocalFlag) return;

        // Set before connecting; the quick login has no credentials yet, and the 1-80 reply
        // supplies them.
        isGetQuickLoginAcc = true;

        CoroutineMgr.StartCoroutineEx(DoConnect(((isconnect) =>
        {
            if (isconnect)
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.CheckSameDataVersion(() =>
                {
                    ActQuickLogin();
                }));
            }
        }), string.Empty));
    }

    /// <summary>
    /// clearall also zeroes the per-server levels and signs out of Facebook. The cached account in
    /// mGetAct is cleared too, so a new scan for the same account runs again.
    /// </summary>
    public void DoLogout(bool clearall = true)
    {
        // Resets each flag that blocks a new login. Passing clearall false, as a refused login
        // does, keeps the scan results and the Facebook session.
        IsLogin = false;
        isGetQuickLoginAcc = false;
        LoginFlag = false;
        mNomalAcc = string.Empty;
        mNomalPwd = string.Empty;
        if (clearall)
        {
            if(mServerActLv != null)
                Array.Clear(mServerActLv, 0, mServerActLv.Length);
            mGetAct = string.Empty;

            //Fackbook logout
            if (Singleton<FBManager>.Inst.isLogin())
            {
                Singleton<FBManager>.Inst.LogOut();
            }
        }
    }
    #endregion

    //登入成功
    public void LoginSuccess(sLoginType role)
    {
        // The role is stored before InitRole runs.
        IsLogin = true;
        Singleton<GPlayerData>.Inst.Role = role;
        
        Singleton<GPlayerData>.Inst.InitRole();
    }

    //承上，登出的實際執行
    private void OffLineDo()
    {
        // Cleared so the next quick-login reply sets it again.
        Singleton<SettingSys>.Inst.isSend001_080 = false;
        Singleton<SettingSys>.Inst.bindSuccess = false;
        // Sends 1-9 and disconnects before the coroutines are stopped.
        SendLogout();
        CoroutineMgr.StopAllCoroutineEx();
        // A body load the stop cut short would keep its model waiting for good after the next login.
        Singleton<CombineBodySys>.Inst.UnloadAllCombineModel();
        MonoSingleton<UGUIManager>.Inst.ReturnToLogoin();
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(1,
            MultimediaSys.PlayMode.PlayOneShot, 1);
        // From here on, each system drops the previous role's data so a later login starts from
        // empty state. LoadingSys.Clear also drops pending busy waits and closes the Spinner.
        Singleton<GPlayerData>.Inst.Clear();
        Singleton<RoleCountSys>.Inst.Clear();
        Singleton<UIConsumeSys>.Inst.Clear();
        MonoSingleton<SceneSys>.Inst.ResetFirstTimeEnterScene();
        Singleton<FriendsSys>.Inst.Clear();
        Singleton<MailSys>.Inst.Clear();
        Singleton<ArchSys>.Inst.Clear();
        Singleton<DailyEventSys>.Inst.Clear();
        MonoSingleton<BattleSys>.Inst.OffLine();
        Singleton<TeamMemberSys>.Inst.Clear();
        Singleton<PowerSys>.Inst.Clear();
        Singleton<MagicBoxSys>.Inst.Clear();
        Singleton<MeltingSys>.Inst.ResetMeltingSysState();
        Singleton<BagSys>.Inst.ClearWarriorEquipData();
        Singleton<BagSys>.Inst.ClearFateCache();
        Singleton<BagSys>.Inst.ClearEquipItem();
        Singleton<ItemSys>.Inst.Clear();
        Singleton<StoreSys>.Inst.Clear();
        Singleton<AuctionSys>.Inst.ClearAllLaunchDatAy();
        Singleton<AuctionSys>.Inst.ClearAucionDataList();
        Singleton<TeachSys>.Inst.ClearTeach(true, false);
        Singleton<LvUpGuideSys>.Inst.Clear();
        Singleton<PubSys>.Inst.Clear();
        Singleton<ChatRoomSys>.Inst.Clear();
        MonoSingleton<CreateSceneSys>.Inst.Clear();
        Singleton<BufSys>.Inst.Clear();
        Singleton<JailSys>.Inst.Clear();
        Singleton<CashFlowManager>.Inst.Clear();
        Singleton<FormationSys>.Inst.Clear();
        Singleton<FactionSys>.Inst.Clear();
        Singleton<FactionActivitySys>.Inst.Clear();
        Singleton<ChangeSkillSys>.Inst.Clear();
        Singleton<CardSys>.Inst.Clear();
        Singleton<FeedBoBoSys>.Inst.Clear();
        Singleton<PurchaseSys>.Inst.Clear();
        Singleton<GrowUpPlanSys>.Inst.Clear();
        Singleton<MonthCardSys>.Inst.Clear();
        Singleton<CelebrationActiveSys>.Inst.Clear();
        Singleton<ChapterLevelSys>.Inst.Clear();
        Singleton<AttackCitySys>.Inst.Clear();
        Singleton<CelebrationEventSys>.Inst.Clear();
        Singleton<BingoSys>.Inst.Clear();
        Singleton<AuctionSys>.Inst.Clear();
        Singleton<ActiveSys>.Inst.BackstageClear();
        Singleton<ActiveSys>.Inst.PurchaseRewardExtraRewardClear();
        Singleton<GMessage>.Inst.ClearTemporaryMessage();
        Singleton<LoadingSys>.Inst.Clear();
        Singleton<GPlayerData>.Inst.LoginRoleType = eRoleType.None;
        Singleton<ConsumerRankSys>.Inst.Clear();
    }

    public IEnumerator DoOffLine()
    {
        // IsLogin goes false first; the resets in OffLineDo run only after the change to the login
        // scene finishes.
        IsLogin = false;
        yield return CoroutineMgr.StartCoroutineEx(MonoSingleton<SceneSys>.Inst.ChangeScene((int)eSceneKind.LOGIN, 0, 0, 0, uint.MaxValue, false)).coroutine;

        OffLineDo();
    }

    #region Send
    // 1-72 創角
    public void SendCreateRole(string name, byte sex, byte arms, byte pet)
    {

        // Does nothing while another request is pending. ProtocalFlag stays set until the 1-86
        // answer reaches RecMsg_BattleInfo.
        if (GSocket.ProtocalFlag) return;

        TPacket.PushString(name);
        TPacket.PushByte(sex);
        TPacket.PushByte(arms);
        TPacket.PushByte(pet);
        GSocket.SendMsg(1, 72, true);

        //1-86 戰鬥資訊
        TPacket.PushByte(1);
        GSocket.SendMsg(1, 86, true);
        GSocket.ProtocalFlag = true;
    }

    // 1-71 登入
    private void SendLogin(byte loginType, string acc, string pwd, bool Inquire = false, string expand1 = "", string expand2 = "")
    {
        // Body in this order: u32 bundle version code, u8 platform, u8 login type, account,
        // password and one flag byte, then the two extra strings for TerceraWeb only. The flag
        // byte is the Facebook inquire value, or 1 for other types.
        TPacket.PushDWord(Convert.ToInt32(GConst.Bundle_Version_Code));
        TPacket.PushByte(Convert.ToByte(GConst.GAME_PLAYFORM));
        TPacket.PushByte(loginType);
        TPacket.PushString(acc);
        TPacket.PushString(pwd);
        if (loginType == (byte)LoginType.Facebook)
            TPacket.PushByte(Convert.ToByte(Inquire));//是否詢問是否有角色
        else
            TPacket.PushByte(1);
        if (loginType == (byte)LoginType.TerceraWeb)
        {
            TPacket.PushString(expand1);
            TPacket.PushString(expand2);
        }
        GSocket.SendMsg(1, 71, true);
    }

    // 1-80 快速登入
    private void SendQuickLogin()
    {
        // Quick login sends only the version code and the platform; the reply carries the account.
        TPacket.PushDWord(Convert.ToInt32(GConst.Bundle_Version_Code));
        TPacket.PushByte(Convert.ToByte(GConst.GAME_PLAYFORM));
        GSocket.SendMsg(1, 80, true);
    }

    // 1-9 登出
    private void SendLogout()
    {
        // The body is the role's ManID, and the socket is closed right after sending.
        TPacket.PushDWord(Singleton<GPlayerData>.Inst.ManID);
        GSocket.SendMsg(1, 9, true);
        GSocket.Disconnect(false);
    }
    #endregion

    #region Receive
    // The answers carry their request's number; numbers little-endian, a string a u16 byte count
    // then UTF-8, f32/f64 IEEE.
    // 1-71 login:       f64 server time (OLE Automation date), u8 result (0 the role follows,
    //                   1 no role yet: create one, else refused), [role block when 0].
    // 1-80 quick login: str account, str password (kept for this device), then as 1-71.
    // 1-72 create role: u8 result (0 the role follows, else the name is refused), [role block].
    // 1-86 battle info: empty; it ends the create-role wait.
    // 1-50 server scan: u16 the account's level on that server.
    // role block:       sLoginType (its own comment gives the fields), the main warrior's
    //                   sLv2nExp4 (Lv u16, Exp u32), u16 scene ID, u8 branch, f32 x, f32 z,
    //                   u16 flag count + that many u16 flag numbers that are set,
    //                   u8 server dynamic flag count + that many sServerDynamicFlag (ID u16,
    //                   Status u32),
    //                   u8 dynamic flag count + that many sDynamicFlag (ID u16, Status u16),
    //                   u8 team count (at most GConst.Num_BattlePosAy) + for each team: i32 Use,
    //                   GConst.Num_BattleFormation x sBattlePosMan (WIdx u8, TeamPos u8),
    //                   u16 warrior slots + u8 warrior count + that many (u8 slot, sSaveMan in
    //                   its declared order; slot 0 the main warrior),
    //                   u16 bag slots + u8 item count + that many (u16 slot, sSaveItem in its
    //                   declared order), u16 pet slots + u8 pet count + that many (u16 slot,
    //                   sSavePet in its declared order), u16 mail slots + u8 mail count + that
    //                   many (u16 slot, sMailData in its declared order, its text 100 bytes),
    //                   u8 job skill page count (at most 5) + that many sJobSkillPage (48 u8),
    //                   GConst.Max_GameFunctionNumber u8 of function flags (GPlayerData.
    //                   FunctionLock: bit EFunctionNum set, that function open).

    public void RecMsg_Login(ref TNetMsg Msg)
    {
        // Both flags are cleared before the result is read, so any outcome allows a new attempt.
        LoginFlag = false;
        GSocket.ProtocalFlag = false;
        Singleton<GData>.Inst.SetServerTime(TPacket.GetBufToDouble(ref Msg.Value));
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result == 0)
        {
            RecRole(ref Msg.Value);
        }
        else if (result == 1)
        {
            MonoSingleton<CreateSceneSys>.Inst.CreateRole();
        }
        else
        {
            D.warn(string.Format("Login refused: {0}", result));
            // On a refusal, login state is cleared but the scan results and Facebook session are
            // kept, then the connection is dropped.
            DoLogout(false);
            GSocket.Disconnect(false);
        }
    }

    public void RecMsg_QuickLogin(ref TNetMsg Msg)
    {
        // C# evaluates arguments left to right, so the first string read is the account and the
        // second the password; RecMsg_Login then continues from the buffer position after them.
        GetQuickAccountStr(TPacket.GetBufToStr(ref Msg.Value), TPacket.GetBufToStr(ref Msg.Value));
        Singleton<SettingSys>.Inst.isSend001_080 = true;
        Singleton<SettingSys>.Inst.SaveAccount(mNomalAcc, mNomalPwd);
        // The login screen is updated only when it exists and is active.
        UI101_Login login = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUIID.Login) as UI101_Login;
        if (login != null && login.isActiveAndEnabled)
        {
            login.ResetQuickLoginAccount(mNomalAcc, mNomalPwd);
        }
        RecMsg_Login(ref Msg);
        MonoSingleton<CreateSceneSys>.Inst.RefreshQuickLoginInfo();
    }

    public void RecMsg_CreateRole(ref TNetMsg Msg)
    {
        // This handler leaves ProtocalFlag alone; RecMsg_BattleInfo clears it.
        if (TPacket.GetBufToByte(ref Msg.Value) == 0)
        {
            RecRole(ref Msg.Value);
        }
        else
        {
            UI102_CreateRole ui = MonoSingleton<CreateSceneSys>.Inst.UI102;
            if (ui != null)
            {
                // Empties the name field when the name is refused.
                ui.PlayerName.text = string.Empty;
            }
        }
    }

    public void RecMsg_BattleInfo(ref TNetMsg Msg)
    {
        GSocket.ProtocalFlag = false;
    }

    public void RecMsg_ServerActLv(ref TNetMsg Msg)
    {
        // Stores the reply for the current server and moves the scan to the next one.
        GetNextActLv(TPacket.GetBufToWord(ref Msg.Value));
    }

    /// <summary>
    /// The role block: the role, its level, its flags, then the scene it stands in, entered at
    /// once.
    /// </summary>
    private void RecRole(ref ByteArray buf)
    {
        sLoginType role = new sLoginType();
        // Every read must follow the wire order; a wrong size at any step shifts all later fields.
        TPacket.GetBufToType(ref buf, ref role);
        sLv2nExp4 level = new sLv2nExp4();
        TPacket.GetBufToType(ref buf, ref level);
        ushort sceneID = TPacket.GetBufToWord(ref buf);
        byte branch = TPacket.GetBufToByte(ref buf);
        // The DWord's bits are reinterpreted as an IEEE float, not converted as a number.
        float posX = BitConverter.Int32BitsToSingle((int)TPacket.GetBufToDWord(ref buf));
        float posZ = BitConverter.Int32BitsToSingle((int)TPacket.GetBufToDWord(ref buf));

        GPlayerData data = Singleton<GPlayerData>.Inst;
        // A fresh zeroed array the size of the current flags, so only flags listed in the packet
        // end up set and earlier ones are dropped.
        byte[] flags = new byte[data.GetFlagAy().Length];
        ushort count = TPacket.GetBufToWord(ref buf);
        for (int i = 0; i < count; i++)
        {
            flags.SetFlag(TPacket.GetBufToWord(ref buf), true);
        }
        data.SetFlagAy(flags);
        byte dynCount = TPacket.GetBufToByte(ref buf);
        for (byte i = 0; i < dynCount; i++)
        {
            sServerDynamicFlag flag = new sServerDynamicFlag();
            TPacket.GetBufToType(ref buf, ref flag);
            // Entries are stored by their order in the packet, starting at 0.
            data.SetServerDynamicFlag(i, flag);
        }
        dynCount = TPacket.GetBufToByte(ref buf);
        for (byte i = 0; i < dynCount; i++)
        {
            sDynamicFlag flag = new sDynamicFlag();
            TPacket.GetBufToType(ref buf, ref flag);
            data.SetDynamicFlag(i, flag);
        }
        // The formation is reset first, so teams the packet does not send keep their initial
        // state.
        data.InitBattleFormation();
        byte teams = TPacket.GetBufToByte(ref buf);
        for (byte team = 0; team < teams; team++)
        {
            data.SetBattlePosUse(team, (int)TPacket.GetBufToDWord(ref buf));
            for (byte pos = 0; pos < GConst.Num_BattleFormation; pos++)
            {
                sBattlePosMan man = new sBattlePosMan();
                TPacket.GetBufToType(ref buf, ref man);
                data.SetBattlePosMan(team, pos, man);
            }
        }
        // The warrior slot limit; warriors then arrive as a slot followed by their data.
        data.WarriorPossessionLimit = TPacket.GetBufToWord(ref buf);
        byte warriors = TPacket.GetBufToByte(ref buf);
        for (int i = 0; i < warriors; i++)
        {
            byte slot = TPacket.GetBufToByte(ref buf);
            sSaveMan man = new sSaveMan(true);
            TPacket.GetBufToType(ref buf, ref man);
            data.SetWarrior(slot, man, false);
        }
        data.InitBag(TPacket.GetBufToWord(ref buf));
        byte items = TPacket.GetBufToByte(ref buf);
        for (int i = 0; i < items; i++)
        {
            ushort slot = TPacket.GetBufToWord(ref buf);
            sSaveItem item = new sSaveItem(true);
            TPacket.GetBufToType(ref buf, ref item);
            data.SetBagItem(slot, item);
        }
        data.InitPet(TPacket.GetBufToWord(ref buf));
        byte pets = TPacket.GetBufToByte(ref buf);
        for (int i = 0; i < pets; i++)
        {
            ushort slot = TPacket.GetBufToWord(ref buf);
            sSavePet pet = new sSavePet(true);
            TPacket.GetBufToType(ref buf, ref pet);
            data.SetPet(slot, pet);
        }
        data.InitMail(TPacket.GetBufToWord(ref buf));
        byte mails = TPacket.GetBufToByte(ref buf);
        for (int i = 0; i < mails; i++)
        {
            ushort slot = TPacket.GetBufToWord(ref buf);
            sMailData mail = new sMailData(true);
            TPacket.GetBufToType(ref buf, ref mail);
            data.SetMailItem(slot, mail);
        }
        byte pages = TPacket.GetBufToByte(ref buf);
        for (byte i = 0; i < pages; i++)
        {
            sJobSkillPage page = new sJobSkillPage(true);
            TPacket.GetBufToType(ref buf, ref page);
            data.SetJobSkillPage(i, page);
        }
        byte[] functionLock = new byte[GConst.Max_GameFunctionNumber];
        for (int i = 0; i < functionLock.Length; i++)
        {
            functionLock[i] = TPacket.GetBufToByte(ref buf);
        }
        data.FunctionLock = functionLock;

        // Level, scene and position are written after LoginSuccess has stored the role.
        LoginSuccess(role);
        data.Level = level;
        data.LocalSceneID = sceneID;
        data.Position = new Vector3(posX, 0f, posZ);
        // With the warriors and the bag in: the formation screen's team, the warriors' derived
        // stats (InitAllManTemp waits for SetInitFlag), the warrior list the screens read, the
        // bag's items the screens count (ItemSys) and the online prize's data.
        Singleton<ItemSys>.Inst.InitData();
        Singleton<FormationSys>.Inst.InitTeam();
        data.SetInitFlag(true);
        data.InitAllManTemp();
        data.InitTiesOpenFlag();
        data.CountAllManTemp();
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
        Singleton<OnLinePrizzeSys>.Inst.OnLoginInLoadData();
        // The login's placards (a player past the teaching, pages not turned off by their flags).
        Singleton<PlacardSys>.Inst.ShowPage();
        // The login screens and scene helpers close before the role's scene loads. The scene
        // change runs as a coroutine, so RecRole returns before it finishes.
        MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUIID.Login, true);
        MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUIID.CreateRole, true);
        MonoSingleton<LoginSceneSys>.Inst.Clear();
        MonoSingleton<CreateSceneSys>.Inst.Clear();
        CoroutineMgr.StartCoroutineEx(MonoSingleton<SceneSys>.Inst.ChangeScene(sceneID, branch, posX, posZ, uint.MaxValue, false));
    }
    #endregion

    //暫存快速登入的帳密
    public void GetQuickAccountStr(string acc, string pw)
    {
        // Also sets isGetQuickLoginAcc, as DoQuickLogin does.
        mNomalAcc = acc;
        mNomalPwd = pw;
        isGetQuickLoginAcc = true;
    }

    public void DoTakePhoto()
    {
        PhotoSys.SaveCaptureScreenshot();
    }

    public bool IsNumandEG(string word)
    {
        // Returns false on any character other than ASCII letters, digits and ©; an empty string
        // passes, and a null word throws from Regex.IsMatch.
        if (System.Text.RegularExpressions.Regex.IsMatch(word, @"[^A-Za-z0-9©]"))
        {
            return false;
        }

        return true;
    }

    public bool IsNumandOnlyEG(string word)
    {
        // The same test without ©.
        if (System.Text.RegularExpressions.Regex.IsMatch(word, @"[^a-zA-Z0-9]"))
        {
            return false;
        }

        return true;
    }

    //=== 用於戰力排行榜 ===
    public void CheckAllServerActLv(string act, Action endevent)
    {
        // An empty account, or the same account as the last scan, calls endevent at once and keeps
        // the stored levels. DoLogout with clearall empties mGetAct and zeroes those levels, so a
        // scan for the same account runs again afterwards.
        if (string.IsNullOrEmpty(act) || string.Compare(act, mGetAct) == 0)
        {
            endevent();
            return;
        }

        mGetAct = act;
        mCheckServerActLvEnd = endevent;

        mGetServerIdx = -1;
        mServerCount = Singleton<GData>.Inst.ServerListAy.Count;
        // Worked example: with 3 servers the index goes from -1 to 0, 1 and 2, with each reply
        // stored at its index; the step after index 2 reaches 3 and calls the end event.
        mServerActLv = new ushort[mServerCount];
        GetNextActLv();
    }

    public void GetNextActLv(ushort actlv = 0)
    {
        // The first call, at index -1, stores nothing; later calls store the previous server's
        // answer, which is 0 after a failed connect or a timeout.
        if (mGetServerIdx >= 0)
            mServerActLv[mGetServerIdx] = actlv;

        // The previous connection is dropped before each connect, and also after the last server.
        GSocket.Disconnect(true);
        mGetServerIdx++;
        if (mGetServerIdx >= mServerCount)
        {
            mCheckServerActLvEnd();
        }
        else
        {
            string ip = Singleton<GData>.Inst.ServerListAy[mGetServerIdx].IP;
            // An empty PORT falls back to GSocket.ServerPort; otherwise the text is parsed with
            // Convert.ToInt32, which throws on non-numeric text.
            int port = string.IsNullOrEmpty(Singleton<GData>.Inst.ServerListAy[mGetServerIdx].PORT) ? GSocket.ServerPort : Convert.ToInt32(Singleton<GData>.Inst.ServerListAy[mGetServerIdx].PORT);
            PolicyServer(ip, port, true, CallBack);
        }
    }

    /// <summary>
    /// A failed connect records 0 for that server and moves on. A successful connect sends 1-50
    /// with the account and waits for RecMsg_ServerActLv or OverTimeEvent.
    /// </summary>
    void CallBack(bool isconnect)
    {
        if (isconnect)
        {
            TPacket.PushString(mGetAct);
            GSocket.SendMsg(1, 50, true, OverTimeEvent);
        }
        else
        {
            GetNextActLv();
        }
    }

    public void OverTimeEvent(byte kind)
    {
        // Only kind 1 advances the scan; it closes the 1-50 busy wait first and records 0. Other
        // kinds are ignored.
        if (kind == 1)
        {
            Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.SendSocket, 1, 50);
            GetNextActLv();
        }
    }

    public int GetServerActLv(int idx)
    {
        // Returns 0 when GUtil.CheckIndex rejects the index.
        if (GUtil.CheckIndex<int>(mServerActLv, idx))
            return mServerActLv[idx];

        return 0;
    }
}
