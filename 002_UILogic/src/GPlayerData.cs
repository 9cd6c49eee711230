using System;
using UnityEngine;
using System.Collections.Generic;

//主人公資料紀錄
public partial class GPlayerData : Singleton<GPlayerData>, IWatcher<ESceneStatus>,
    IWatcher<sUrltext>, IWatcher<EMainRoleAction>
{
    // Account
    private AccountData mAccount = new AccountData();
    private AccountMailData mAccountMail = new AccountMailData();

    public AccountData AccountData{
        get { return mAccount; }
    }

    public EAccount LastLoginKind{
        get { return mAccount.kind; }
    }

    public string LastAccount{
        get { return mAccount.account; }
    }

    public AccountMailData AccountMailData{
        get { return mAccountMail; }
    }

    public string LastPassWord{
        get { return mAccount.password; }
    }

    private ushort mSelectServerID;
    public ushort LastServerID{
        get { return mSelectServerID; }
        set { mSelectServerID = value; }
    }

    private ushort mSelectDBID;
    public ushort DBID{
        get { return mSelectDBID; }
        set { mSelectDBID = value; }
    }

    private ushort mGSID;
    public ushort GSID{
        get { return mGSID; }
        set { mGSID = value; }
    }

    /// <summary>
    /// Replaces the whole account record with the one SettingSys reports as last used;
    /// LastLoginKind, LastAccount and LastPassWord all read from whatever is stored here.
    /// </summary>
    public void SetAccount()
    {
        mAccount = Singleton<SettingSys>.Inst.LastAccount();
    }

    /// <summary>
    /// Finds the selected server's address in GData's server list by a linear search on ID. It
    /// gives an empty string when the list is null or empty, when no server is selected
    /// (mSelectServerID 0), or when no entry carries that ID.
    /// </summary>
    public string LastServerIP{
        get{
            if (Singleton<GData>.Inst.ServerListAy == null){
                return string.Empty;
            }
            if (Singleton<GData>.Inst.ServerListAy.Count != 0 && mSelectServerID != 0){
                for (int i = 0; i < Singleton<GData>.Inst.ServerListAy.Count; i++){
                    if (Singleton<GData>.Inst.ServerListAy[i].ID == mSelectServerID){
                        return Singleton<GData>.Inst.ServerListAy[i].IP;
                    }
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Same lookup as LastServerIP, but returns the entry's PORT converted with Convert.ToInt32,
    /// and 0 in each case where LastServerIP gives an empty string.
    /// </summary>
    public int LastServerPort{
        get{
            if (Singleton<GData>.Inst.ServerListAy == null){
                return 0;
            }
            if (Singleton<GData>.Inst.ServerListAy.Count != 0 && mSelectServerID != 0){
                for (int i = 0; i < Singleton<GData>.Inst.ServerListAy.Count; i++){
                    if (Singleton<GData>.Inst.ServerListAy[i].ID == mSelectServerID){
                        return Convert.ToInt32(Singleton<GData>.Inst.ServerListAy[i].PORT);
                    }
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Like the IP and port lookups, this checks the list for null before reading Count.
    /// </summary>
    public string LastServerName{
        get{
            if (Singleton<GData>.Inst.ServerListAy == null){
                return string.Empty;
            }
            if (Singleton<GData>.Inst.ServerListAy.Count != 0 && mSelectServerID != 0){
                for (int i = 0; i < Singleton<GData>.Inst.ServerListAy.Count; i++){
                    if (Singleton<GData>.Inst.ServerListAy[i].ID == mSelectServerID){
                        return Singleton<GData>.Inst.ServerListAy[i].Name;
                    }
                }
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Name for a given server ID. When no entry matches it falls back to GetNewServerName, so an
    /// unknown ID shows the first list entry's name rather than nothing.
    /// </summary>
    public string GetServerNameByID(ushort id){
        for (int i = 0; i < Singleton<GData>.Inst.ServerListAy.Count; i++){
            if (Singleton<GData>.Inst.ServerListAy[i].ID == id){
                return Singleton<GData>.Inst.ServerListAy[i].Name;
            }
        }
        return GetNewServerName;
    }

    /// <summary>
    /// Returns the first list entry's ID, or 1 when the list is empty.
    /// </summary>
    public ushort GetNewServerID
    {
        get
        {
            if (Singleton<GData>.Inst.ServerListAy.Count != 0){
                return Singleton<GData>.Inst.ServerListAy[0].ID;
            }
            return 1;
        }
    }

    /// <summary>
    /// First list entry's name, or an empty string when the list is empty; GetServerNameByID uses
    /// this as its fallback.
    /// </summary>
    public string GetNewServerName
    {
        get
        {
            if (Singleton<GData>.Inst.ServerListAy.Count != 0){
                return Singleton<GData>.Inst.ServerListAy[0].Name;
            }
            return string.Empty;
        }
    }

    //暫時
    private sLoginType mRole = new sLoginType();
    /// <summary>
    /// The setter stores the whole login record and then passes Name and Account through
    /// GText.GetRealString, so later reads see the converted text. The Name setter below applies
    /// the same conversion on its own.
    /// </summary>
    public sLoginType Role{
        get { return mRole; }
        set
        {
            mRole = value;
            mRole.Name = GText.GetRealString(mRole.Name);
            mRole.Account = GText.GetRealString(mRole.Account);
        }
    }

    /// <summary>
    /// Order of setup once role data is in: money, then FormationSys, then the chapter star table.
    /// UpdateAllAchieveStar and UpdateChapterStarSum later index that table by key, so
    /// InitAchieveStar has to have run first.
    /// </summary>
    public void InitRole()
    {
        InitMoney();
        Singleton<FormationSys>.Inst.InitFormation();

        InitAchieveStar();
    }

    //角色ID
    public uint ManID{
        get { return mRole.ManID; }
    }

    //角色兵器
    public byte Arms{
        get { return mRole.Arms; }
    }

    //角色性別
    public byte Sex{
        get { return mRole.Sex; }
    }

    //角色名字
    public string Name{
        get { return mRole.Name; }
        set { mRole.Name = GText.GetRealString(value); }
    }

    //角色出生時間
    public DateTime BornTime{
        get { return mRole.BornTime; }
    }

    private eRoleType mLoginRoleType;

    public eRoleType LoginRoleType{
        get { return mLoginRoleType; }
        set { mLoginRoleType = value; }
    }

    private string mBattleWinTalk = string.Empty;
    public string BattleWinTalk{
        set { mBattleWinTalk = value; }
        get { return mBattleWinTalk; }
    }
    private string mBattleLossTalk = string.Empty;
    public string BattleLossTalk{
        set { mBattleLossTalk = value; }
        get { return mBattleLossTalk; }
    }

    public bool IsFBAccount(){
        return LastAccount.Contains("@fb");
    }

    //角色功明牌
    public uint Bonus{
        get { return mRole.Bonus; }
        set { mRole.Bonus = value; }
    }

    //角色直升丹
    public uint GrowItemValue{
        get { return mRole.GrowItemValue; }
        set { mRole.GrowItemValue = value; }
    }

    //好友格子
    private uint mFriendsMaxNum = FriendsAy.Max_Friend;

    public uint FriendsMaxNum{
        get { return mFriendsMaxNum; }
        set { mFriendsMaxNum = value; }
    }

    public uint ExpPoolValue{
        get { return mRole.ExpPool; }
        set { mRole.ExpPool = value; }
    }

    //職業技能點數
    private uint mJobSkillPoint;

    public uint JobSkillPoint{
        get { return mJobSkillPoint; }
        set { mJobSkillPoint = value; }
    }

    //金錢
    public uint Money{
        get { return mRole.Money; }
        set { mRole.Money = value; }
    }

    //元寶
    public uint GoldMoney{
        get { return mRole.GoldMoney; }
        set { mRole.GoldMoney = value; }
    }

    //銅幣
    public uint FakeMoney{
        get { return mRole.FakeMoney; }
        set { mRole.FakeMoney = value; }
    }
    //虛擬貨幣
    public uint FakeAndGoldMoney
    {
        // Sum of GoldMoney and FakeMoney as stored in the role record; there is no setter, so each
        // currency is changed through its own property.
        get { return mRole.GoldMoney + mRole.FakeMoney; }

    }

    //VIP等級
    public byte VipLv{
        get { return mRole.Vip.Lv; }
        // The change event is built before the new level is stored, so it carries the old level,
        // and it is sent after storing, so listeners that read VipLv see the new one. Example:
        // going from 3 to 5 sends UpdateVipLvEvent(3, 5); setting 5 again sends nothing.
        set{
            UpdateVipLvEvent ev = null;
            if (mRole.Vip.Lv != value){
                ev = new UpdateVipLvEvent(mRole.Vip.Lv, value);
            }

            mRole.Vip.Lv = value;

            if (ev != null){
                Singleton<NotifyManager>.Inst.Notify(ev);
            }
        }
    }

    //VIP當前經驗
    public uint VipExp{
        get { return mRole.Vip.Exp; }
        set { mRole.Vip.Exp = value; }
    }

    public byte TotalCashAdd{
        get { return mRole.TotalCashAdd; }
        set { mRole.TotalCashAdd = value; }
    }

    //PK點
    public uint PKCoin{
        get { return mRole.PKCoin; }
        set { mRole.PKCoin = value; }
    }

    //榮譽點
    public uint HonorCoin{
        get { return mRole.HonorCoin; }
        set { mRole.HonorCoin = value; }
    }

    //活動點
    public uint ActivityCoin{
        get { return mRole.ActivityCoin; }
        set { mRole.ActivityCoin = value; }
    }

    //魂晶
    public uint SoulStone{
        get { return mRole.SoulStone; }
        set { mRole.SoulStone = value; }
    }

    //職業值
    public uint SkillPoint{
        get { return mRole.SkillPoint; }
        set { mRole.SkillPoint = value; }
    }

    private ushort mFactonTerritoryID;

    //勢力據點
    public ushort FactionTerritoryID
    {
        get { return mFactonTerritoryID; }
        set { mFactonTerritoryID = value; }
    }

    //勢力
    public ushort FactionID{
        get { return mRole.GuildID; }
        set { mRole.GuildID = value; }
    }

    //勢力陣營(魏吳蜀)
    public byte Camp{
        get { return mRole.GuildKind; }
        set { mRole.GuildKind = value; }
    }

    //勢力金錢
    public uint FactionMoney{
        get { return mRole.GuildMoney; }
        set { mRole.GuildMoney = value; }
    }

    public ushort LocalSceneID{
        get { return mLocalSceneID; }
        set { mLocalSceneID = value; }
    }

    public Vector3 Position{
        get { return mPosition; }
        set { mPosition = value; }
    }

    //陣營值
    public uint CampValue
    {
        get { return mRole.CampValue; }
        set { mRole.CampValue = value; }
    }
    //勢力戰陣營值
    public uint GuildWarValue
    {
        get { return mRole.GuildWarValue; }
        set { mRole.GuildWarValue = value; }
    }
    //勢力戰總擊殺人數
    public ushort KillNum
    {
        get { return mRole.KillNum; }
        set { mRole.KillNum = value; }
    }
    //聲望
    public uint Reputation
    {
        get { return mRole.Reputation; }
        set { mRole.Reputation = value; }
    }

    //勢力戰名次
    private byte mGuildWarRank;

    public byte GuildWarRank
    {
        get { return mGuildWarRank; }
        set { mGuildWarRank = value; }
    }

    private sPlayerRD mPlayerRD;

    public sPlayerRD PlayerRD{
        get { return mPlayerRD; }
        set { mPlayerRD = value; }
    }

    /// <summary>
    /// mPlayerRD is passed by ref, so whatever BattleRD.RD changes in it stays in this field for
    /// the next call.
    /// </summary>
    public int RD(int R){
        return BattleRD.RD(R, ref mPlayerRD);
    }


    //--------------------------------------------------------------------
    // Dynamic Flag
    //--------------------------------------------------------------------
    //動態標無
    private sDynamicFlag[] DynamicFlag = new sDynamicFlag[100];

    /// <summary>
    /// Returns the live array, not a copy; writes made through it skip the notifications that
    /// SetDynamicFlag and ClearDynamicFlag send.
    /// </summary>
    public sDynamicFlag[] GetDynFlagAy(){
        return DynamicFlag;
    }

    /// <summary>
    /// A slot is free when its ID is 0. Returns the first such index, or -1 when all 100 slots hold
    /// flags.
    /// </summary>
    public int GetFreeDynamicIndex(){
        for (int i = 0; i < DynamicFlag.Length; i++){
            if (DynamicFlag[i].ID == 0){
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Stores a flag only when it is not already present, so an existing flag keeps its old status.
    /// When no free slot is left nothing is stored. A new entry goes through SetDynamicFlag, so
    /// listeners get a Change notification.
    /// </summary>
    public bool AddDynamicFlag(ushort flag, ushort status = 0)
    {
        int index = GetDynamicFlagIndex(flag);
        if (index == -1){
            index = GetFreeDynamicIndex();
            if (index != -1){
                sDynamicFlag dyn;
                dyn.ID = flag;
                dyn.Status = status;
                SetDynamicFlag((byte)index, dyn);
            }
        }

        return false;
    }

    //尋找是否存在flag用 -1=沒找到
    public int GetDynamicFlagIndex(ushort flag){
        // Linear search by ID. Because empty slots carry ID 0, asking for flag 0 returns the first
        // free slot rather than -1.
        if (DynamicFlag == null) return -1;
        for (int i = 0; i < DynamicFlag.Length; i++){
            if (DynamicFlag[i].ID == flag){
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// An index past the end yields a default sDynamicFlag instead of throwing.
    /// </summary>
    public sDynamicFlag GetDynamicFlagByIndex(byte index){
        if (DynamicFlag.Length <= index){
            return new sDynamicFlag();
        }
        return DynamicFlag[index];
    }

    //取得動態標記 標號ID flag  (沒有就傳回 ID=0)
    public sDynamicFlag GetDynamicFlag(ushort flag){
        // Flag 0 matches the first empty slot here too, which returns an entry with ID 0 just like
        // the not-found case.
        if (DynamicFlag == null) return new sDynamicFlag();
        for (int i = 0; i < DynamicFlag.Length; i++){
            if (DynamicFlag[i].ID == flag){
                return DynamicFlag[i];
            }
        }
        return new sDynamicFlag();
    }

    /// <summary>
    /// Overwrites the slot as a whole. Listeners are told only when the new entry has a non-zero
    /// ID, so writing an ID 0 entry empties the slot without a notification; ClearDynamicFlag is
    /// the path that announces a clear.
    /// </summary>
    public void SetDynamicFlag(byte index, sDynamicFlag flag)
    {
        if (DynamicFlag == null) return;
        if (!GUtil.CheckIndex(DynamicFlag, index)) return;
        DynamicFlag[index] = flag;

        // sDynNtfy is one field reused by every dynamic-flag notification, so it always holds the
        // contents of the most recent one.
        if (flag.ID != 0){
            sDynNtfy.sDyn = flag;
            sDynNtfy.sOpt = EFlagOperation.Change;
            Singleton<NotifyManager>.Inst.Notify(sDynNtfy);
        }
    }
    //依索引內容做改動
    public void SetDynamicFlagStatus(byte index, ushort status)
    {
        // Changes only the status at an index. It sends no notification and does not look at which
        // flag the slot holds.
        if (DynamicFlag == null) return;
        if (!GUtil.CheckIndex(DynamicFlag, index)) return;
        DynamicFlag[index].Status = status;
    }

    public void SetDynamicFlagIDStatus(ushort flag, ushort status, bool AddWhenNull = false)
    {
        if (DynamicFlag == null) return;
        // The lookup gives -1 for a missing flag. In that branch AddWhenNull decides whether
        // AddDynamicFlag stores the flag with this status; otherwise nothing changes. A found flag
        // has only its status replaced, without a notification.
        int index = GetDynamicFlagIndex(flag);
        if (!GUtil.CheckIndex(DynamicFlag, index)){
            if (AddWhenNull){
                AddDynamicFlag(flag, status);
                return;
            }
            return;
        }
        DynamicFlag[index].Status = status;
    }

    /// <summary>
    /// An in-range index is used as given: the status goes to that slot whatever flag ID it holds.
    /// flag is read only when the index is out of range and AddWhenNull asks for an add.
    /// </summary>
    public void SetDynamicFlagIDStatus(byte index, ushort flag, ushort status, bool AddWhenNull = false)
    {
        if (DynamicFlag == null) return;
        if (!GUtil.CheckIndex(DynamicFlag, index)){
            if (AddWhenNull){
                AddDynamicFlag(flag, status);
                return;
            }
            return;
        }

        DynamicFlag[index].Status = status;
    }

    //清除旗標ID
    public void ClearDynamicFlagID(ushort flag){
        // Looks the flag up by ID and empties its slot through ClearDynamicFlag, which sends the
        // Clear notification; an absent flag is ignored.
        int index = GetDynamicFlagIndex(flag);
        if (index != -1){
            ClearDynamicFlag(index);
        }
    }

    //清除旗標邊號index
    public void ClearDynamicFlag(int index)
    {
        if (DynamicFlag == null) return;
        if (!GUtil.CheckIndex(DynamicFlag, index)) return;
        // The notification is filled from the slot before it is zeroed, so listeners receive the
        // removed ID with status 0.
        sDynNtfy.sDyn.ID = DynamicFlag[index].ID;
        sDynNtfy.sDyn.Status = 0;
        sDynNtfy.sOpt = EFlagOperation.Clear;

        DynamicFlag[index].ID = 0;
        DynamicFlag[index].Status = 0;
        Singleton<NotifyManager>.Inst.Notify(sDynNtfy);
    }

    //動態任務旗標判斷
    public bool CheckDynamicFlag(ushort flag){
        // Presence check by ID only; the status is not looked at.
        if (DynamicFlag == null)
            return false;

        for (int i = 0; i < DynamicFlag.Length; i++){
            if (DynamicFlag[i].ID == flag){
                return true;
            }
        }
        return false;
    }

    //--------------------------------------------------------------------
    // Flag System
    //--------------------------------------------------------------------

    //旗標表
    private byte[] FlagAy = new byte[1024];

    //判斷旗標是否成立
    public bool CheckFlagAy(ushort flagID){
        // Reads flag number flagID through GUtil.GetFlag; an array set to null through SetFlagAy
        // reads as unset.
        if (FlagAy == null) return false;
        return GUtil.GetFlag(FlagAy, flagID);
    }

    //設置旗標陣列
    public void SetFlagAy(byte[] flagAy)
    {
        // Keeps the caller's array itself, not a copy, so later changes by either side are shared.
        FlagAy = flagAy;
    }

    public byte[] GetFlagAy(){
        return FlagAy;
    }

    //加旗標
    public void AddFlag(ushort no)
    {
        // GFunction.Add_Flag receives FlagAy by ref, so it may store a different array in the
        // field. The Add notification is sent only after that call returns.
        GFunction.Add_Flag(ref FlagAy, no);

        //廣播旗標被寫入事件
        sFlagNtfy.Flag = no;
        sFlagNtfy.sOpt = EFlagOperation.Add;
        Singleton<NotifyManager>.Inst.Notify(sFlagNtfy);
    }

    //刪除旗標
    public void DelFlag(ushort no)
    {
        // Mirror of AddFlag: Del_Flag runs first, then a Clear notification goes out through the
        // shared sFlagNtfy field.
        GFunction.Del_Flag(ref FlagAy, no);

        //廣播旗標被清除事件
        sFlagNtfy.Flag = no;
        sFlagNtfy.sOpt = EFlagOperation.Clear;
        Singleton<NotifyManager>.Inst.Notify(sFlagNtfy);
    }

    //設置旗標
    public void SetFlag(ushort no, byte value)
    {
        // Unlike AddFlag and DelFlag, this treats no as a byte position in FlagAy, writes the
        // whole byte, and sends no notification. Out-of-range positions are ignored.
        if (!GUtil.CheckIndex(FlagAy, no))
            return;

        FlagAy[no] = value;
    }

    //清除旗標陣列
    public void ClearFlagAy(){
        // Zeroes every byte in place without notifications; the array reference stays the same.
        if (FlagAy == null) return;
        Array.Clear(FlagAy, 0, FlagAy.Length);
    }


    //--------------------------------------------------------------------
    // System Flag
    //--------------------------------------------------------------------

    //功能鎖旗標陣列
    public byte[] FunctionLock{
        get { return mFunctionLock; }
        set { mFunctionLock = value; }
    }
    /// <summary>
    /// Eight-byte function lock table. It is read and replaced as a whole through FunctionLock, and
    /// nothing in this class interprets its bytes.
    /// </summary>
    private byte[] mFunctionLock = new byte[8];


    //--------------------------------------------------------------------
    // Server Dynamic Flag
    //--------------------------------------------------------------------

    //動態伺服器標無
    private sServerDynamicFlag[] ServerDynamicFlag = new sServerDynamicFlag[20];

    //設定伺服器動態標記
    public void SetServerDynamicFlag(byte index, sServerDynamicFlag flag)
    {
        // Out-of-range indexes are ignored, and no notification is sent for server flags.
        if (ServerDynamicFlag == null) return;
        if (!GUtil.CheckIndex(ServerDynamicFlag, index)) return;
        ServerDynamicFlag[index] = flag;
    }

    //取得指定編號的伺服器動態標記
    public sServerDynamicFlag GetServerDynamicFlag(ushort flagID)
    {
        // Linear search by ID; a default entry with ID 0 comes back when none matches.
        if (ServerDynamicFlag == null) return new sServerDynamicFlag();
        for (int i = 0; i < ServerDynamicFlag.Length; i++)
        {
            if (ServerDynamicFlag[i].ID == flagID)
            {
                return ServerDynamicFlag[i];
            }
        }
        return new sServerDynamicFlag();
    }

    /// <summary>
    /// Same search, keyed by the EServerDyn value cast to ushort.
    /// </summary>
    public sServerDynamicFlag GetServerDynamicFlag(EServerDyn kind)
    {
        if (ServerDynamicFlag == null) return new sServerDynamicFlag();
        for (int i = 0; i < ServerDynamicFlag.Length; i++)
        {
            if (ServerDynamicFlag[i].ID == (ushort)kind)
            {
                return ServerDynamicFlag[i];
            }
        }
        return new sServerDynamicFlag();
    }

    //檢查伺服器動態旗標
    public bool CheckServerDynamicFlag(ushort flag)
    {
        if (ServerDynamicFlag == null)
            return false;

        for (int i = 0; i < ServerDynamicFlag.Length; i++)
        {
            if (ServerDynamicFlag[i].ID == flag)
            {
                return true;
            }
        }
        return false;
    }

    //清除旗標index
    public void ClearServerDynamicFlag(byte index)
    {
        // Clear is called on the array element itself, so the stored entry is reset.
        if (!GUtil.CheckIndex(ServerDynamicFlag, index))
            return;
        ServerDynamicFlag[index].Clear();
    }



    //--------------------------------------------------------------------
    // Money Action
    //--------------------------------------------------------------------

    public void InitMoney()
    {
    }

    //--------------------------------------------------------------------
    // Pet System
    //--------------------------------------------------------------------
    public void SetPet(ushort idx, sSavePet savePet){
        // Out-of-range slots are ignored.
        if (GUtil.CheckIndex(PetAy, idx)){
            PetAy[idx] = savePet;
        }
    }

    /// <summary>
    /// Marks the slot empty by storing sSavePet(true).
    /// </summary>
    public void DeletPet(ushort idx){
        PetAy[idx] = new sSavePet(true);
    }

    public sSavePet GetPet(ushort Idx){
        // ushort.MaxValue is the no-pet marker that ReSetManTemp writes, so it maps straight to an
        // empty pet without logging. Other bad indexes log an error and also return an empty pet.
        if (Idx == ushort.MaxValue){
            return new sSavePet(true);
        }

        if (!GUtil.CheckIndex(GetPetAy, Idx))
        {
            D.error("GetPet Error Idx : " + Idx);
            return new sSavePet(true);
        }
        return PetAy[Idx];
    }

    /// <summary>
    /// Starts with 15 slots; InitPet and ReSetPetNum resize it to the count the caller gives.
    /// </summary>
    private sSavePet[] PetAy = new sSavePet[15];
    public sSavePet[] GetPetAy{
        get { return PetAy; }
    }

    private ushort mNowPetNum;
    public ushort PetNowNum{
        get { return mNowPetNum; }
    }

    /// <summary>
    /// Array.Resize keeps existing entries up to the new length and fills added slots with
    /// defaults. A count of 0 is logged as an error but still applied, which leaves an empty array.
    /// </summary>
    public void InitPet(ushort petNum){
        mNowPetNum = petNum;
        if (mNowPetNum <= 0){
            D.error("Pet Num Error!!");
        }
        Array.Resize(ref PetAy, mNowPetNum);
    }

    public void ReSetPetNum(ushort petNum){
        mNowPetNum = petNum;
        if (mNowPetNum <= 0){
            D.error("Bag Num Error!!");
        }
        Array.Resize(ref PetAy, mNowPetNum);
    }


    //--------------------------------------------------------------------
    // Bag System
    //--------------------------------------------------------------------

    private ushort mNowBagNum;

    /// <summary>
    /// Array length is the open slot count plus GConst.BAG_EXTEND_TEMP, so BagAy can be longer than
    /// BagNowNum reports. Example: with 60 open slots the array gets 60 + BAG_EXTEND_TEMP entries,
    /// and the sum is cast to ushort.
    /// </summary>
    public ushort BagMaxNum {
        get { return (ushort)(mNowBagNum + GConst.BAG_EXTEND_TEMP); }
    }

    public ushort BagNowNum{
        get { return mNowBagNum; }
    }

    /// <summary>
    /// Sets the open slot count and resizes BagAy to BagMaxNum, keeping existing items. A count of
    /// 0 is logged but still used.
    /// </summary>
    public void InitBag(ushort bagNum){
        mNowBagNum = bagNum;
        if (mNowBagNum <= 0){
            D.error("Bag Num Error!!");
        }
        Array.Resize(ref BagAy, BagMaxNum);
    }

    public void ReSetBagNum(ushort bagNum){
        mNowBagNum = bagNum;
        if (mNowBagNum <= 0){
            D.error("Bag Num Error!!");
        }
        Array.Resize(ref BagAy, BagMaxNum);
        // After the resize the item system rebuilds its data, and the bag window refreshes its
        // scroll area only if it is open; InitBag does neither.
        Singleton<ItemSys>.Inst.InitData();
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)eUIID.UI_BagInventory)){
            Singleton<BagSys>.Inst.BagUI.RefreshScrollExtend();
        }
    }

    //--------------------------------------------------------------------
    // Item System
    //--------------------------------------------------------------------

    public sSaveItem GetBagItem(ushort Idx){
        // Out-of-range indexes log an error and return a default item.
        if (!GUtil.CheckIndex(BagAy, Idx))
        {
            D.error("GetBagItem Error Idx : " + Idx);
            return new sSaveItem();
        }
        return BagAy[Idx];
    }

    /// <summary>
    /// Out-of-range writes are dropped with a log line.
    /// </summary>
    public void SetBagItem(ushort Idx, sSaveItem aItem){
        if (!GUtil.CheckIndex(BagAy, Idx))
        {
            D.log("SetBagItem Idx Error");
            return;
        }
        BagAy[Idx] = aItem;
    }

    /// <summary>
    /// Stores sSaveItem(true) as the empty item; ClearBag calls this for every slot.
    /// </summary>
    public void DeletBagItem(ushort Idx){
        BagAy[Idx] = new sSaveItem(true);
    }

    //背包資料
    private sSaveItem[] BagAy = new sSaveItem[GConst.BASE_BAG_NUM];

    /// <summary>
    /// Exposes the live array. The setter replaces it outright and leaves mNowBagNum unchanged.
    /// </summary>
    public sSaveItem[] GetBagItemAy {
        get { return BagAy; }
        set { BagAy = value; }
    }

    public void SetBagEquip(ushort bagIdx, byte manIdx){
        if (GUtil.CheckIndex(GetBagItemAy, bagIdx)){
            // When the item has stock and its UseIdx is 254, one unit comes off NumStack and
            // BagSys.AddEquipItem is told about the slot. In every in-range case UseIdx is then
            // set to manIdx, and that field is how ReSetManTemp later finds the warrior's
            // equipment.
            if (GetBagItemAy[bagIdx].NumStack > 0 && GetBagItemAy[bagIdx].UseIdx == 254){
                GetBagItemAy[bagIdx].NumStack--;
                Singleton<BagSys>.Inst.AddEquipItem(bagIdx);
            }
            GetBagItemAy[bagIdx].UseIdx = manIdx;
        }
    }

    //--------------------------------------------------------------------
    // ManTemp System
    //--------------------------------------------------------------------

    //設定人物裝備暫存
    public void SetBagManTemp(ushort bagIdx, byte manIdx){
        // The item's kind is mapped to an equipment slot with GFunction.TransEquipIdx, and the bag
        // index is written straight into that slot, so the two CheckTies calls below see the new
        // item.
        sItemType it = Singleton<GData>.Inst.GetItemType(GetBagItem(bagIdx).ID);
        byte val = GFunction.TransEquipIdx((byte)it.Kind);
        ManTempAy[manIdx].ItemAy[val] = bagIdx;
        CheckTies(manIdx , (int)sTiesPairKindEnum.FIT_EQIP_NUM);
        CheckTies(manIdx , (int)sTiesPairKindEnum.SUC_TIES_NUMBER);
        // CountManTemp then rebuilds ItemAy from the bag's UseIdx values, so the final slot layout
        // comes from UseIdx rather than from the direct write above. It recomputes stats before
        // the main UI is refreshed, if that UI exists.
        CountManTemp(manIdx);

        UI002_Main ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)eUIID.UI_Main) as UI002_Main;
        if (ui != null) {
            ui.RefreshMainUIShowInfo(true);
        }
    }

    /// <summary>
    /// Empties every slot of the current array length, including the extension slots past
    /// BagNowNum.
    /// </summary>
    public void ClearBag(){
        for (ushort i = 0; i < BagAy.Length; i++){
            DeletBagItem(i);
        }
    }

    //--------------------------------------------------------------------
    // Warrior System
    //--------------------------------------------------------------------
    public byte Job
    {
        // Job of the warrior in slot 0, the slot that Level, Lv and Exp also treat as the main
        // role.
        get { return GetWarriorJob(GetWarrior(0).ID); }
    }

    //武將擁有上限
    public ushort WarriorPossessionLimit{
        get { return mCurrentWarriorPossessionLimit; }
        set { mCurrentWarriorPossessionLimit = value; }
    }
    private ushort mCurrentWarriorPossessionLimit;

    //目前隊伍
    private byte mTeam;

    //人物暫存數值
    private sManTemp[] ManTempAy = new sManTemp[GConst.Max_GETWARRIORNUM];

    //隊伍陣型
    private sBattlePosAy[] BattleFormation = new sBattlePosAy[GConst.Num_BattlePosAy];

    //武將資料
    private sSaveMan[] mPossessedWarriors = new sSaveMan[GConst.Max_GETWARRIORNUM];
    /// <summary>
    /// An index past the array gives a default sSaveMan. Overloads are chosen by argument type: a
    /// byte selects this slot lookup, a ushort selects the ID search below, and a constant such as
    /// 0 binds here.
    /// </summary>
    public sSaveMan GetWarrior(byte Idx){
        if (Idx >= mPossessedWarriors.Length)
            return new sSaveMan();
        return mPossessedWarriors[Idx];
    }

    /// <summary>
    /// Collects every slot whose warrior has this ID, so duplicates each appear; the list is empty
    /// when none match.
    /// </summary>
    public List<sSaveMan> GetWarrior(ushort ID)
    {
        List<sSaveMan> tempList = new List<sSaveMan>();
        for(int i =0;i< mPossessedWarriors.Length;i++)
        {
            if(mPossessedWarriors[i].ID== ID)
            {
                tempList.Add(mPossessedWarriors[i]);
            }

        }
        return tempList;



    }

    /// <summary>
    /// Lists the slot index, not the warrior ID, of each occupied slot in ascending order. It
    /// relies on GUtil.CheckIndex filling tempMan with the entry.
    /// </summary>
    public List<byte> GetWarriorIDAy
    {
        get
        {
            List<byte> tempList = new List<byte>();
            sSaveMan tempMan = new sSaveMan();
            for (int i = 0; i < mPossessedWarriors.Length; i++){
                if (GUtil.CheckIndex(mPossessedWarriors, i, ref tempMan) && tempMan.ID != 0) 
                {
                    tempList.Add(Convert.ToByte(i));
                }
            }
            return tempList;
        }
    }

    //取得剛資料
    public void GetNewSaveMan(byte idx, ref sSaveMan man){
        // Copies the stored warrior into the caller's struct field by field; an index past the
        // array leaves man untouched.
        if (idx >= mPossessedWarriors.Length){
            return;
        }

        man.ID = mPossessedWarriors[idx].ID;
        man.State = mPossessedWarriors[idx].State;
        man.Rank = mPossessedWarriors[idx].Rank;
        man.Level = mPossessedWarriors[idx].Level;
        man.EvoLevel = mPossessedWarriors[idx].EvoLevel;
        // Skill entries are copied one by one into man's own SkillAy, so the caller's array is not
        // made to point at the stored one. The loop length comes from man.SkillAy, which therefore
        // has to be allocated by the caller and be no longer than the stored array.
        for (int i = 0; i < man.SkillAy.Length; i++){
            man.SkillAy[i].Id = mPossessedWarriors[idx].SkillAy[i].Id;
            man.SkillAy[i].Lv = mPossessedWarriors[idx].SkillAy[i].Lv;
        }
        man.TransProp = mPossessedWarriors[idx].TransProp;
        man.AddProp = mPossessedWarriors[idx].AddProp;
        man.Officer = mPossessedWarriors[idx].Officer;
        man.SerialNo = mPossessedWarriors[idx].SerialNo;
    }

    //取得武將數量
    public ushort GetWarriorCount(){
        // Counts occupied slots, slot 0 included.
        ushort num = 0;

        for (int i = 0; i < mPossessedWarriors.Length; i++){
            if (mPossessedWarriors[i].ID > 0){
                ++num;
            }
        }
        return num;
    }

    //取得武將陣列長度
    public int GetWarriorLength(){
        if (mPossessedWarriors != null){
            return mPossessedWarriors.Length;
        }
        return 0;
    }

    //取得職業
    public byte GetWarriorJob(ushort warriorID){
        // Job read from GData's warrior table for the given warrior ID.
        return Singleton<GData>.Inst.GetWarriorData(warriorID).Job;
    }

    // 所有武將階數
    public uint GetWarriorRarityCount(byte Rarity, bool UpMore=false)
    {
        // temp starts at the number of occupied slots and drops once for each occupied slot met,
        // so the walk stops right after the last warrior instead of scanning the whole array. Slot
        // 0 uses up one count but is never tallied. Example: occupied slots 0, 2 and 5 give temp
        // 3; i runs from 0 to 5, slots 2 and 5 are compared, and the loop ends.
        uint num = 0;
        int temp = GetWarriorCount();

        sSaveMan man = new sSaveMan();
        sWarriorType warData = new sWarriorType();
        byte i = 0;

        while (temp > 0)
        {
            if (CheckHasWarrior(i))
            {
                if (i != 0)
                {
                    man = GetWarrior(i);
                    warData = Singleton<GData>.Inst.GetWarriorData(man.ID);
                    // With UpMore the table rarity must be at least Rarity; without it the rarity
                    // must be exactly equal.
                    if (UpMore){
                        if (warData.Rarity >= Rarity){
                            ++num;
                        }
                    }else{
                        if (warData.Rarity == Rarity){
                            ++num;
                        }
                    }
                }
                --temp;
            }
            ++i;
        }
        return num;
    }

    // 所有武將官職
    public uint GetWarriorOfficerCount(byte Officer, bool UpMore=false)
    {
        // Same occupied-slot walk as GetWarriorRarityCount, with slot 0 excluded.
        uint num = 0;
        int temp = GetWarriorCount();

        sSaveMan man = new sSaveMan();
        byte i = 0;

        while (temp > 0)
        {
            if (CheckHasWarrior(i))
            {
                if (i != 0) 
                {
                    man = GetWarrior(i);
                    // Only officer values above 1 are looked up. The comparison uses the rank
                    // table's OfficeLevel, not the stored officer value.
                    if (man.Officer > 1) 
                    {
                        sRankType RankData = Singleton<GData>.Inst.GetRankData(man.Officer);
                        if (UpMore){
                            if (RankData.OfficeLevel >= Officer){
                                ++num;
                            }
                        }
                        else{
                            if (RankData.OfficeLevel == Officer){
                                ++num;
                            }
                        }
                    }
                }
                --temp;
            }
            ++i;
        }
        return num;
    }

    // 所有武將品階
    public uint GetWarriorRankCount(byte Rank, bool UpMore=false)
    {
        // Same walk; the Rank compared here comes from GData's warrior table.
        uint num = 0;
        int temp = GetWarriorCount();

        sSaveMan man = new sSaveMan();
        sWarriorType warData = new sWarriorType();
        byte i = 0;

        while (temp > 0)
        {
            if (CheckHasWarrior(i))
            {
                if (i != 0)
                {
                    man = GetWarrior(i);
                    warData = Singleton<GData>.Inst.GetWarriorData(man.ID);
                    if (UpMore){
                        if (warData.Rank >= Rank)  {
                            ++num;
                        }
                    }else{
                        if (warData.Rank == Rank)  {
                            ++num;
                        }
                    }
                }
                --temp;
            }
            ++i;
        }
        return num;
    }

    // 所有武將等級
    public uint GetWarriorLevelCount(byte level)
    {
        // Same walk, counting warriors whose level is at least level; there is no exact-match
        // mode.
        uint num = 0;
        ushort temp = GetWarriorCount();

        sSaveMan man = new sSaveMan();
        byte i = 0;

        while (temp > 0)
        {
            if (CheckHasWarrior(i))
            {
                if (i != 0)
                {
                    man = GetWarrior(i);
                    if (man.Level.Lv >= level) {
                        ++num;
                    }
                }
                --temp;
            }
            ++i;
        }
        return num;
    }

    // 所有武將星級
    public uint GetWarriorStarCount(byte Star, bool UpMore=false)
    {
        // Same walk, but the compared value is the stored warrior's own Rank rather than a table
        // entry.
        uint num = 0;
        ushort temp = GetWarriorCount();

        sSaveMan man = new sSaveMan();
        byte i = 0;

        while (temp > 0)
        {
            if (CheckHasWarrior(i))
            {
                if (i != 0)
                {
                    man = GetWarrior(i);
                    if (UpMore) {
                        if (man.Rank >= Star){
                            ++num;
                        }
                    }
                    else {
                        if (man.Rank == Star){
                            ++num;
                        }
                    }
                }

                --temp;
            }

            ++i;
        }
        return num;
    }

    //增加虛擬武將
    public void AddFakeWarrior(ushort warID,ushort lv,byte setNum, byte posIdx){
        // Creates a temporary warrior in the first empty slot. When that succeeds, it places the
        // warrior in team 0 at position setNum with formation spot posIdx.
        byte manIdx = AddFakeWarrior(warID , lv);
        if (manIdx != (byte)GConst.INVALID_INDEX){
            SetFakeFormation(manIdx , setNum , posIdx);
        }
    }

    //增加虛擬武將
    private byte AddFakeWarrior(ushort warID, ushort lv){
        // The result stays INVALID_INDEX when every slot is occupied.
        byte useIdx = (byte)GConst.INVALID_INDEX;
        bool add = false;
        for (byte i = 0; i < mPossessedWarriors.Length; i++){
            if (mPossessedWarriors[i].ID == 0){
                useIdx = i;
                add = true;
                break;
            }
        }
        if (add){
            // When the first empty slot is already listed as a fake warrior, the add is refused.
            for (int i = 0; i < mFakeWarriorList.Count; i++){
                if (useIdx == mFakeWarriorList[i] ){
                    return (byte)GConst.INVALID_INDEX;
                }
            }
            //add
            sSaveMan aMan = new sSaveMan(true);
            aMan.ID = warID;
            aMan.Level.Lv = lv;
            // Goes through the Kind overload of SetWarrior, which for a non-zero warID stores the
            // warrior and recounts its stats. The slot is then remembered so that
            // ClearAllFakeWarrior can undo it.
            SetWarrior(0,useIdx , aMan , true );
            mFakeWarriorList.Add(useIdx);
        }
        return useIdx;
    }

    //加入虛擬武將列表
    public List<byte> mFakeWarriorList = new List<byte>();

    //清除虛擬武將
    public void ClearAllFakeWarrior(){
        // For each remembered slot, team 0 positions that point at it are emptied first. The slot
        // is then overwritten with sSaveMan(true) through SetWarrior, which runs its equipment and
        // stat clearing path when that value's ID is 0. The list is emptied only after every slot
        // is handled.
        for (int i = 0; i < mFakeWarriorList.Count; i++){
            sSaveMan aMan = new sSaveMan(true);
            for (int j = 0; j < BattleFormation[0].batMan.Length; j++){
                if (BattleFormation[0].batMan[j].WIdx == mFakeWarriorList[i]){
                    BattleFormation[0].batMan[j].WIdx = (byte)GConst.INVALID_INDEX;
                }
            }
            SetWarrior(0,mFakeWarriorList[i] , aMan ,true );
        }
        mFakeWarriorList.Clear();
    }

    //設置虛擬人物陣型
    public void SetFakeFormation(byte manIdx, byte setNum, byte posIdx){
        if (manIdx == (byte)GConst.INVALID_INDEX){
            return;
        }

        // Position 0 cannot be set here. Valid positions run from 1 to Num_BattleFormation - 1,
        // and posIdx may be 0 to 9.
        if (setNum == 0 || setNum >= GConst.Num_BattleFormation){
            return;
        }

        if (posIdx > 9){
            return;
        }

        // Only team 0 is written.
        BattleFormation[0].batMan[setNum].TeamPos = posIdx;
        BattleFormation[0].batMan[setNum].WIdx = manIdx;
    }


    /// <summary>
    /// An ID of 0 means removal. The old warrior's equipment is taken off while the slot still
    /// holds it, BagSys drops its warrior equipment data, the stat cache is cleared, the empty
    /// record is stored, and WarriorSys deletes the slot. Any other ID is stored, and isCal decides
    /// whether stats are recounted.
    /// </summary>
    public void SetWarrior(byte Kind, byte Idx, sSaveMan aMan, bool isCal = true){
        bool cleanEquip = false;
        if (aMan.ID == 0){
            cleanEquip = true;
        }
        if (cleanEquip){
            ClearManEquip(Idx);
            Singleton<BagSys>.Inst.ClearWarriorEquipData();
            ClearManTemp(Idx);
            mPossessedWarriors[Idx] = aMan;
            Singleton<WarriorSys>.Inst.DelWarrior(Idx);
        }
        else{
            mPossessedWarriors[Idx] = aMan;
            if (isCal){
                CountManTemp(Idx);
            }
        }
    }

    /// <summary>
    /// Stores the record without the removal handling of the overload above, even when aMan.ID is
    /// 0.
    /// </summary>
    public void SetWarrior( byte Idx, sSaveMan aMan, bool isCal = true){
        mPossessedWarriors[Idx] = aMan;
        if (isCal){
            CountManTemp(Idx);
        }
    }

    /// <summary>
    /// Replaces the roster with a new default array; ManTempAy and the formations are left as they
    /// are.
    /// </summary>
    public void ClearWarriorAy(){
        mPossessedWarriors = new sSaveMan[GConst.Max_GETWARRIORNUM];
    }

    /// <summary>
    /// Updates only level and experience, then recounts that warrior's stats; Idx is narrowed to
    /// byte for CountManTemp.
    /// </summary>
    public void SetWarriorExp(ushort Idx, sLv2nExp4 Level){
        mPossessedWarriors[Idx].Level = Level;
        CountManTemp((byte)Idx);
    }

    //武將作戰位置
    public void SetBattlePosMan(byte team , byte pos, sBattlePosMan man){
        // Raw write with no state or stat update; SetFormation is the path that also marks
        // fighters and recounts.
        BattleFormation[team].batMan[pos] = man;
    }

    /// <summary>
    /// Works in three steps. Warriors leaving this team get state 0 unless another team still uses
    /// them; the new layout is copied in; every warrior now in the team is marked as fighting and
    /// has its ties rechecked. Example: if slot 4 sits in teams 0 and 1 and team 0 is replaced
    /// without it, slot 4 keeps its fighting state because team 1 still holds it.
    /// </summary>
    public void SetFormation(byte team, sBattlePosAy posAy){
        //剔除舊陣容
        bool isReplace = false;
        for (int j = 0; j < BattleFormation[team].batMan.Length; j++){
            if (GetWarrior(BattleFormation[team].batMan[j].WIdx).ID == 0){
                continue;
            }
            isReplace = false;
            for (int i = 0; i < BattleFormation.Length; i++){
                if (i == team){
                    continue;
                }
                // The break leaves only this innermost loop, but isReplace stays true, and that is
                // all the check needs.
                for (int k = 0; k < BattleFormation[i].batMan.Length; k++){
                    if (BattleFormation[i].batMan[k].WIdx == BattleFormation[team].batMan[j].WIdx){
                        isReplace = true;
                        break;
                    }
                }
            }
            if (!isReplace){
                SetManState(BattleFormation[team].batMan[j].WIdx, 0);
                CheckTies(BattleFormation[team].batMan[j].WIdx , 0);
            }
        }

        // Only the positions present in posAy are copied, so posAy.batMan may not be longer than
        // this team's array.
        BattleFormation[team].Use = posAy.Use;
        for (int i = 0; i < posAy.batMan.Length; i++){
            BattleFormation[team].batMan[i].WIdx = posAy.batMan[i].WIdx;
            BattleFormation[team].batMan[i].TeamPos = posAy.batMan[i].TeamPos;
        }

        //檢查出戰陣容
        byte manIdx = (byte)GConst.INVALID_INDEX;
        for (int i = 0; i < BattleFormation[team].batMan.Length; i++){
            manIdx = BattleFormation[team].batMan[i].WIdx;
            if (GetWarrior(manIdx).ID == 0){
                continue;
            }

            SetManState(manIdx, (byte)eManState.MSTATE_FIGHT);
            CheckTies(manIdx , 0);
            // Each TiesShowCheck result is written back before the next call reads GetManTemp
            // again, so the four kinds are applied in sequence on the same temp.
            SetManTemp(manIdx, Singleton<TiesSys>.Inst.TiesShowCheck(manIdx, GetManTemp(manIdx), (byte)sTiesPairKindEnum.FIT_EQIP_NUM));
            SetManTemp(manIdx, Singleton<TiesSys>.Inst.TiesShowCheck(manIdx, GetManTemp(manIdx), (byte)sTiesPairKindEnum.M_HEA));
            SetManTemp(manIdx, Singleton<TiesSys>.Inst.TiesShowCheck(manIdx, GetManTemp(manIdx), (byte)sTiesPairKindEnum.M_DEVELOP));
            SetManTemp(manIdx, Singleton<TiesSys>.Inst.TiesShowCheck(manIdx, GetManTemp(manIdx), (byte)sTiesPairKindEnum.M_TIRE));
        }
        // Both bulk recounts return at once while mCanInitManTemp is false; in that case only the
        // state and ties changes above take effect.
        InitAllManTemp();
        CountAllManTemp();
    }

    /// <summary>
    /// Marks the current team's members as fighting; warriors outside the team keep whatever state
    /// they had.
    /// </summary>
    public void UpdateFormationState(){
        for (int i = 0; i < BattleFormation[mTeam].batMan.Length; i++){
            if (GetWarrior(BattleFormation[mTeam].batMan[i].WIdx).ID == 0){
                continue;
            }
            SetManState(BattleFormation[mTeam].batMan[i].WIdx, (byte)eManState.MSTATE_FIGHT);
        }
    }

    /// <summary>
    /// Sums the cached BattlePoint of each warrior in the current team. INVALID_INDEX positions are
    /// skipped, and empty slots add 0 because GetManTemp returns a default temp for them.
    /// </summary>
    public uint GetTotalBattlePoint()
    {
        uint allPower = 0;
        sManTemp temp = new sManTemp();
        sBattlePosAy posAy = GetFormation(GetNowTeam());
        if (posAy.batMan != null){
            for (int i = 0; i < posAy.batMan.Length; i++){
                if (posAy.batMan[i].WIdx == (byte)GConst.INVALID_INDEX){
                    continue;
                }
                temp = GetManTemp(posAy.batMan[i].WIdx);
                allPower += temp.BattlePoint;
            }
        }
        return allPower;
    }

    /// <summary>
    /// Plain sum over the given array, whatever warriors it holds.
    /// </summary>
    public uint GetTotalBattlePoint(sManTemp[] manTemp){
        uint allPower = 0;
        for (int i = 0; i < manTemp.Length; i++){
            allPower += manTemp[i].BattlePoint;
        }
        return allPower;
    }

    /// <summary>
    /// Same sum as the parameterless version, except the warrior at idx contributes manTemp instead
    /// of its cached temp. Example: team temps of 100, 200 and 300, with the 200 warrior at idx and
    /// a candidate of 250, give 650.
    /// </summary>
    public uint GetTotalBattlePoint(byte idx, sManTemp manTemp){
        uint allPower = 0;
        sManTemp temp = new sManTemp();
        sBattlePosAy posAy = GetFormation(GetNowTeam());
        if (posAy.batMan != null){
            for (int i = 0; i < posAy.batMan.Length; i++){
                if (posAy.batMan[i].WIdx == (byte)GConst.INVALID_INDEX){
                    continue;
                }
                if (posAy.batMan[i].WIdx != idx){
                    temp = GetManTemp(posAy.batMan[i].WIdx);
                    allPower += temp.BattlePoint;
                }
                else{
                    allPower += manTemp.BattlePoint;
                }
            }
        }
        return allPower;
    }

    /// <summary>
    /// Team numbers at or above Num_BattleFormation are ignored, and the current team stays.
    /// </summary>
    public void SetNowTeam(byte team){
        if (team < GConst.Num_BattleFormation){
            mTeam = team;
        }
    }

    public byte GetNowTeam(){
        return mTeam;
    }

    /// <summary>
    /// Every team gets a fresh sBattlePosAy(true).
    /// </summary>
    public void InitBattleFormation(){
        for (int i = 0; i < BattleFormation.Length; i++){
            BattleFormation[i] = new sBattlePosAy(true);
        }
    }

    public void SetBattlePosUse(byte team, int use){
        BattleFormation[team].Use = use;
    }

    /// <summary>
    /// A warrior exists when its slot's ID is above 0; slots past the array read as empty through
    /// GetWarrior.
    /// </summary>
    public bool CheckHasWarrior(byte wIdx){
        if (GetWarrior(wIdx).ID <= 0)
        {
            return false;
        }
        return true;
    }

    public void SetManState(byte manIdx, byte state){
        mPossessedWarriors[manIdx].State = state;
    }

    /// <summary>
    /// Gives each stat cache its own new TIES_MAX-length array, so any earlier ties-open state is
    /// dropped.
    /// </summary>
    public void InitTiesOpenFlag(){
        for (int i = 0; i < ManTempAy.Length; i++){
            ManTempAy[i].TiesFirstOpen = new bool[(int)sTiesPairKindEnum.TIES_MAX];
            for (int j = 0; j < ManTempAy[i].TiesFirstOpen.Length; j++){
                ManTempAy[i].TiesFirstOpen[j] = false;
            }
        }
    }

    /// <summary>
    /// Gate for the bulk stat recounts. InitAllManTemp, ResetAndShowBattlePoint, CountAllManTemp
    /// and CountFormationManTemp return at once while it is false, and Clear sets it back to false.
    /// CountManTemp for a single warrior is not gated.
    /// </summary>
    public void SetInitFlag(bool istrue){
        mCanInitManTemp = istrue;
    }


    /// <summary>
    /// Rebuilds the equipment, pet and ties part of every cache entry; stats are not recomputed
    /// here.
    /// </summary>
    public void InitAllManTemp()
    {
        if (!mCanInitManTemp) return;
        for (byte i = 0; i < ManTempAy.Length; i++){
            ReSetManTemp(i);
        }
    }

    public void ResetAndShowBattlePoint()
    {
        if (!mCanInitManTemp) return;
        for (byte i = 0; i < ManTempAy.Length; i++){
            ReSetManTemp(i);
        }

        uint txt1, txt2;

        // txt1 is read after the reset but before the recount. ReSetManTemp does not touch
        // BattlePoint, so txt1 still holds the old totals.
        txt1 = GetTotalBattlePoint();
        CountAllManTemp();

        txt2 = GetTotalBattlePoint();
        // The uint difference is cast to int, which turns a drop into a negative number. Example:
        // 1000 before and 900 after gives a uint of 4294967196, which becomes -100. Any non-zero
        // change is shown.
        int diff = (int)(txt2 - txt1);
        if (diff != 0){

            Singleton<ShowSys>.Inst.AddPowerStep(txt1, txt2);
            Singleton<ShowSys>.Inst.Show();
        }
    }

    /// <summary>
    /// Rebuilds a warrior's equipment slots, equipment level sum and pet link from the bag and pet
    /// arrays, then rechecks ties. BattlePoint and the other computed stats are left for
    /// GCalculate.
    /// </summary>
    public void ReSetManTemp(byte manIdx){
        byte useIdx = manIdx;
        // Ten slots, each set to ushort.MaxValue to mark it as empty.
        ManTempAy[useIdx].ItemAy = new ushort[10];
        ManTempAy[useIdx].EquipLv = 0;
        for (int i = 0; i < ManTempAy[useIdx].ItemAy.Length; i++){
            ManTempAy[useIdx].ItemAy[i] = ushort.MaxValue;
        }

        // Each bag entry whose kind lies in the weapon-to-equip range and whose UseIdx names this
        // warrior is placed in the slot GFunction.TransEquipIdx gives for its kind.
        for (int i = 0; i < BagAy.Length; i++)
        {
            sItemType it = Singleton<GData>.Inst.GetItemType(BagAy[i].ID);
            if (Singleton<ItemSys>.Inst.CheckKindRange(it.Kind,
                    ItemSys.eItemKindRange.WeaponRangeStart_101,
                    ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                if (useIdx == BagAy[i].UseIdx)
                {
                    sItemType tt = Singleton<GData>.Inst.GetItemType(BagAy[i].ID);
                    byte val = GFunction.TransEquipIdx((byte)tt.Kind);

                    // Slot 6 takes two items: the first goes to 6, the next to 7, and any later
                    // one replaces the item in 7.
                    if (val == 6)
                    {
                        if (ManTempAy[useIdx].ItemAy[val] == ushort.MaxValue)
                        {
                            ManTempAy[useIdx].ItemAy[6] = (ushort)i;
                        }
                        else
                        {
                            ManTempAy[useIdx].ItemAy[7] = (ushort)i;
                        }
                    }
                    else
                    {
                        ManTempAy[useIdx].ItemAy[val] = (ushort)i;
                    }

                    // EquipLv sums GrowLv over every matching item, even one whose slot was later
                    // taken by another item.
                    ManTempAy[useIdx].EquipLv += BagAy[i].GrowLv;
                }
            }
        }

        //寵物資料
        ManTempAy[manIdx].Pet = ushort.MaxValue;
        // When several pets name this warrior, the one with the highest index wins because the
        // loop keeps going after a match.
        for (int i = 0; i < PetAy.Length; i++){
            if (PetAy[i].ID == 0){
                continue;
            }
            if (PetAy[i].UseId == manIdx){
                ManTempAy[manIdx].Pet = (ushort)i;
            }
        }

        // Ties are checked only for an occupied slot, and are given an empty formation.
        if (GetWarrior(useIdx).ID != 0){
            Singleton<TiesSys>.Inst.CheckTies(
            ref ManTempAy[useIdx].Ties,
            useIdx,
            0,
            ManTempAy[useIdx],
            new sBattlePosAy()
        );
        }
    }

    /// <summary>
    /// kind is passed to TiesSys unchanged; SetFormation uses 0 and SetBagManTemp passes specific
    /// kinds. An empty slot is skipped.
    /// </summary>
    public void CheckTies(byte manIdx , byte kind){
        if (GetWarrior(manIdx).ID != 0){
            Singleton<TiesSys>.Inst.CheckTies(
                ref ManTempAy[manIdx].Ties,
                manIdx,
                kind,
                ManTempAy[manIdx],
                new sBattlePosAy()
            );
        }
    }

    public void CountAllManTemp(){
        if (!mCanInitManTemp) return;
        // Walks slots up to WarriorPossessionLimit rather than the array length. It recounts
        // occupied slots from their current cache without running ReSetManTemp first, so
        // InitAllManTemp has to run beforehand when equipment has changed, as SetFormation and
        // ResetAndShowBattlePoint do.
        for (byte manIdx = 0; manIdx < WarriorPossessionLimit; manIdx++){
            sSaveMan temp = GetWarrior(manIdx);
            if (temp.ID > 0){
                ManTempAy[manIdx] = GCalculate.CountManTemp(temp, ManTempAy[manIdx], GetNowCountInfo(manIdx));
            }
        }
    }
    /// <summary>
    /// Resets and recounts only the current team's warriors, skipping INVALID_INDEX positions.
    /// </summary>
    public void CountFormationManTemp(){
        if (!mCanInitManTemp) return;
        sBattlePosAy posAy = GetFormation(GetNowTeam());
        for (int i = 0; i < posAy.batMan.Length; ++i){
            byte index = posAy.batMan[i].WIdx;
            if (index == GConst.INVALID_INDEX){
                continue;
            }

            sSaveMan temp = GetWarrior(posAy.batMan[i].WIdx);
            if (temp.ID > 0){
                ReSetManTemp(index);
                ManTempAy[index] = GCalculate.CountManTemp(temp, ManTempAy[index], GetNowCountInfo(index));
            }
        }
    }

    public void CountManTemp(byte manIdx){
        sSaveMan temp = new sSaveMan();
        temp = GetWarrior(manIdx);
        // Not gated by mCanInitManTemp. ReSetManTemp runs before GetNowCountInfo is evaluated, so
        // the count info reads the freshly rebuilt equipment and pet slots.
        ReSetManTemp(manIdx);
        ManTempAy[manIdx] = GCalculate.CountManTemp(temp, ManTempAy[manIdx], GetNowCountInfo(manIdx));
    }

    /// <summary>
    /// Drops every cached stat block by allocating a new default array.
    /// </summary>
    public void ResetAllManTemp(){
        ManTempAy = new sManTemp[GConst.Max_GETWARRIORNUM];
    }

    public void TotalBattlePointShow(){
    }

    /// <summary>
    /// Resets one cache entry to sManTemp(true).
    /// </summary>
    public void ClearManTemp(byte manIdx){
        ManTempAy[manIdx] = new sManTemp(true);
    }


    /// <summary>
    /// For each bag item whose UseIdx names this warrior, BagSys is asked to remove it from the
    /// slot given by the item's kind.
    /// </summary>
    public void ClearManEquip(byte manIdx){
        ItemInfo aInfo;
        for (int i = 0; i < BagAy.Length; i++){
            if (BagAy[i].UseIdx == manIdx){
                aInfo = GFunction.GetBagItemInfoData((ushort)i);
                Singleton<BagSys>.Inst.ReomveEquip(aInfo.RealIdx, manIdx, GFunction.TransEquipIdx((byte)aInfo.Kind), aInfo);
            }
        }
    }

    /// <summary>
    /// One entry per formation position of the current team. Empty positions and warriors whose
    /// cached HP is 0 get sBattleManInfo(true); the others are built by BattleCalculate from
    /// position, record and cache.
    /// </summary>
    public sBattleManInfo[] GetNowFormationManInfoAy()
    {
        sBattleManInfo[] teamInfo = new sBattleManInfo[GConst.Num_BattleFormation];
        for (byte i = 0; i < teamInfo.Length; i++){
            sBattlePosMan posInfo = GetBattleFormation(GetNowTeam(), i);
            sSaveMan man = GetWarrior(posInfo.WIdx);
            sManTemp temp = GetManTemp(posInfo.WIdx);

            //此欄位為空 或 未召喚
            if (man.ID == 0 || temp.BatAttr.Hp == 0){
                teamInfo[i] = new sBattleManInfo(true);
                continue;
            }
            teamInfo[i] = BattleCalculate.SetMyTeamMan(posInfo, man, temp);
        }
        return teamInfo;
    }

    /// <summary>
    /// Computes stats for a given warrior record against slot manIdx's cached equipment and count
    /// info, and returns the result without storing it in ManTempAy.
    /// </summary>
    public sManTemp CountManTemp( byte manIdx , sSaveMan man){
        sManTemp temp = new sManTemp();
        temp = ManTempAy[manIdx];
        sCountInfo info = GetNowCountInfo(manIdx);
        temp = GCalculate.CountManTemp(man, temp, info);
        return temp;
    }

    //取得計算資訊物件
    //傳入角色編號 team編號 回傳一個sCountInfo
    public sCountInfo GetNowCountInfo(byte manIdx, byte team){
        // The three GetNowCountInfo overloads differ only in which formation GetCountInfo
        // receives: a team number, the current team, or a layout passed in.
        return GetCountInfo(manIdx, GetFormation(team));
    }

    public sCountInfo GetNowCountInfo(byte manIdx){
        return GetCountInfo(manIdx, GetFormation(mTeam));
    }

    public sCountInfo GetNowCountInfo(byte manIdx, sBattlePosAy posAy){
        return GetCountInfo(manIdx, posAy);
    }

    /// <summary>
    /// Gathers every bonus source the stat formula needs for one warrior: equipped items from its
    /// cached slots, an active pet, title bonuses, the main role's job talents, formation item and
    /// spot, unlocked skill levels, card score, card level and card set bonuses, and warrior
    /// support. ChangeSkillSys's selection is switched to manIdx so that its skill checks apply to
    /// this warrior, and it is put back before each return.
    /// </summary>
    public sCountInfo GetCountInfo( byte manIdx , sBattlePosAy posAy){
        sCountInfo aInfo = new sCountInfo(true);
        sSaveMan man = GetWarrior(manIdx);
        //先保留舊武將物件
        byte oldChi = Singleton<ChangeSkillSys>.Inst.GetManIdx();
        //執行武將物件修正
        Singleton<ChangeSkillSys>.Inst.SetSelect(manIdx);
        // An empty slot returns a default sCountInfo, not the sCountInfo(true) built above.
        if (man.ID == 0){
            Singleton<ChangeSkillSys>.Inst.SetSelect(oldChi);
            return new sCountInfo();
        }

        sWarriorType warData = Singleton<GData>.Inst.GetWarriorData(man.ID);
        // Slots marked EquipNullE stay as a default item in EquipAy.
        if (ManTempAy[manIdx].ItemAy != null){
            for (int i = 0; i < ManTempAy[manIdx].ItemAy.Length; i++){
                sSaveItem temp = new sSaveItem();
                if (ManTempAy[manIdx].ItemAy[i] != (ushort)eManIndex.EquipNullE){
                    temp = GetBagItem(ManTempAy[manIdx].ItemAy[i]);
                }
                aInfo.EquipAy[i] = temp;
            }
        }
        //取得寵物資料
        sSavePet temp2 = new sSavePet();
        if (ManTempAy[manIdx].Pet != (ushort)eManIndex.EquipNullE){
            temp2 = GetPet(ManTempAy[manIdx].Pet);
        }

        // A pet counts only while its Stamina is above 0; otherwise an empty pet is used.
        if (temp2.Stamina > 0){
            aInfo.EquipPet = temp2;
        }
        else{
            aInfo.EquipPet = new sSavePet(true);
        }

        aInfo.Appellation = ReCountFAppellationTemp();
        // Job talent bonuses apply to slot 0 only.
        if (manIdx == 0){
            ReCountJobSkillTemp(ref aInfo.JobSkill1, ref aInfo.JobSkill2);
        }

        // Formation item and battle position are filled only for a warrior in fighting state; a
        // Use of -1 means there is no formation item.
        if (man.State == (byte)eManState.MSTATE_FIGHT){
            if (posAy.Use != -1){
                aInfo.FormationUse = GetBagItem((ushort)posAy.Use);
            }
            for (int i = 0; i < posAy.batMan.Length; i++){
                if (manIdx == posAy.batMan[i].WIdx){
                    aInfo.BattlePos = posAy.batMan[i].TeamPos;
                }
            }
        }

        bool unlock = false;
        aInfo.TotalSkillLv = 0;
        // Slot 0 asks ChangeSkillSys whether each skill is usable, while other slots ask
        // WarriorSys based on skill position and rank. Only unlocked skills add their level to
        // TotalSkillLv.
        for (byte i = 0; i < man.SkillAy.Length; ++i){
            if (manIdx == 0){
                unlock = Singleton<ChangeSkillSys>.Inst.CheckCanUseSkill(man.SkillAy[i].Id);
            }
            else{
                unlock = Singleton<WarriorSys>.Inst.CheckOffOpenSkill(i, man.Rank);
            }

            if (unlock){
                aInfo.TotalSkillLv += man.SkillAy[i].Lv;
            }
        }

        //卡牌總積分
        ushort totalScore = Singleton<CardSys>.Inst.Get_TotalSocre();

        //卡牌總積分加成
        for (int i = 0; i < Singleton<GData>.Inst.GetCardSocre().Count; i++){
            sCardSocre cardSorce = Singleton<GData>.Inst.GetCardSocre(i);
            if (cardSorce.Socre == 0) continue;

            // Every score threshold reached adds its attributes, so thresholds stack; entries with
            // score 0 are skipped.
            if (totalScore >= cardSorce.Socre)
            {
                for (int j = 0 ; j < cardSorce.Attrs.Length ; j++)
                {
                    GCalculate.SetAddTempValue(cardSorce.Attrs[j].Kind,
                        (int)cardSorce.Attrs[j].Value, ref aInfo.CardPointValue);
                }
            }
        }
        //卡牌：Level加成
        foreach (KeyValuePair<ushort, sCardType> pair in
            Singleton<GData>.Inst.GetCardData()){
            //卡牌資料
            sCardType cardType = pair.Value;
            // Card level bonuses come only from cards tied to this warrior's ID that the player
            // owns.
            if (cardType.Index == 0) continue;

            //是否同角色
            if (man.ID != cardType.WarriorID) continue;

            //是否持有
            if (Singleton<CardSys>.Inst.IsHaveCard(cardType.Index) == false)
                continue;

            //卡牌等級
            byte lv;
            Singleton<CardSys>.Inst.Get_CardLv(cardType.Index, out lv);

            //每卡牌選擇等級增益
            for (byte y = 0; y < cardType.Effects.Length; ++y)
            {
                //卡牌等級才有加成
                if (lv <= y) continue;
                // Effect y applies when the card level is above y. Example: level 2 applies
                // effects 0 and 1, and level 0 applies none.
                for (byte z = 0; z < cardType.Effects[y].AddAttrs.Length; z++)
                {
                    GCalculate.SetAddTempValue(
                        cardType.Effects[y].AddAttrs[z].Kind,
                        (int)cardType.Effects[y].AddAttrs[z].Value,
                        ref aInfo.CardLvValue);
                }
            }
        }

        //卡牌組合加成
        for (int i = 0; i < Singleton<CardSys>.Inst.CardEquips.Length; i++)
        {
            // Set bonuses come from each non-zero entry in CardSys.CardEquips whose conditions
            // this warrior meets. They add into CardLvValue alongside the card level bonuses.
            if (Singleton<CardSys>.Inst.CardEquips[i] == 0) continue;

            sCardCombin cardCombin = Singleton<GData>.Inst.GetCardCombin(Singleton<CardSys>.Inst.CardEquips[i]);
            if (Singleton<CardSys>.Inst.
                CheckWarriorCondition(cardCombin, warData))
            {
                for (int j = 0; j < cardCombin.Attrs.Length; j++)
                {
                    GCalculate.SetAddTempValue(cardCombin.Attrs[j].Kind,
                        (int)cardCombin.Attrs[j].Value,
                        ref aInfo.CardLvValue);
                }
            }
        }


        //武將支援
        if (Singleton<FormationSys>.Inst.CheckIsInNowTeam(manIdx, GetFormation(mTeam)))
        {
            // Support reaches only warriors in the current team. Each support box needs a support
            // ID, a warrior that is neither slot 0 nor INVALID_INDEX, and valid warrior and
            // support table entries.
            for (byte slot = 0; slot < Singleton<FormationSys>.Inst.mSupportBox.Length; slot++){
                sWarriorSupportBox supBox = Singleton<FormationSys>.Inst.mSupportBox[slot];
                if (supBox.ID == 0) continue;
                if (supBox.WarIdx == 0 || supBox.WarIdx == (byte)GConst.INVALID_INDEX) continue;

                //取得支援武將對象資訊
                sSaveMan supportMan = new sSaveMan(true);
                Singleton<GPlayerData>.Inst.GetNewSaveMan(supBox.WarIdx, ref supportMan);
                if (supportMan.ID == 0) continue;

                //武將資料
                sWarriorType supData = Singleton<GData>.Inst.GetWarriorData(supportMan.ID);
                if (supData.ID == 0) continue;

                //武將支援資料檢查
                sWarriorSupport supportData = Singleton<GData>.Inst.GetWarriorSupportData(supBox.ID);
                if (supportData.ID == 0) continue;

                // rate stays 1 unless the support's Camp is 1 and its group matches the
                // supporter's Nation, or Camp is 2 and its group matches the supporter's Group; in
                // those cases the slot's rate from FormationSys is used.
                float rate = 1;
                switch (supportData.Camp){
                    case 1:
                        if (supportData.WarriorGroup == supData.Nation){
                            rate = Singleton<FormationSys>.Inst.GetWarSupRate(slot);
                        }
                        break;

                    case 2:
                        if (supportData.WarriorGroup == supData.Group){
                            rate = Singleton<FormationSys>.Inst.GetWarSupRate(slot);
                        }
                        break;
                }

                //暫時性的人物數值
                sManTemp supTemp = GetManTemp(supBox.WarIdx);
                supTemp.ItemAy = Singleton<GPlayerData>.Inst.GetManTemp(supBox.WarIdx).ItemAy;

                //單人物條件數值修正
                sCountInfo supInfo = Singleton<GPlayerData>.Inst.GetNowCountInfo(supBox.WarIdx, GetNowTeam());
                // The supporter's own count info comes from GetNowCountInfo, which re-enters
                // GetCountInfo for the supporter's slot and switches and restores ChangeSkillSys's
                // selection inside this call.
                GCalculate.CountWarSupManTemp(supportMan, ref supTemp, supInfo);

                // Each effect takes the supporter's stat named by the effect kind, scales it by
                // Value/1000 and by the rate, and floors the result. Example: a stat of 5000 with
                // Value 150 and rate 1 gives 750. GetPToValue then picks the kind under which the
                // amount is added to WarSupValue.
                int value1 = Mathf.FloorToInt(GCalculate.GetTempValue(supportData.Effect[0].Kind, supTemp) *
                                              supportData.Effect[0].Value/1000f * rate);
                int value2 = Mathf.FloorToInt(GCalculate.GetTempValue(supportData.Effect[1].Kind, supTemp) *
                                              supportData.Effect[1].Value/1000f * rate);

                GCalculate.SetAddTempValue(
                    GCalculate.GetPToValue(supportData.Effect[0].Kind),
                    value1,
                    ref aInfo.WarSupValue);

                GCalculate.SetAddTempValue(
                    GCalculate.GetPToValue(supportData.Effect[1].Kind),
                    value2,
                    ref aInfo.WarSupValue);
            }
        }

        //還原舊武將物件
        Singleton<ChangeSkillSys>.Inst.SetSelect(oldChi);
        return aInfo;
    }


    /// <summary>
    /// Returns 9 when the support table's Rate is below the box's Rank; otherwise returns the box's
    /// own Lv.
    /// </summary>
    public int GetWarSupLv(byte slot){
        int lv = 0;
        sWarriorSupportBox mBox = Singleton<FormationSys>.Inst.mSupportBox[slot];
        if (Singleton<GData>.Inst.GetWarriorSupportData(mBox.ID).Rate < mBox.Rank){
            lv = 9;
        }
        else{
            lv = mBox.Lv;
        }
        return lv;
    }

    //重整計算訊息
    public void ResetCountInfo(ushort[] itemAy, ushort pet, ref sCountInfo info){
        // Rebuilds EquipAy as ten slots from a slot array, so itemAy may hold at most ten entries,
        // and EquipNullE entries stay default. The pet is used only when its Stamina is above 0,
        // and a pet index of ushort.MaxValue gives an empty pet through GetPet.
        info.EquipAy = new sSaveItem[10];
        for (int i = 0; i < itemAy.Length; i++){
            if (itemAy[i] == (ushort)eManIndex.EquipNullE){
                continue;
            }
            info.EquipAy[i] = GetBagItem(itemAy[i]);
        }

        sSavePet temp2 = GetPet(pet);
        if (temp2.Stamina > 0){
            info.EquipPet = temp2;
        }else{
            info.EquipPet = new sSavePet(true);
        }
    }

    //重整計算訊息
    public void ResetCountInfo(byte manIdx, sSaveMan man, ref sCountInfo info){
        // Recomputes TotalSkillLv with the same unlock rule as GetCountInfo. For slot 0 it uses
        // whatever warrior ChangeSkillSys has selected at the time, since it does not switch the
        // selection.
        bool unlock = false;
        info.TotalSkillLv = 0;
        for (byte i = 0; i < man.SkillAy.Length; ++i){
            if (manIdx == 0){
                unlock = Singleton<ChangeSkillSys>.Inst.CheckCanUseSkill(man.SkillAy[i].Id);
            }
            else{
                unlock = Singleton<WarriorSys>.Inst.CheckOffOpenSkill(i, man.Rank);
            }

            if (unlock){
                info.TotalSkillLv += man.SkillAy[i].Lv;
            }
        }
    }

    // 稱謂暫時修正
    public sAddTemp ReCountFAppellationTemp()
    {
        // Adds both bonuses of every title whose flag is set in FlagAy; titles with ID 0 are
        // skipped.
        sAddTemp aAddTemp = new sAddTemp();

        foreach (KeyValuePair<ushort, sAppellation> pair in Singleton<GData>.Inst.AppellationAy){
            sAppellation appellation = pair.Value;
            if (appellation.ID == 0) continue;
            if (CheckFlagAy(appellation.appFlag) == false) continue;
            GCalculate.SetAddTempValue(appellation.appAddKind1, (int)appellation.appAddNumer1, ref aAddTemp);
            GCalculate.SetAddTempValue(appellation.appAddKind2, (int)appellation.appAddNumer2, ref aAddTemp);
        }

        return aAddTemp;
    }

    //計算職業技能修正值
    //參數 職業技能①②③,技能①資料,技能②資料,技能①②③裝備資料,ref輸入修正值(輸入同目標資料執行增加)
    public void ReCountJobSkillTemp(ref sAddTemp temp1, ref sAddTemp temp2)
    {
        // Both outputs start empty, so the ref inputs are replaced rather than added to.
        temp1 = new sAddTemp();
        temp2 = new sAddTemp();

        byte lv = 0;
        sSkillType skillData = new sSkillType();

        //檢查職業種類
        sSaveMan man = GetWarrior(0);
        sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(man.ID);

        // A talent counts when its page position is non-zero, the learned level at that position
        // on its office type's page is non-zero, and its OfficeID equals the main role's job. Page
        // positions are 1-based here: PagePos 1 reads lv[0].
        foreach (KeyValuePair<ushort, sOfficeTanlent> pair in Singleton<GData>.Inst.OfficeTanlent){
            if (pair.Value.PagePos == 0) continue;
            if (JobSkillAy[(int)pair.Value.OfficeType].lv[pair.Value.PagePos - 1] == 0) continue;
            //檢查是否職業=已學習的職業天賦
            if (pair.Value.OfficeID == warrior.Job){
                skillData = Singleton<GData>.Inst.GetSkillData(pair.Value.SkillID);
                lv = JobSkillAy[(int)pair.Value.OfficeType].lv[pair.Value.PagePos - 1];
                // Only skills whose use type is AllTime contribute.
                if (skillData.UseType == (byte)ESKillUseType.AllTime){
                    sShareEffect effect = Singleton<GData>.Inst.GetSkillEffectData(skillData.EffectID);
                    // Column ID 13 adds and 14 subtracts Column3 + Column4 * (lv - 1). Column2 is
                    // both the attribute kind and the selector: values below 29 go to temp1, the
                    // rest to temp2. Example: Column3 10, Column4 5 and level 3 give 20.
                    for (int j = 0; j < effect.Column.Length; j++){
                        if (effect.Column[j].ID == 13){
                            if (effect.Column[j].Column2 < 29){
                                GCalculate.SetAddTempValue((byte)effect.Column[j].Column2, effect.Column[j].Column3 + effect.Column[j].Column4 * (lv - 1), ref temp1);
                            }
                            else{
                                GCalculate.SetAddTempValue((byte)effect.Column[j].Column2, effect.Column[j].Column3 + effect.Column[j].Column4 * (lv - 1), ref temp2);
                            }
                        }
                        else if (effect.Column[j].ID == 14){
                            if (effect.Column[j].Column2 < 29){
                                GCalculate.SetAddTempValue((byte)effect.Column[j].Column2, -(effect.Column[j].Column3 + effect.Column[j].Column4 * (lv - 1)), ref temp1);
                            }
                            else{
                                GCalculate.SetAddTempValue((byte)effect.Column[j].Column2, -(effect.Column[j].Column3 + effect.Column[j].Column4 * (lv - 1)), ref temp2);
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns an empty bonus; no friend data feeds into it.
    /// </summary>
    public sAddTemp RecountFriendTemp(){
        sAddTemp info = new sAddTemp();
        return info;
    }

    /// <summary>
    /// Positions outside 0 to Num_BattleFormation - 1 give a default entry.
    /// </summary>
    public sBattlePosMan GetBattleFormation(byte team, byte num){
        sBattlePosMan aFormation = new sBattlePosMan();
        if (num >= 0 && num < GConst.Num_BattleFormation){
            aFormation = BattleFormation[team].batMan[num];
        }
        return aFormation;
    }

    public int GetFormationUse(byte team){
        return BattleFormation[team].Use;
    }

    /// <summary>
    /// Returns the live team entry; a null formation table gives an empty layout.
    /// </summary>
    public sBattlePosAy GetFormation(byte team){
        if (BattleFormation == null){
            return new sBattlePosAy(true);
        }
        return BattleFormation[team];
    }

    /// <summary>
    /// Returns the cache only for a valid, occupied slot. An unoccupied valid slot returns a
    /// default temp silently, while an invalid index also logs.
    /// </summary>
    public sManTemp GetManTemp(byte wIdx){
        sManTemp aTemp = new sManTemp();
        if (GCheck.CheckManIdx(wIdx)){
            if (CheckHasWarrior(wIdx)){
                aTemp = ManTempAy[wIdx];
            }
        }
        else{
            D.log("'GetManTemp' : You don't have this warrior");
        }
        return aTemp;
    }

    /// <summary>
    /// Writes are dropped for empty slots.
    /// </summary>
    public void SetManTemp(byte wIdx, sManTemp manTemp){
        if (CheckHasWarrior(wIdx)){
            ManTempAy[wIdx] = manTemp;
        }
    }

    /// <summary>
    /// Reads the first attribute of the item in the main role's RBS_CHOICE equipment slot,
    /// subtracts 1000 from values of at least 1000, then divides by 10 with integer division.
    /// Example: 1257 becomes 257 and then 25; 480 becomes 48. An item without attributes gives 0.
    /// </summary>
    public int GetMountsValue(){
        sCountInfo temp = GetNowCountInfo(0);
        if (temp.EquipAy[(int)sRoleBagSoltEnum.RBS_CHOICE] .AttrAy != null){
            int value = temp.EquipAy[(int)sRoleBagSoltEnum.RBS_CHOICE].AttrAy[0];
            if (value >= 1000){
                value -= 1000;
            }
            return value / 10;
        }
        return 0;
    }

    //------------------------------------------------------------
    //角色等級經驗 --將某些方法移到主角色中
    //------------------------------------------------------------
    public sLv2nExp4 Level{
        // Level, Lv and Exp read and write slot 0 of the roster directly, with no stat recount.
        get { return mPossessedWarriors[0].Level; }
        set { mPossessedWarriors[0].Level = value; }
    }

    public ushort Lv{
        get
        {
            if (mPossessedWarriors == null)
            {
                return 0;
            }
            return mPossessedWarriors[0].Level.Lv;
        }
        set { mPossessedWarriors[0].Level.Lv = value; }
    }

    public uint Exp{
        get { return mPossessedWarriors[0].Level.Exp; }
        set { mPossessedWarriors[0].Level.Exp = value; }
    }
    //---------------------------------------
    // NEW PlayerData
    //---------------------------------------

    //關卡難度紀錄
    byte[] StageAttack = new byte[512];

    /// <summary>
    /// Writes by raw array index, while GetStageAttack takes a stage number and subtracts 1, so a
    /// value read back for stage n comes from StageAttack[n-1].
    /// </summary>
    public void SetStageAttck(ushort no, byte Value){
        StageAttack[no] = Value;
    }

    /// <summary>
    /// Each byte packs two values: kind 1 reads the low four bits and kind 2 the high four.
    /// Example: 0x23 gives 3 for kind 1 and 2 for kind 2. Number 0 reads index 0; an index past the
    /// array or any other kind gives INVALID_INDEX.
    /// </summary>
    public byte GetStageAttack(ushort no, byte kind){
        if (no > 0){
            no--;
        }
        if (StageAttack.Length <= no){
            return GConst.INVALID_INDEX;
        }

        switch (kind){
            case 1:
                return (byte)(StageAttack[no] & 0x0f);
            case 2:
                return (byte)((StageAttack[no] >> 4));
        }
        return GConst.INVALID_INDEX;
    }

    public void ClearStageAttack(){
        Array.Clear(StageAttack, 0, StageAttack.Length);
    }

    //收集次數紀錄
    byte[] CollectionCount = new byte[50];

    /// <summary>
    /// Copies exactly 50 bytes starting at buf.Index; buf.Index is not advanced here.
    /// </summary>
    public void SetAllCollectionCount(ref ByteArray buf){
        Array.Copy(buf.Data, buf.Index, CollectionCount, 0, 50);
    }

    /// <summary>
    /// Writes the whole byte at raw index no, while GetCollectionCount addresses half-bytes by a
    /// 1-based number.
    /// </summary>
    public void SetCollectionCount(ushort no, byte Value){
        if (GUtil.CheckIndex(CollectionCount, no)){
            CollectionCount[no] = Value;
        }
    }

    public byte GetCollectionCount(ushort no){
        int temp = no;
        int realNo = 0;
        if (temp == 0 || temp > 100){
            return GConst.INVALID_INDEX;
        }

        temp--;

        // Numbers 1 to 100 map two to a byte: after subtracting 1, the remainder picks the half
        // and the quotient picks the byte. Example: 7 becomes 6, with remainder 0 and byte 3, so
        // it reads the GetLo half of CollectionCount[3]; 8 reads the GetHi half of the same byte.
        // 0 and numbers above 100 give INVALID_INDEX.
        realNo = temp % 2;
        temp = temp / 2;
        switch (realNo){
            case 0:
                return BitUtil.GetLo(CollectionCount[temp]);
            case 1:
                return BitUtil.GetHi(CollectionCount[temp]);
        }

        return GConst.INVALID_INDEX;
    }

    //-------------------------------------------------------------
    //成就----------
    private byte[] StageAchieve = new byte[512];

    /// <summary>
    /// kind 1 sets and kind 2 clears achievement flag no through GFunction; any other kind does
    /// nothing.
    /// </summary>
    public void SetStageAchieveFlag(byte kind, ushort no){
        switch (kind){
            case 1:
                GFunction.Add_Flag(ref StageAchieve, no);
                break;
            case 2:
                GFunction.Del_Flag(ref StageAchieve, no);
                break;
        }
    }

    /// <summary>
    /// UpdateAllAchieveStar and UpdateChapterStarSum count stars from these flags.
    /// </summary>
    public bool CheckStageAchieve(ushort no)
    {
        return GUtil.GetFlag(StageAchieve, no);
    }

    //過關時設定成就資料
    public void SetStageAchieve(int id, byte Value){
        // Writes a raw byte at index id, not a flag number.
        StageAchieve[id] = Value;
    }

    //清除導航資料
    public void ClearNavigationData(){
        // Drops the current target, the end event and any waiting target; a pending EndEvent is
        // discarded without running.
        m_Ptf.Clear();
        m_TargetPosition = Vector3.zero;
        EndEvent = null;
        ClearWaitPathFind();
    }


    //----------------------------------------

    private ushort mLocalSceneID;
    private Vector3 mPosition;
    private ushort mNowMailNum;
    private sMailData[] MailAy;
    private int groupIDX;

    //導航資料
    private sPathFindNpc m_Ptf;
    private Vector3 m_TargetPosition;
    private System.Action EndEvent;
    private EWaitPathFindCond m_WaitCond;
    private sPathFindNpc m_WaitPtf;

    //旗標通知
    private sDynamicNotify sDynNtfy;
    private sFlagNotify sFlagNtfy;

    public bool isNoMonster;
    public bool IsOneKill;
    public bool isMoveLock;
    public bool isSendServerTeleport;
    public bool isChangeScene;
    public ushort face;
    public uint CurrentStage;
    public bool mCanInitManTemp;

    /// <summary>
    /// Arrival callback that MoveToTarget gives to the player object. It fires the target's trigger
    /// only when the player is still in the target scene, the target has a scene index or player
    /// ID, and the move arrived. SearchKind picks the manager: 1 NPC, 2 floor, 4 device, 5 player,
    /// 6 picking object.
    /// </summary>
    private void EndPathFind(bool isArrived)
    {
        if (LocalSceneID == m_Ptf.SceneID)
        {
            if (m_Ptf.SceneIndex != 0 || m_Ptf.ManID != 0)
            {
                if (isArrived == true)
                {
                    if (m_Ptf.SearchKind == 1)
                    {
                        MonoSingleton<NpcManager>.Inst.NpcTrigInputEvent(m_Ptf.SceneIndex);
                    }
                    else if (m_Ptf.SearchKind == 2)
                    {
                        MonoSingleton<FloorManager>.Inst.TrigColliderEvent(m_Ptf.SceneIndex);
                    }
                    else if (m_Ptf.SearchKind == 4)
                    {
                        MonoSingleton<DeviceManager>.Inst.DeviceTrigInputEvent(m_Ptf.SceneIndex);
                    }
                    else if (m_Ptf.SearchKind == 5)
                    {
                        MonoSingleton<PlayerManager>.Inst.PlayerTrigInputEvent(m_Ptf.ManID, 6);
                    }
                    else if (m_Ptf.SearchKind == 6)
                    {
                        MonoSingleton<PickingManager>.Inst.PickingTrigInputEvent(m_Ptf.SceneIndex);
                    }
                }
            }
        }
        // EndEvent runs whether or not the move arrived, and before ClearNavigationData nulls it.
        // A navigation started from inside EndEvent is cleared by the call that follows.
        if (EndEvent != null)
        {
            EndEvent();
        }
        ClearNavigationData();
    }

    /// <summary>
    /// The portal index is pushed into TPacket's buffer before SendMsg sends it as a scene teleport
    /// request.
    /// </summary>
    public void TeleportToPortal(ushort portalindex){
        TPacket.PushWord(portalindex);
        GSocket.SendMsg((byte)eNetCmdCType.CTYPE_SCENE, (byte)eNetCmdSceneType.MOVE_TELEPORT, true, null);
    }

    //主玩家角色導領(玩家角色有取得上一場景目標位置)
    /// <summary>
    /// 玩家主角色導領
    /// </summary>
    /// <param name="ptf">導領目標資訊</param>
    /// <param name="EndEvent">到達時執行的事件</param>
    /// <returns>是否進行導領</returns>
    public bool MoveToTarget(ref sPathFindNpc ptf, System.Action EndEvent = null, bool storeWaitPtf = true)
    {
        // Needs a non-zero scene and a player attached to its role. The trigger distance is fixed
        // at 2.5, and ptf.ManID is not passed on.
        if (ptf.SceneID == 0){
            return false;
        }
        if (!MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole){
            return false;
        }

        return MoveToTarget(ptf.SceneID, ptf.X, ptf.Y, ptf.SearchKind, ptf.SceneIndex, 2.5f, EndEvent, storeWaitPtf);
    }

    /// <summary>
    /// Builds a command for a mission portal and hands it to portalcallback only after the price
    /// query succeeds, with the next price set on it; a failed query never calls back. Running the
    /// command either walks to the target when the user chose to move, or packs scene, search kind
    /// and index into TPacket's temp buffer and sends them as a teleport purchase.
    /// </summary>
    public void GetPortalCommand(sMissionPortalConsume mpc, System.Action<MissionPortalConsume> portalcallback){
        MissionPortalConsume cmd = new MissionPortalConsume(
            (data, callback)=> {
                if (data.isSelectMove){
                    MoveToTarget(ref data.ptf);
                }else{
                    //發送前往請求
                    TPacket.PushWord(data.ptf.SceneID);
                    TPacket.PushByte(data.ptf.SearchKind);
                    TPacket.PushWord(data.ptf.SceneIndex);
                    TPacket.SendBufToTemp();
                    Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.MissionTeleport, TPacket.TempBuf);
                }
                if(callback != null){
                    callback();
                }
            }, mpc);

        //檢查是顯示確認視窗
        UIConsumeSys.UIQueryCallback callback1 = (success,ids)=> {
            if (success){
                cmd.SetPrize(Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MissionTeleport));
                portalcallback(cmd);
            }
        };

        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.MissionTeleport, callback1);

    }

    /// <summary>
    /// Wraps the portal's action in a PortalConsume chosen by portal kind. Free kinds reach the
    /// call at the bottom at once, while the paid kinds return early and deliver the command only
    /// from their price query callback, after SetPrize.
    /// </summary>
    public void GetPortalCommand(ushort portalIndex, System.Action<PortalConsume> portalcallback){
        PortalConsume portalcmd = null;

        sPortal portal = Singleton<GData>.Inst.GetPortal(portalIndex);

        sPortalData aPcd = new sPortalData();
        aPcd.portalIndex = portalIndex;
        aPcd.prize = 0;
        aPcd.isSelectMove = false;

        EPortalKind portalKind = (EPortalKind)portal.portalkind;

        switch (portalKind){
            case EPortalKind.DirectMove:{// 1、自動尋路至傳送點
                    portalcmd = new PortalConsume(
                    (data, callback) =>
                    {
                        MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                        if (callback != null){
                            callback();
                        }
                    }, aPcd);
                }
                break;
            case EPortalKind.Teleport:{// 2、直接傳送至目標點
                    portalcmd = new PortalConsume(
                    (data, callback) =>
                    {
                        TeleportToPortal(portalIndex);
                        if (callback != null){
                            callback();
                        }
                    }, aPcd);
                }
                break;

            case EPortalKind.MoveOrTeleport:{// 1、若未在包園，進行導航  2、若在包園，直接傳送至目標點
                    // When the portal is in the current scene the player walks there; any other
                    // scene teleports.
                    if (portal.SceneID == MonoSingleton<SceneSys>.Inst.SceneID){
                        portalcmd = new PortalConsume(
                        (data, callback) =>
                        {
                            MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                            if (callback != null){
                                callback();
                            }
                        }, aPcd);
                    }else{
                        portalcmd = new PortalConsume(
                        (data, callback) =>
                        {
                            TeleportToPortal(portalIndex);
                            if (callback != null){
                                callback();
                            }
                        }, aPcd);
                    }
                }
                break;
            case EPortalKind.CampTeleport:{// 8、陣營轉送 (報名期間)
                    portalcmd = new PortalConsume(
                   (data, callback) =>
                   {
                       TeleportToPortal(portalIndex);
                       if (callback != null){
                           callback();
                       }
                   }, aPcd);
                }
                break;
            case EPortalKind.CampMoveTeleport:{// 9、若自己陣營地圖尋路，若其他陣營地圖傳送
                    // Camp 1 walks when the current scene is SceneID, and camp 2 walks, using the
                    // second coordinates, when the current scene is SceneID_2; every other case
                    // teleports.
                    if (Singleton<GPlayerData>.Inst.Camp == 1 && portal.SceneID == MonoSingleton<SceneSys>.Inst.SceneID){
                        portalcmd = new PortalConsume(
                        (data, callback) =>
                        {
                            MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                            if (callback != null){
                                callback();
                            }
                        }, aPcd);
                    }else if (Singleton<GPlayerData>.Inst.Camp == 2 && portal.SceneID_2 == MonoSingleton<SceneSys>.Inst.SceneID){
                        portalcmd = new PortalConsume(
                        (data, callback) =>
                        {
                            MoveToTarget(portal.SceneID_2, portal.X_2, portal.Y_2, portal.SearchKind, portal.SceneIndex);
                            if (callback != null){
                                callback();
                            }
                        }, aPcd);
                    }else{
                        portalcmd = new PortalConsume(
                        (data, callback) =>
                        {
                            TeleportToPortal(portalIndex);
                            if (callback != null){
                                callback();
                            }
                        }, aPcd);
                    }
                }
                break;
            case EPortalKind.Teleport_Money:{// 3、消耗虛擬貨幣傳送
                    portalcmd = new PortalConsume(
                    (data, callback) =>
                    {
                        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer,null,portalIndex);
                        if (callback != null){
                            callback();
                        }
                    }, aPcd);

                    //檢查是顯示確認視窗
                    UIConsumeSys.UIQueryCallback callback1 = (success, ids) =>
                    {
                        if (success){
                            portalcmd.SetPrize(Singleton<UIConsumeSys>.Inst.
                                GetUIConsumerNextPrice(EUISell.PorableShopTransfer));
                            portalcallback(portalcmd);
                        }
                    };

                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback1,
                        true, portalIndex);
                }
                return;
            case EPortalKind.MoveOrTeleport_Money:{//4、消耗虛擬貨幣傳送不一樣場景會傳送，一樣場景尋路
                    portalcmd = new PortalConsume(
                      (data, callback) =>
                      {
                          //是否顯示貨幣消耗為選擇移動
                          bool isMycity = Singleton<AttackCitySys>.Inst.CheckIsMyCity(portal.SceneID);
                          if (data.isSelectMove) {
                              MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                          } else {
                              // With a price of 0, a portal into the player's own city from
                              // another scene is still bought through the consume request;
                              // otherwise the player walks with coordinates 0, 0 and the scene
                              // index. Any non-zero price buys the transfer. isMycity is worked
                              // out when the command runs.
                              if (data.prize == 0){
                                  if (isMycity && Singleton<GPlayerData>.Inst.LocalSceneID != portal.SceneID){
                                      Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer, null, portalIndex);
                                  }else{
                                      MoveToTarget(portal.SceneID, 0, 0, portal.SearchKind, portal.SceneIndex);
                                  }
                              }else{
                                  Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer, null, portalIndex);
                              }
                          }
                          if (callback != null) {
                              callback();
                          }
                      }, aPcd);

                    //檢查是顯示確認視窗
                    UIConsumeSys.UIQueryCallback callback2 = (success, ids) =>
                    {
                        if (success){
                            portalcmd.SetPrize(Singleton<UIConsumeSys>.Inst.
                                GetUIConsumerNextPrice(EUISell.PorableShopTransfer));
                            portalcallback(portalcmd);
                        }
                    };
                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback2, true, portalIndex);
                }
                return;
            case EPortalKind.MoveOrTeleportTown_Money:{
                    //5、消耗虛擬貨幣可傳送至玩家所在地圖之城市
                    ushort targetSceneID = Singleton<GData>.Inst.
                                                        GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID).CityNo;
                    // The target is the city of the player's current scene, and isMycity is fixed
                    // when the command is built. When the scene has no city this case breaks out,
                    // and the call at the bottom receives a null command.
                    if (targetSceneID != 0){
                        bool isMycity = Singleton<AttackCitySys>.Inst.CheckIsMyCity(targetSceneID);
                        portalcmd = new PortalConsume(
                            (data, callback) =>
                            {
                                if (data.isSelectMove) {
                                    MoveToTarget(targetSceneID, 0, 0, portal.SearchKind, portal.SceneIndex);
                                } else {
                                    if (data.prize == 0)
                                    {
                                        if (isMycity && Singleton<GPlayerData>.Inst.LocalSceneID != targetSceneID){
                                            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer, null, portalIndex);
                                        }else{
                                            MoveToTarget(targetSceneID, 0, 0, portal.SearchKind, portal.SceneIndex);
                                        }
                                    }else{
                                        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer, null, portalIndex);
                                    }
                                }
                                if (callback != null) {
                                    callback();
                                }
                            }, aPcd);

                        //檢查是顯示確認視窗
                        UIConsumeSys.UIQueryCallback callback3 = (success, ids) =>
                        {
                            if (success) {
                                portalcmd.SetPrize(Singleton<UIConsumeSys>.Inst.
                                    GetUIConsumerNextPrice(EUISell.PorableShopTransfer));
                                portalcallback(portalcmd);
                            }
                        };
                        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback3, true, portalIndex);
                        return;
                    }
                }
                break;
        }

        // Kinds not handled above also arrive here with portalcmd still null.
        portalcallback(portalcmd);
    }

    /// <summary>
    /// Shared confirm box for paid portals. Confirm runs beforeStartAction and then sends the
    /// purchase with callBack, cancel runs cancelAction, and onMove, when given, adds a move button
    /// labelled onMoveText. The price shown is UIConsumeSys's next price at the moment the box
    /// opens.
    /// </summary>
    void ShowPortalMessageBox(
        ushort portalIndex, 
        sPortal portal, 
        string onMoveText, 
        OnClickEvent3 onMove, 
        System.Action beforeStartAction = null, 
        System.Action cancelAction = null,
        string titleText = null,
        string messageText = null,
        UIConsumeSys.UIConsumerCallback callBack = null)
    {
        OnClickEvent3 confirmptln = (obj, index) =>
        {

            if (beforeStartAction != null)
            {
                beforeStartAction();
            }
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PorableShopTransfer, callBack, portalIndex);

        };

        OnClickEvent3 cancelptln = (obj, index) =>
        {
            if (cancelAction != null)
            {
                cancelAction();
            }
        };
        
        uint msgTitleID = 21700;
        uint msgContentID = 21698;
        //下面〈導航至boss按鈕〉 為null時修正文字
        if (onMove == null){
            msgTitleID = 21702;
            msgContentID = 21701;
        }

        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(
                GText.Get(msgTitleID),
                GText.Get(msgContentID),
                GText.Get(21699),
                MonoSingleton<UGUIManager>.Inst.GetSprite("bk060"),
Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.PorableShopTransfer) + "",
                string.Empty,
                null,
                string.Empty,
                cancelptln,
                (int)eMsgOperateStyle.NoneBtn,
                onMove,
                (int)eMsgOperateStyle.ValueOneBtn,
                onMoveText,
                confirmptln,
                999,
                GText.Get(20674));
    }

    //導航至傳送點
    public void MoveToPortal(
        ushort portalIndex, 
        System.Action beforeStartAction = null, 
        System.Action cancelAction = null)
    {
        // Each early failure runs cancelAction before returning.
        if (!MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole){
            if (cancelAction != null){
                cancelAction();
            }
            return;
        }

        sPortal portal = Singleton<GData>.Inst.GetPortal(portalIndex);
        if (portal.SceneID == 0){
            if (cancelAction != null){
                cancelAction();
            }
            return;
        }

        EPortalKind portalKind = (EPortalKind)portal.portalkind;

        switch (portalKind)
        {
            case EPortalKind.DirectMove:{// 1、自動尋路至傳送點

                    if (beforeStartAction != null){
                        beforeStartAction();
                    }

                    MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                }
                break;

            case EPortalKind.Teleport:{// 2、直接傳送至目標點

                    // Only this case wraps beforeStartAction in try/catch, so an exception there
                    // is logged and the teleport still goes out.
                    if (beforeStartAction != null){
                        try{
                            beforeStartAction();
                        }catch (Exception e) 
                        {
                            D.error(e.Message);
                        }
                    }

                    TeleportToPortal(portalIndex);
                }
                break;

            case EPortalKind.MoveOrTeleport:{// 1、若未在包園，進行導航
                //                                         2、若在包園，直接傳送至目標點

                    if (portal.SceneID == MonoSingleton<SceneSys>.Inst.SceneID){

                        if (beforeStartAction != null){
                            beforeStartAction();
                        }

                        MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                    }else{

                        if (beforeStartAction != null){
                            beforeStartAction();
                        }

                        TeleportToPortal(portalIndex);
                    }
                }
                break;

            case EPortalKind.CampTeleport:{ // 8、陣營轉送 (報名期間)

                    if (beforeStartAction != null){
                        beforeStartAction();
                    }

                    TeleportToPortal(portalIndex);
                }
                break;

            case EPortalKind.CampMoveTeleport:{// 9、若自己陣營地圖尋路，若其他陣營地圖傳送
                    if (Singleton<GPlayerData>.Inst.Camp == 1 && portal.SceneID == MonoSingleton<SceneSys>.Inst.SceneID){

                        if (beforeStartAction != null){
                            beforeStartAction();
                        }

                        MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                    }else if (Singleton<GPlayerData>.Inst.Camp == 2 && portal.SceneID_2 == MonoSingleton<SceneSys>.Inst.SceneID){

                        if (beforeStartAction != null){
                            beforeStartAction();
                        }

                        MoveToTarget(portal.SceneID_2, portal.X_2, portal.Y_2, portal.SearchKind, portal.SceneIndex);
                    }
                    else{

                        if (beforeStartAction != null){
                            beforeStartAction();
                        }

                        TeleportToPortal(portalIndex);
                    }
                }
                break;

            // Paid kinds query the price first: on success the confirm box is shown, on failure
            // cancelAction runs. This kind has no move button, so ShowPortalMessageBox switches to
            // its other title and content texts.
            case EPortalKind.Teleport_Money:{// 3、消耗虛擬貨幣傳送

                    //檢查是顯示確認視窗
                    UIConsumeSys.UIQueryCallback callback1 = (success, ids) =>{
                        if (success){
                            ShowPortalMessageBox(portalIndex, portal, string.Empty, null, beforeStartAction, cancelAction);
                        }else{
                            if (cancelAction != null){
                                cancelAction();
                            }
                        }
                    };

                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback1,true, portalIndex);
                }
                break;

            // The move button walks to the portal at no cost; the confirm button buys the
            // transfer.
            case EPortalKind.MoveOrTeleport_Money:{//4、消耗虛擬貨幣傳送不一樣場景會傳送，一樣場景尋路

                //尋路
                OnClickEvent3 onMoveA = (obj, index) =>{
                    if (beforeStartAction != null){
                        beforeStartAction();
                    }

                    MoveToTarget(portal.SceneID, portal.X, portal.Y, portal.SearchKind, portal.SceneIndex);
                };

                //檢查是顯示確認視窗
                UIConsumeSys.UIQueryCallback callback2 = (success, ids) =>{
                    if (success){
                        ShowPortalMessageBox(portalIndex, portal, GText.Get(21697), onMoveA, beforeStartAction, cancelAction);
                    }else{
                        if (cancelAction != null){
                            cancelAction();
                        }
                    }
                };
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback2, true, portalIndex);

            }
                break;
            // The city is looked up only when the move button is pressed. With no city the button
            // returns without moving and without running cancelAction.
            case EPortalKind.MoveOrTeleportTown_Money:{//消耗虛擬貨幣傳送不一樣場景會傳送，一樣場景尋路

                //尋路
                OnClickEvent3 onMoveTown = (obj, index) =>{

                    if (beforeStartAction != null){
                        beforeStartAction();
                    }

                    //目標場景-傳送城池
                    ushort targetSceneID = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID).CityNo;
                    if (targetSceneID == 0){
                        return;
                    }

                    MoveToTarget(targetSceneID, 0, 0, portal.SearchKind, portal.SceneIndex);
                };

                //檢查是顯示確認視窗 
                UIConsumeSys.UIQueryCallback callback3 = (success, ids) =>{
                    if (success){
                        ShowPortalMessageBox(portalIndex, portal, GText.Get(21697), onMoveTown, beforeStartAction, cancelAction);
                    }else{
                        if (cancelAction != null){
                            cancelAction();
                        }
                    }
                };
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback3, true, portalIndex);
            }
                break;

            // When the current scene's BigMapID is the portal's scene, the player is walked
            // straight to the second coordinates without a price query, provided the scene limit
            // allows entering SceneID_2. Otherwise a paid confirm box is offered whose move button
            // runs the same check and walk.
            case EPortalKind.TeleportThenMoveToBoss_Money:{//傳送民間據點，尋路至地下據點
                //正試驗殘黨據點導航boss
                if (Singleton<GData>.Inst.GetSceneData(MonoSingleton<SceneSys>.Inst.SceneID).BigMapID
                    == portal.SceneID) {

                    //在地下據點 僅尋路BOSS
                    if (GFunction.CheckSceneLimitCanEnterBySceneID(portal.SceneID_2)) 
                    {
                        if (beforeStartAction != null) {
                            beforeStartAction();
                        }

                        //尋路至boss 地下殘黨據點的坐標
                        MoveToTarget(portal.SceneID_2, portal.X_2, portal.Y_2, (byte)eSearchKind.SK_Npc, 0);
                    }
            }
            else{
                    //尋路至入口
                    OnClickEvent3 onMoveB = (obj, index) =>{
                        if (GFunction.CheckSceneLimitCanEnterBySceneID(portal.SceneID_2)){
                            if (beforeStartAction != null) {
                                beforeStartAction();
                            }
                            MoveToTarget(portal.SceneID_2, portal.X_2, portal.Y_2, (byte)eSearchKind.SK_Npc, 0);
                        }
                    };

                    //檢查是顯示確認視窗
                    UIConsumeSys.UIQueryCallback callback4 = (success, ids) =>{
                        if (success){
                            ShowPortalMessageBox(portalIndex, portal, GText.Get(21697), onMoveB, beforeStartAction, cancelAction);
                        }else{
                            if (cancelAction != null){
                                cancelAction();
                            }
                        }
                    };
                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback4, true, portalIndex);
                }
            }
                break;
            // Always queries the price first; the move button walks to the first scene and
            // coordinates after the same entry check on SceneID.
            case EPortalKind.TeleportOrMoveToBoss_Money:{//傳送民間據點，尋路至地下據點
                    
                //尋路至入口
                OnClickEvent3 onMoveC = (obj, index) => {
                    if (GFunction.CheckSceneLimitCanEnterBySceneID(portal.SceneID)) {
                        if (beforeStartAction != null) {
                            beforeStartAction();
                        }
                        MoveToTarget(portal.SceneID, portal.X, portal.Y, (byte)eSearchKind.SK_Npc, 0);
                    }
                };

                //檢查是顯示確認視窗
                UIConsumeSys.UIQueryCallback callback5 = (success, ids) => {
                    if (success) {
                        ShowPortalMessageBox(portalIndex, portal, GText.Get(21697), onMoveC, beforeStartAction, cancelAction);
                    } else {
                        if (cancelAction != null) {
                            cancelAction();
                        }
                    }
                };
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PorableShopTransfer, callback5, true, portalIndex);
            }
            break;
        }
    }

    //導領接口 傳回值表示是否進行導領
    //sceneID 目標場景 , posX posY 目標對象在場景的座標 , searchkind 目標對象的類型 , sceneindex 目標對象的編號 , Trigdist 目標對象 Trig 的距離 , EndEvent 到達結束時執行的事件, storeWaitPtf 是否回暫存實例暨下次進入場景的尋路資訊, ManID 目標玩家編號
    public bool MoveToTarget(ushort sceneID, float posX, float posY, byte searchkind = (byte)eSearchKind.SK_Npc, ushort sceneindex = 0, float Trigdist = 2.5f, System.Action EndEvent = null, bool storeWaitPtf = true, uint ManID = 0)
    {
        // Main navigation entry. It returns false without moving when the player is not attached
        // to its role or a target in the current scene cannot be found.
        if (!MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole)
            return false;

        // The previous navigation, its EndEvent and any waiting target are cleared before the new
        // target is checked, so a false return leaves nothing pending.
        ClearNavigationData();

        NpcDataEx ntemp = null;
        FloorData ftemp = null;
        DeviceData dtemp = null;
        PlayerData ptemp = null;
        PickingData pictemp = null;


        if (sceneID == MonoSingleton<SceneSys>.Inst.SceneID) //同場景進行
        {
            // In the current scene, a scene index or ManID means the live object's position is
            // used instead of posX and posY; a missing NPC, or one that is not visible, fails the
            // call. Example: an NPC at (12, 3, 40) gives a target of (12, 0, 40). A search kind
            // that matches none of the branches keeps the zeroed target.
            if (sceneindex > 0 || ManID > 0)
            {
                if (searchkind == (byte)eSearchKind.SK_Npc)
                {
                    ntemp = MonoSingleton<NpcManager>.Inst.GetNpc(sceneindex);
                    if (ntemp == null || !ntemp.Visible)
                        return false;
                    m_TargetPosition = new Vector3(ntemp.Position.x, 0, ntemp.Position.z);
                }
                else if (searchkind == (byte)eSearchKind.SK_Trigger)
                {
                    ftemp = MonoSingleton<FloorManager>.Inst.GetFloor(sceneindex);
                    if (ftemp == null)
                        return false;
                    m_TargetPosition = new Vector3(ftemp.transform.position.x, 0, ftemp.transform.position.z);
                }
                else if (searchkind == (byte)eSearchKind.SK_Switch)
                {
                    dtemp = MonoSingleton<DeviceManager>.Inst.GetDevice(sceneindex);
                    if (dtemp == null)
                        return false;
                    m_TargetPosition = new Vector3(dtemp.transform.position.x, 0, dtemp.transform.position.z);
                }
                else if (searchkind == (byte)eSearchKind.SK_Player)
                {
                    ptemp = MonoSingleton<PlayerManager>.Inst.GetPlayer(ManID);
                    if (ptemp == null)
                        return false;
                    m_TargetPosition = new Vector3(ptemp.Position.x, 0, ptemp.Position.z);
                }
                else if (searchkind == (byte)eSearchKind.SK_Picking)
                {
                    pictemp = MonoSingleton<PickingManager>.Inst.GetPicking(sceneindex);
                    if (pictemp == null)
                        return false;
                    m_TargetPosition = new Vector3(pictemp.transform.position.x, 0, pictemp.transform.position.z);
                }
            }
            else
            {
                m_TargetPosition = new Vector3(posX, 0, posY);
            }
        }
        else
        {
            // A target in another scene can only come from the given coordinates, with posY used
            // as the z axis.
            m_TargetPosition = new Vector3(posX, 0, posY);
        }

        // m_Ptf stores the resolved x and z, so a later resume uses the looked-up position.
        m_Ptf.SceneID = sceneID;
        m_Ptf.X = m_TargetPosition.x;
        m_Ptf.Y = m_TargetPosition.z;
        m_Ptf.SearchKind = searchkind;
        m_Ptf.SceneIndex = sceneindex;
        m_Ptf.ManID = ManID;

        this.EndEvent = EndEvent;

        Singleton<NotifyManager>.Inst.Notify(EMainRoleAction.StartNavigation);

        // EndPathFind is the arrival callback, so the target's trigger and EndEvent run when the
        // player object finishes moving.
        MonoSingleton<PlayerManager>.Inst.Self.MoveToTarget(sceneID, m_TargetPosition, Trigdist, EndPathFind);

        // With storeWaitPtf the target is also kept as a waiting target with condition Scene,
        // which the OnStateChange handlers later drop or resume.
        if (storeWaitPtf)
            SetWaitPathFind(ref m_Ptf);

        return true;
    }


    public void SetWaitPathFind(ref sPathFindNpc ptf)
    {
        m_WaitPtf = ptf;
        m_WaitCond = EWaitPathFindCond.Scene;
    }

    /// <summary>
    /// Sets a waiting target with an explicit condition. TrigWaitPathFind resumes it after a battle
    /// only when isTrigPathFind accepts that condition.
    /// </summary>
    public void SetWaitPathFind(ushort sceneID, float posX, float posY, byte searchkind, ushort sceneindex, EWaitPathFindCond cond)
    {
        m_WaitPtf.SceneID = sceneID;
        m_WaitPtf.X = posX;
        m_WaitPtf.Y = posY;
        m_WaitPtf.SearchKind = searchkind;
        m_WaitPtf.SceneIndex = sceneindex;
        m_WaitCond = cond;
    }

    /// <summary>
    /// Zeroing SceneID is what marks that there is no waiting target, since TrigWaitPathFind checks
    /// SceneID &gt; 0.
    /// </summary>
    public void ClearWaitPathFind()
    {
        m_WaitPtf.SceneID = 0;
        m_WaitPtf.X = 0;
        m_WaitPtf.Y = 0;
        m_WaitPtf.SearchKind = 0;
        m_WaitPtf.SceneIndex = 0;
        m_WaitCond = EWaitPathFindCond.None;
    }

    /// <summary>
    /// Writes the current target record without moving the player; ManID and the target position
    /// field are left unchanged.
    /// </summary>
    public void SetPathFind(ushort sceneID, float posX, float posY, byte searchkind, ushort sceneindex)
    {
        m_Ptf.SceneID = sceneID;
        m_Ptf.X = posX;
        m_Ptf.Y = posY;
        m_Ptf.SearchKind = searchkind;
        m_Ptf.SceneIndex = sceneindex;
    }

    //恢復導領
    private bool ResumeMoveToTarget()
    {
        // There is nothing to resume when neither a scene index nor a target position is set.
        if ((m_Ptf.SceneIndex == 0) && (m_TargetPosition == Vector3.zero))
        {
            return false;
        }

        // A target in the current scene that has an index but no position takes the NPC's
        // position; a missing or invisible NPC stops the resume.
        if ((m_Ptf.SceneID == LocalSceneID) && (m_Ptf.SceneIndex > 0) && (m_TargetPosition == Vector3.zero))
        {
            NpcDataEx ntemp = MonoSingleton<NpcManager>.Inst.GetNpc(m_Ptf.SceneIndex);
            if (ntemp == null || !ntemp.Visible)
            {
                return false;
            }

            m_TargetPosition = new Vector3(ntemp.Position.x, 0, ntemp.Position.z);
        }

        // The ref overload reads m_Ptf's fields into arguments before the main overload clears
        // m_Ptf, so the clearing does not lose them. The resumed move has no EndEvent.
        return MoveToTarget(ref m_Ptf);
    }

    //--------------------------------------------------------------------
    // Achieve Action
    //--------------------------------------------------------------------
    public void AddStageStar(uint ChapterID, byte Star, byte StarCount){
        // Adds a star entry, or overwrites an existing one, with Star and StarSum.
        sChapterStar temp = new sChapterStar();
        temp.Star = Star;
        temp.StarSum = StarCount;
        if (!StageStar.ContainsKey(ChapterID)){
            StageStar.Add(ChapterID, temp);
        }else{
            StageStar[ChapterID] = temp;
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a missing key, so the entry has to
    /// exist. Only Star changes; StarSum stays.
    /// </summary>
    public void SetStageStar(uint StageID, byte StarCount){
        sChapterStar temp = StageStar[StageID];
        temp.Star = StarCount;
        StageStar[StageID] = temp;
    }

    /// <summary>
    /// Same write as SetStageStar, used for sub-chapter totals.
    /// </summary>
    public void SetChapterStar(uint ChapterId, byte StarCount){
        sChapterStar temp = StageStar[ChapterId];
        temp.Star = StarCount;
        StageStar[ChapterId] = temp;
    }

    /// <summary>
    /// Unknown IDs give a zeroed sChapterStar.
    /// </summary>
    public sChapterStar GetStageStar(uint StageID){
        if (StageStar.ContainsKey(StageID)){
            return (StageStar[StageID]);
        }
        return new sChapterStar();
    }

    //記錄章節星級 StageID為章節ID Star 為獲取星數量 StarCount為章節最大星數
    private Dictionary<uint, sChapterStar> StageStar = new Dictionary<uint, sChapterStar>();

    //初始化章節星級 (判斷關卡如果沒有加入成就資料中則先加入 )
    public void InitAchieveStar(){
        // Each stage gets an entry of 0 out of 3 stars, and its sub-chapter key gets 0 out of
        // three times the level count, with the total cast to byte. Key math, for chapterID
        // 1020304: 1020304 / 10 / 100 * 1000 + 4 gives 1020004; the big ID is 1020304 / 100000 =
        // 10, and the small ID is 1020 % 100 = 20.
        foreach (uint chapterID in Singleton<GData>.Inst.ChapterStageAy.Keys){
            //新增關卡主表
            AddStageStar(chapterID, 0, 3);
            //新增章節副本
            uint subChapterID = chapterID / 10 / 100 * 1000 + chapterID % 10;

            // Sub-chapter entries are created once; later stages of the same sub-chapter keep the
            // first entry.
            if (!StageStar.ContainsKey(subChapterID)){
                byte chapterBigID = (byte)(chapterID / 100000);
                byte chapterSmallID = (byte)(chapterID / 10 / 100 % 100);
                AddStageStar(subChapterID, 0, (byte)(Singleton<GData>.Inst.GetLevelQuantity_SingleChapter(chapterBigID, chapterSmallID) * 3));
            }
        }
    }

    //更新章節與關卡星級 (利用成就表來確認進度)
    public void UpdateAllAchieveStar(){
        // Award stages are skipped. A stage gets one star each for its pass, two-star and
        // three-star flags, and CurrentStage ends as the last passed stage met in the key order.
        foreach (uint chapterID in Singleton<GData>.Inst.ChapterStageAy.Keys){
            if (Singleton<GData>.Inst.ChapterStageAy[chapterID].Kind == EChapterBaseKind.Award){
                continue;
            }
            byte starNum = 0;
            //確認成就表
            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].PassFlag)){
                ++starNum;
                CurrentStage = chapterID;
            }

            //確認一星二星
            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].TwoStarFlag)){
                ++starNum;
            }

            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].ThreeStarFlag)){
                ++starNum;
            }

            //更新章節星級表
            if (StageStar.ContainsKey(chapterID)){
                SetStageStar(chapterID, starNum);
            }
            else{
                AddStageStar(chapterID, starNum, 3);
            }

            uint subChapterID = chapterID / 10 / 100 * 1000 + chapterID % 10;
            if (!StageStar.ContainsKey(subChapterID)){
                byte chapterBigID = (byte)(chapterID / 100000);
                byte chapterSmallID = (byte)(chapterID / 10 / 100 % 100);
                AddStageStar(subChapterID, starNum, (byte)(Singleton<GData>.Inst.GetLevelQuantity_SingleChapter(chapterBigID, chapterSmallID) * 3));
            }
            else{
                // Sub-chapter totals are added to, not recomputed, so they must start from 0, as
                // InitAchieveStar and CleanAllAchieveStarData leave them; otherwise stars are
                // counted twice.
                sChapterStar temp = StageStar[subChapterID];
                temp.Star += starNum;
                SetChapterStar(subChapterID, temp.Star);
            }
        }
    }

    //章節星數更新
    public void UpdateChapterStarSum(){
        // Incremental version: only stages whose star count changed touch their sub-chapter total,
        // and only by the difference. Example: a stage going from 1 to 3 stars moves a sub-chapter
        // total of 10 to 12. Every non-award stage and its sub-chapter key must already exist,
        // since the dictionary indexer is used.
        foreach (uint chapterID in Singleton<GData>.Inst.ChapterStageAy.Keys){
            if (Singleton<GData>.Inst.ChapterStageAy[chapterID].Kind == EChapterBaseKind.Award)
            {
                continue;
            }

            sChapterStar temp1 = StageStar[chapterID];
            byte oldStarNum = temp1.Star;

            byte starNum = 0;
            //確認成就表
            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].PassFlag))
            {
                ++starNum;
                CurrentStage = chapterID;
            }

            //確認一星二星
            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].TwoStarFlag))
            {
                ++starNum;
            }

            if (CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[chapterID].ThreeStarFlag))
            {
                ++starNum;
            }

            if (oldStarNum == starNum){
                continue;
            }
            SetStageStar(chapterID, starNum);

            //更新目標
            uint subChapterID = chapterID / 10 / 100 * 1000 + chapterID % 10;
            sChapterStar temp = StageStar[subChapterID];
            temp.Star = (byte)(temp.Star - oldStarNum + starNum);
            SetChapterStar(subChapterID, temp.Star);
        }
    }

    /// <summary>
    /// Keys are copied to an array first, so the dictionary is not written while its key collection
    /// is being enumerated. Star is zeroed for every entry and StarSum is kept.
    /// </summary>
    public void CleanAllAchieveStarData(){
        uint[] StageNoAy = new uint[StageStar.Count];
        StageStar.Keys.CopyTo(StageNoAy, 0);
        for (int i = 0; i < StageNoAy.Length; i++){
            SetStageStar(StageNoAy[i], 0);
        }
    }

    private Vector3 mLastBroadcastPosition = Vector3.zero;
    private float mLastBroadcastTime = 0.0f;
    /// <summary>
    /// Minimum number of seconds between position broadcasts in PlayerMove; the two fields above
    /// hold the position and time of the last send.
    /// </summary>
    private const float mBroadcastFrequency = 0.2f;

    /// <summary>
    /// Resumes or drops the waiting target after a battle. The target is copied before
    /// ClearWaitPathFind zeroes it, and the main MoveToTarget then stores it again as a waiting
    /// target by default.
    /// </summary>
    private void TrigWaitPathFind()
    {
        if (m_WaitPtf.SceneID > 0)
        {
            if (!isTrigPathFind())
            {
                ClearWaitPathFind();
            }
            else
            {
                sPathFindNpc temp = m_WaitPtf;

                ClearWaitPathFind();

                MoveToTarget(temp.SceneID, temp.X, temp.Y, temp.SearchKind, temp.SceneIndex);
            }
        }
    }

    private bool isTrigPathFind()
    {
        // A condition value of 0 needs a battle win and Lose needs a loss; any other condition
        // passes.
        if (m_WaitCond == 0)
        {
            return MonoSingleton<BattleSys>.Inst.Result == EBattleResult.Win;
        }
        else if (m_WaitCond == EWaitPathFindCond.Lose)
        {
            return MonoSingleton<BattleSys>.Inst.Result == EBattleResult.Lose;
        }

        return true;
    }

    //Event Handler
    private void EnterScene(){
        //如果在載入中 則不進行
        if (!MonoSingleton<SceneSys>.Inst.IsLoadingComplete){
            // Both the scene-finished and the role-loaded events call this. The loading and attach
            // checks hold it back until both are done, and mEnterSceneCheck stops the second call
            // from repeating the work until ExitScene resets it.
            return;
        }

        // 如果角色尚未建立 則不進行
        if (!MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole){
            return;
        }

        // 確保只執行一次
        if (mEnterSceneCheck){
            return;
        }

        if (NewHandBattle.isEnterNewHandScene(MonoSingleton<SceneSys>.Inst.SceneID)){
            NewHandBattle.EnterScene();
        }else{
            MonoSingleton<UGUIManager>.Inst.OpenUI((int)eUIID.TownMain);
            // If no navigation resumes and the player object is active, the object is switched off
            // and on again.
            if (!ResumeMoveToTarget() && MonoSingleton<PlayerManager>.Inst.Self.Active){
                MonoSingleton<PlayerManager>.Inst.Self.Active = false;
                MonoSingleton<PlayerManager>.Inst.Self.Active = true;
            }
        }

        mEnterSceneCheck = true;
    }

    public void ExitScene(){
        // Navigation is dropped only when its target is the scene being left, so a target in
        // another scene survives for ResumeMoveToTarget in the next scene.
        if (m_Ptf.SceneID > 0 && m_Ptf.SceneID == mLocalSceneID){
            ClearNavigationData();
        }

        mEnterSceneCheck = false;
    }

    private bool mEnterSceneCheck;

    /// <summary>
    /// ESceneStatus handler registered in Init. Entering an event drops a waiting target whose
    /// condition is Scene, and leaving a battle gives the waiting target its chance to resume.
    /// </summary>
    public void OnStateChange(ESceneStatus state){
        switch (state){
            case ESceneStatus.FinishLoadingScene:
                EnterScene();
                break;
            case ESceneStatus.ExitScene:
                ExitScene();
                break;
            case ESceneStatus.EnterEvent:
                if (m_WaitCond == EWaitPathFindCond.Scene){
                    ClearWaitPathFind();
                }
                break;
            case ESceneStatus.LeaveBattle:
                TrigWaitPathFind();
                break;
        }
    }

    /// <summary>
    /// Role loading finishing is the second trigger of EnterScene.
    /// </summary>
    public void OnStateChange(EMainRoleAction state){
        switch (state)
        {
            case EMainRoleAction.LoadingComplete:
                EnterScene();
                break;
        }
    }

    public void OnStateChange(sUrltext state){
        switch (state.Func)
        {
            case EUrlFunc.Navigation:
                // Link navigation: the first parameter is the scene, and the next two are divided
                // by 1000 and used as x and z, targeting by NPC kind with no index.
                MoveToTarget((ushort)state.paramAy[0], (float)(state.paramAy[1] / 1000), (float)(state.paramAy[2] / 1000), (byte)eSearchKind.SK_Npc, 0);
                break;
        }
    }

    //destructor
    protected override void OnDestroyInst()
    {
        // Unregisters all three watcher interfaces, mirroring Init, but only when NotifyManager
        // still exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<EMainRoleAction>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUrltext>)this);
        }

        base.OnDestroyInst();
    }

    /// <summary>
    /// Resets counters and flag ranges without sending flag notifications. Collection counts, stage
    /// difficulty and the 21-day challenge range are always reset; weekly challenge ranges are
    /// reset when isWeek, and monthly card ranges and role counts when isMonth. Matching dynamic
    /// flags are cleared in place by ID range.
    /// </summary>
    private void ClearPlayerData(bool isWeek, bool isMonth)
    {
        Array.Clear(CollectionCount, 0, CollectionCount.Length);	//收集次數
        ClearStageAttack();	//記錄關卡難易度
        for (int i = (int)EFlagType.Challenge_21DAYS; i <= (int)EFlagType.Challenge_21DAYEND; i++) {
            GUtil.SetFlag(FlagAy, (ushort)i, false);
        }

        for (int i = 0; i < DynamicFlag.Length; i++)
        {
            if (DynamicFlag[i].ID >= (ushort)EDynamicFlagType.Challenge_21DAYSBEGIN_2
                && DynamicFlag[i].ID <= (ushort)EDynamicFlagType.Challenge_21DAYEND_2)
            {
                DynamicFlag[i].Clear();
            }
        }
        if (isWeek)
        {
            for (int i = (int)EFlagType.WEEK_CHALLENGE_BEGIN; i <= (int)EFlagType.WEEK_CHALLENGE_END; i++)
            {
                GUtil.SetFlag(FlagAy, (ushort)i, false);
            }
            for (int i = 0; i < DynamicFlag.Length; i++)
            {
                if (DynamicFlag[i].ID >= (ushort)EDynamicFlagType.WEEK_CHALLENGE_BEGIN
                    && DynamicFlag[i].ID <= (ushort)EDynamicFlagType.WEEK_CHALLENGE_END)
                {
                    DynamicFlag[i].Clear();
                }
            }
        }

        if (isMonth)
        {
            for (int i = (int)EFlagType.MonCARD_STATUTE_BEGIN; i <= (int)EFlagType.MonCARD_STATUTE_END; i++)
            {
                GUtil.SetFlag(FlagAy, (ushort)i, false);
            }
            for (int i = 0; i < DynamicFlag.Length; i++)
            {
                if (DynamicFlag[i].ID >= (ushort)EDynamicFlagType.MonCARD_STATUTE_BEGIN
                    && DynamicFlag[i].ID <= (ushort)EDynamicFlagType.MonCARD_STATUTE_END)
                {
                    DynamicFlag[i].Clear();
                }
            }
            for (byte i = (byte)eRoleCountType.FOREVER_MONTH_VIP_BEGIN; i <= (byte)eRoleCountType.FOREVER_MONTH_VIP_END; ++i)
            {
                Singleton<RoleCountSys>.Inst.ClearRoleCount(i);
            }
        }
    }

    public void Fix_PlayerData(bool isWeek, bool isMonth){
        ClearPlayerData(isWeek, isMonth);

        //處理 戰場裡虛擬貨幣一樣會
        Singleton<RoleCountSys>.Inst.Clear();
        //清除自動轉換虛擬貨幣
        Singleton<UIConsumeSys>.Inst.Clear();
        //收集系統
        Singleton<CollectionSys>.Inst.Clear();
        //--------------------------------------------------------------------
        //一日限定禮包(修正跨日)
        Singleton<LimitedProductSys>.Inst.DailyClear();

        //郵件系統有剩餘時間的實作
        Singleton<MailSys>.Inst.DayClear();

        Singleton<HeroAssemblySys>.Inst.CrossDay();

        // ClearPlayerData runs first and the other systems' resets follow, so this broadcast goes
        // out last, after every reset is done.
        Singleton<NotifyManager>.Inst.Notify(new sFixPlayerNotify(isWeek, isMonth));
    }

    //郵件數量
    public ushort MailNowNum{
        get { return mNowMailNum; }
    }

    /// <summary>
    /// Allocates a new array of mailNum entries and drops earlier mail, whereas ReSetMailNum
    /// resizes and keeps entries. A count of 0 is logged but still used.
    /// </summary>
    public void InitMail(ushort mailNum){
        mNowMailNum = mailNum;

        if (mNowMailNum <= 0){
            D.error("Mail Num Error!!");
        }

        MailAy = new sMailData[mailNum];
        D.log(" MailAyMailAyMailAy: " + MailAy.Length);
    }

    public void ReSetMailNum(ushort mailNum){
        mNowMailNum = mailNum;
        if (mNowMailNum <= 0){
            D.error("Mail Num Error!!");
        }
        Array.Resize(ref MailAy, mailNum);
    }

    public sMailData GetMailItem(ushort Idx){
        return MailAy[Idx];
    }

    public void SetMailItem(ushort Idx, sMailData aMail){
        if (Idx < 0 || Idx >= MailAy.Length){
            D.log("Mail idx error");
            return;
        }
        MailAy[Idx] = aMail;
    }

    /// <summary>
    /// Five pages, each created with sJobSkillPage(true); ReCountJobSkillTemp indexes them by
    /// office type.
    /// </summary>
    private sJobSkillPage[] JobSkillAy = new sJobSkillPage[5] { new sJobSkillPage(true), new sJobSkillPage(true), new sJobSkillPage(true), new sJobSkillPage(true), new sJobSkillPage(true) };
    

    public void SetJobSkillPage(byte page, sJobSkillPage skillAy){
        JobSkillAy[page] = skillAy;
    }

    /// <summary>
    /// An out-of-range page or position is ignored.
    /// </summary>
    public void SetJobSkillLv(byte page, byte pos, byte lv){
        if (page >= JobSkillAy.Length)
        {
            return;
        }
        if (pos >= JobSkillAy[page].lv.Length)
        {
            return;
        }
        JobSkillAy[page].lv[pos] = lv;
    }

    public sJobSkillPage GetJobSkill(byte pos){
        return JobSkillAy[pos];
    }

    /// <summary>
    /// Zeroes every learned level on all five pages.
    /// </summary>
    public void ClearAllJobSkillData(){
        for (byte i = 0; i < 5; i++){
            sJobSkillPage temp = GetJobSkill(i);
            for (int j = 0; j < temp.lv.Length; j++)
            {
                temp.lv[j] = 0;
            }
        }
    }

    /// <summary>
    /// Twenty buff state slots filled by SetStateValue; stateValueList is scratch space that
    /// GetStateValue refills on each call.
    /// </summary>
    public sStateValue[] mStateValueAy = new sStateValue[20];

    public List<sStateValue> stateValueList = new List<sStateValue>();

    /// <summary>
    /// A non-zero stateID records the buff's effect and stores its group as Group - 100, so a buff
    /// group of 103 gives 3; values from the effect's first column are then added to the slot. A
    /// stateID of 0 removes: the two speed groups zero one side of the slot, and any other group
    /// clears all twenty slots.
    /// </summary>
    public void SetStateValue(ushort stateID, byte group, byte idx){
        sAddTemp aTemp = new sAddTemp();
        sShareEffect sEffect = new sShareEffect(true);
        if (stateID > 0){
            sBuffType sBuff = Singleton<GData>.Inst.GetBuffData(stateID);
            sEffect = Singleton<GData>.Inst.GetSkillEffectData(sBuff.EffectID);
            mStateValueAy[idx].EffectID = sBuff.EffectID;
            mStateValueAy[idx].StateGroup = (EStateValue)(byte)(sBuff.Group - 100);
        }
        else{
            switch ((byte)mStateValueAy[idx].StateGroup){
                case (byte)EStateValue.SceneSpeed:
                    mStateValueAy[idx].PlusValue = 0;
                    break;
                case (byte)EStateValue.RaceMapSpeed:
                    mStateValueAy[idx].LessValue = 0;
                    break;
                default:
                    ClearStateValue();
                    break;
            }
            return;
        }
        // Values accumulate with +=, so applying the same buff twice to a slot doubles it. An
        // effect ID outside the listed ones clears every slot.
        switch ((EStateValue)sEffect.Column[0].ID){
            case EStateValue.NoEnemy:
                break;
            case EStateValue.SceneSpeed:
                // Column2 of 0 adds Column1 to PlusValue; any other value adds it to LessValue.
                if (sEffect.Column[0].Column2 == 0)
                {
                    mStateValueAy[idx].PlusValue += sEffect.Column[0].Column1;
                }
                else
                {
                    mStateValueAy[idx].LessValue += sEffect.Column[0].Column1;
                }
                break;
            case EStateValue.PlusTreature:
                mStateValueAy[idx].PlusValue += sEffect.Column[0].Column1;
                break;
            case EStateValue.NoPK:
                break;
            case EStateValue.PlusEXP:
                mStateValueAy[idx].PlusValue += sEffect.Column[0].Column1;
                break;
            case EStateValue.PlusValue:
                // All columns of the effect go into one sAddTemp, which replaces the slot's bonus.
                for (int i = 0; i < sEffect.Column.Length; i++)
                {
                    GCalculate.SetAddTempValue((byte)sEffect.ID, (int)sEffect.Column[i].Column1, (int)sEffect.Column[i].Column2, ref aTemp);
                }
                mStateValueAy[idx].PlusItemEffect = aTemp;
                break;
            case EStateValue.LessValue:
                for (int i = 0; i < sEffect.Column.Length; i++){
                    GCalculate.SetAddTempValue((byte)sEffect.ID, (int)sEffect.Column[i].Column1, (int)sEffect.Column[i].Column2, ref aTemp);
                }
                mStateValueAy[idx].LessItemEffect = aTemp;
                break;
            default:
                ClearStateValue();
                break;
        }
    }

    /// <summary>
    /// Appends matching slots to stateValueList without clearing it, which is why GetStateValue
    /// clears the list before calling this.
    /// </summary>
    public void CountStateValue(byte group)
    {
        if (group < 0 || group > mStateValueAy.Length)
        {
            D.log("狀態群組錯誤");
        }
        else
        {
            for (int i = 0; i < mStateValueAy.Length; i++)
            {
                if ((byte)mStateValueAy[i].StateGroup == group)
                {
                    stateValueList.Add(mStateValueAy[i]);
                }
            }
        }
    }
    /// <summary>
    /// SceneSpeed gathers both the SceneSpeed and RaceMapSpeed groups; other values gather nothing
    /// and return 0. Example: slots with a total PlusValue of 30 and LessValue of 10 give 20.
    /// </summary>
    public int GetStateValue(EStateValue stateValue){
        stateValueList.Clear();
        switch (stateValue){
            case EStateValue.SceneSpeed:
                CountStateValue((byte)EStateValue.SceneSpeed);
                CountStateValue((byte)EStateValue.RaceMapSpeed);
                break;
            default:
                break;
        }

        int plus = 0;
        int less = 0;
        for (int i = 0; i < stateValueList.Count; i++)
        {
            plus += stateValueList[i].PlusValue;
            less += stateValueList[i].LessValue;
        }
        
        return plus - less;
    }

    /// <summary>
    /// Asks for confirmation first; confirming runs MoveToPortal with no before or cancel actions.
    /// </summary>
    public void ExitSceneByPortal(ushort idx){
        Singleton<GMessage>.Inst.ShowMessageBox(
            GText.Get(20699),
            GText.Get(220165),
            null,
            0,
            null,
            0,
            string.Empty,
            new OnClickEvent3(delegate(GameObject a, int b){
                MoveToPortal(idx);
            }),
            0,
            GText.Get(20699),
            TextAnchor: TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// 發送角色座標資訊封包
    /// </summary>
    /// <param name="checktime">比對距離上次發送座標的時間，依 mBroadcastFrequency 傳送移動封包</param>
    public void PlayerMove(bool checktime = true) {
        //設置玩家行進限制的場景
        if (MonoSingleton<SceneSys>.Inst.SceneKind == EScene.Battle 
            || MonoSingleton<PlayerManager>.Inst.Self == null 
            || !MonoSingleton<PlayerManager>.Inst.Self.isAttachToModel
            || Camera.main == null) {
            return;
        }else if (isChangeScene == true
            || GFunction.CanSceneMove() == false)
        {
            return;
        }

        //比對上次廣播位置並檢查玩家是否有移動位置
        if (mLastBroadcastPosition.x == MonoSingleton<PlayerManager>.Inst.Self.Position.x &&
            mLastBroadcastPosition.z == MonoSingleton<PlayerManager>.Inst.Self.Position.z)
        {
            // Only x and z are compared, so a change in height alone is not sent.
            return;
        }

        //上次廣播的時間
        if (checktime && (mLastBroadcastTime + mBroadcastFrequency) >= Time.time)
        {
            // Throttle: a send needs Time.time to be past the last send plus 0.2 seconds. Example:
            // after a send at 10.0, calls at 10.15 and 10.2 are skipped and one at 10.25 sends.
            // Passing checktime false skips this check.
            return;
        }

        sUpdateMove updateMove = new sUpdateMove();
        updateMove.manID = ManID;
        updateMove.LastPos = mLastBroadcastPosition;
        updateMove.CurrentPos = MonoSingleton<PlayerManager>.Inst.Self.Position;

        // The previous position goes into the update before the stored values move on. Position
        // keeps x and z, with y set to 0.
        mLastBroadcastPosition = MonoSingleton<PlayerManager>.Inst.Self.Position;
        mLastBroadcastTime = Time.time;

        Position = new Vector3(mLastBroadcastPosition.x, 0f, mLastBroadcastPosition.z);

        //發送角色位置
        MonoSingleton<SceneSys>.Inst.SendMove(mLastBroadcastPosition);

        // updatemove
        Singleton<NotifyManager>.Inst.Notify(updateMove);

        // Only outskirt scenes feed the new position to LandMineManager.
        if (MonoSingleton<SceneSys>.Inst.SceneKind == EScene.Outskirt){
            Singleton<LandMineManager>.Inst.UpdateRate(mLastBroadcastPosition.x, mLastBroadcastPosition.z);
        }
    }

    /// <summary>
    /// Allocates twenty slots when the array is missing; otherwise clears each of the twenty in
    /// place.
    /// </summary>
    public void ClearStateValue(){
        if (mStateValueAy == null){
            mStateValueAy = new sStateValue[20];
        }
        else{
            for (int i = 0; i < 20; i++){
                mStateValueAy[i].Clear();
            }
        }
    }

    /// <summary>
    /// Registers the three watcher interfaces that OnDestroyInst unregisters.
    /// </summary>
    protected override void Init(){
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);

        Singleton<NotifyManager>.Inst.Register((IWatcher<sUrltext>)this);

        //主角事件
        Singleton<NotifyManager>.Inst.Register((IWatcher<EMainRoleAction>)this);
    }

    /// <summary>
    /// Session reset covering the main role's level, guild war rank, stage difficulty, all three
    /// flag tables, dungeon data, chapter stars, the bag, mission navigation data, buff states and
    /// stat caches. The rest of the roster, pets, mail, collection counts and stage achievements
    /// are not touched.
    /// </summary>
    public void Clear()
    {
        Singleton<GPlayerData>.Inst.Lv = 0;
        mGuildWarRank = 0; // 勢力戰個人排名清0
        ClearStageAttack();
        Array.Clear(FlagAy, 0, FlagAy.Length);
        // Array.Clear empties the dynamic flags without the Clear notifications that
        // ClearDynamicFlag sends.
        Array.Clear(DynamicFlag, 0, DynamicFlag.Length);

        Array.Clear(ServerDynamicFlag, 0, ServerDynamicFlag.Length);

        MonoSingleton<DungeonSys>.Inst.CleanDungeonDate();

        CleanAllAchieveStarData();
        ClearBag();
        Singleton<MissionNavInfoSys>.Inst.CleanData();
        ClearStateValue();

        // Bulk recounts stay disabled until SetInitFlag(true) is called.
        mCanInitManTemp = false;

        isMoveLock = false;
        ResetAllManTemp();// 重置人物屬性暫存
    }
}
