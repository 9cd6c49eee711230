/*
 * Evaluates achievement conditions for the player and reports each one that is newly met, and
 * keeps the achievement and title red dots up to date. Init reads the achievement and title tables
 * from GData into mArchObj and mAppObj, and GetArchCondition then sorts the achievements into one
 * list per condition type. ConditionCheck and its two siblings point getArchList at one of those
 * lists, record the type in mArchType, and run a matcher. Every matcher skips entries whose
 * archFlag is already set and sends message 4/14 with the entry ID for each entry that qualifies.
 * Some types trigger further checks: the role-save checks first send a request, and the matching
 * runs later in a callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arch 項目 條件判斷
/// </summary>
public partial class ArchSys : Singleton<ArchSys>
{
    /// <summary>
    /// Byte-backed condition codes that GetArchCondition compares against each achievement's
    /// condition. None through WarriorCardGroup take 0 to 26 in order, so FlagCheck is 1 and
    /// ArchCountCheck is 15. EquipStartCount is set to 28, which leaves 27 without a name, so an
    /// achievement with condition 27 lands in no list.
    /// </summary>
    public enum EArchType : byte
    {
        /// <summary>無條件判斷</summary>
        None,

        /// <summary>判斷 uint 的數字</summary>
        FlagCheck,

        /// <summary>[動態] 判斷 uint 的數字</summary>
        DynamicFlagCheck,

        /// <summary>判斷 派遣 武將數量</summary>
        FriendCheck,

        /// <summary>判斷 武將</summary>
        WarriorCheck,

        /// <summary> 判斷 裝備</summary>
        EquipCheck,

        /// <summary>判斷 玩家 等級</summary>
        LvCheck,

        /// <summary>判斷 玩家 當前 第一出戰對位</summary>
        FirstGroupCheck,

        /// <summary>判斷 玩家 當前 第二出戰對位</summary>
        isGroupCheck,

        /// <summary>判斷 玩家 某出戰對位 的等級</summary>
        GroupLvCheck,

        /// <summary>判斷 玩家 在各項 競技場 系統 的名次</summary>
        ArenaPlacesCheck,

        /// <summary>判斷 玩家 金幣</summary>
        CoinBaseCheck,

        /// <summary>判斷 玩家 好友數</summary>
        FListCheck,

        /// <summary>判斷 玩家 打開 地圖的次數</summary>
        MapItemCheck,

        /// <summary>判斷 玩家 打開 地圖的次數</summary>
        MapCheck,

        /// <summary>判斷 未完成成就數</summary>
        ArchCountCheck,

        /// <summary>判斷 RoleSave資訊</summary>
        RoleSaveCheck,

        /// <summary>判斷 強化數量</summary>
        EquipGrowLvCount,

        /// <summary>判斷 武將色數量</summary>
        WarriorColorCount,

        /// <summary>判斷 武將將數量</summary>
        WarriorOfficerCount,

        /// <summary>判斷 武將階數量</summary>
        WarriorRarityCount,

        /// <summary>判斷 武將等級</summary>
        WarriorLvCount,

        /// <summary>判斷 武將階數量</summary>
        WarriorRankCount,

        /// <summary>判斷 裝備色數量</summary>
        EquipColorCount,

        /// <summary>判斷 武將背包 卡號</summary>
        WarriorCard,

        /// <summary>判斷 綜合戰力</summary>
        FightTotal,

        /// <summary>判斷 武將背包 卡號陣營計數</summary>
        WarriorCardGroup,

        /// <summary>判斷 裝備數量 白金 </summary>
        EquipStartCount = 28
    }

    /// <summary>
    /// Starting IDs of the achievement blocks read by Init. Each block is read as consecutive IDs
    /// until GetData returns an entry whose ID is 0. The break condition in Init stops the last
    /// block at its first step, so that block adds nothing.
    /// </summary>
    private ushort[] ArchKind = { 1, 71, 101, 261, 321, 391, 431, 471, 501 };

    /// <summary>
    /// The condition type currently being evaluated. CheckHas, GetCountCheck and GetEquipCountCheck
    /// switch on it instead of taking a parameter, so it must hold the right type while they run.
    /// </summary>
    public EArchType mArchType;

    /// <summary>
    /// Cache behind the ArchUI property. ReTitleHandler reads this field directly, so it only
    /// refreshes the window if ArchUI has already filled the cache.
    /// </summary>
    public UI036_Arch mArchUI;
    /// <summary>
    /// Every achievement loaded by Init, kept in ArchKind block order. It is the source for class
    /// counts, totals, red dots and the per-condition lists.
    /// </summary>
    public List<sAchievement> mArchObj = new List<sAchievement>();

    // 達成項目
    public List<sAchievement> getArchList = new List<sAchievement>();

    public List<sAchievement> getRoleCountList = new List<sAchievement>();

    /// <summary>
    /// Number of titles whose appFlag the player holds; it is recounted on every GetTitleList call.
    /// </summary>
    public byte checkAppCount = 0;

    public byte checkCount = 0;

    /// <summary>
    /// The title currently worn, set from scene data by GetTitleID. Send004_118 and ReTitleHandler
    /// compare against it to decide whether to send 0, which clears the title.
    /// </summary>
    public ushort manTitleID = 0;

    /// <summary>
    /// One flag per achievement class, indexed by archClass minus 1. GetArchTotal rebuilds it with
    /// a true entry where a class has an achieved entry whose reward is not yet claimed.
    /// </summary>
    public bool[] checkMenuStatus;

    /// <summary>
    /// Highest archClass seen in mArchObj, and the size GetArchTotal uses for checkMenuStatus. It
    /// only grows in SetAllData and is reset to 0 by Clear.
    /// </summary>
    public byte classMax = 0;

    /// <summary>
    /// Makes LoginCheck run once; Clear sets it back to false.
    /// </summary>
    bool checkLogin = false;

    /// <summary>
    /// True when any achievement has its archFlag set but its addFlag not set. CheckMainRedDoc
    /// recomputes it from scratch.
    /// </summary>
    public bool ArchDot;

    /// <summary>
    /// GetFlagCheck sets this when a title's flag matches the checked flag. CheckMainRedDoc reads
    /// it but does not reset it.
    /// </summary>
    public bool AppDot;
    /// <summary>
    /// Row chosen by CheckArchDownPos, and also its return value.
    /// </summary>
    public ushort ArchDownPos;

    //角色存檔的其他資訊
    private int RoleSaveKindWord = 0;

    /// <summary>
    /// This field and its two neighbours remember which role-save kind was requested, so the
    /// matching callback can look up that kind in the reply dictionary.
    /// </summary>
    private int RoleSaveKindDWord = 0;
    private int RoleSaveKindCount = 0;
    /// <summary>
    /// Result slots for the five requirements r1 to r5 in GetAllCheck; GetOut needs all five to be
    /// true.
    /// </summary>
    private bool[] checkWar = { true, true, true, true, true };

    public readonly ushort[] BoxID = { 501, 502, 503, 504, 505, 506, 507 };

    /// <summary>
    /// Entry point for the condition types that take one value. It sets mArchType, points
    /// getArchList at that type's list, and runs the matcher for that type, passing gValue. After
    /// the switch it refreshes the celebration dots, except for the RoleSaveCheck early return.
    /// </summary>
    public void ConditionCheck(EArchType mType, uint gValue)
    {
        // This must come first, because the matchers and CheckHas read mArchType to decide what to
        // count or look up.
        mArchType = mType;

        switch (mType)
        {
            case EArchType.FlagCheck:
                // This stores a reference to getFlagList, not a copy, so the matcher walks the
                // shared per-condition list directly.
                getArchList = getFlagList;

                GetAllCheck(gValue);

                break;

            case EArchType.FriendCheck:
                getArchList = getFriendList;

                GetBothCheck(gValue);

                break;

            case EArchType.WarriorCheck:
                getArchList = getWarriorList;

                // GetAllCheck has to finish before the nested calls below. Each nested
                // ConditionCheck overwrites mArchType and getArchList, and each one also runs the
                // celebration refresh on its own.
                GetAllCheck(gValue);

                // 武將 顏色、階級、星階年 檢查
                ConditionCheck(EArchType.WarriorColorCount, 0);
                ConditionCheck(EArchType.WarriorRarityCount, 0);
                ConditionCheck(EArchType.WarriorRankCount, 0);

                break;

            case EArchType.EquipCheck:
                getArchList = getEquipList;

                GetAllCheck(gValue);

                ConditionCheck(EArchType.EquipColorCount, 0);
                // After the item check, re-evaluates the equipment colour and EquipStartCount
                // conditions. Both recount the bag themselves, so they pass 0.
                ConditionCheck(EArchType.EquipStartCount, 0);
                break;

            case EArchType.LvCheck:
                getArchList = getLvList;

                GetBothCheck(gValue);

                break;

            case EArchType.FirstGroupCheck:
                getArchList = getFirstGroupList;

                GetSingleCheck(gValue);

                break;

            case EArchType.isGroupCheck:
                getArchList = getIsGroupList;

                GetSingleCheck(gValue);

                break;

            case EArchType.CoinBaseCheck:
                getArchList = getCoinBaseList;

                GetBothCheck(gValue);

                break;

            case EArchType.FListCheck:
                getArchList = getFListList;

                GetBothCheck(gValue);

                break;

            case EArchType.MapItemCheck:
                // No matcher runs for this type, so the call only re-points getArchList and runs
                // the celebration refresh.
                getArchList = getMapItemList;
                break;

            case EArchType.MapCheck:
                getArchList = getMapList;

                // Map entries qualify only when r1 equals gValue exactly; no threshold is applied.
                GetMapCheck(gValue);
                break;

            case EArchType.ArchCountCheck:
                getArchList = getArchCountList;

                GetBothCheck(gValue);

                break;

            case EArchType.RoleSaveCheck:

                // Looks up whether this role-save kind is stored as a count (1), a word (2) or a
                // dword (3). It returns -1 when no RoleSaveCheck achievement uses the kind.
                int tempSaveType = GetSaveType((byte)gValue);

                if (tempSaveType < 0)
                {
                    // This returns instead of breaking, so no celebration refresh happens for
                    // unknown kinds.
                    return;
                }
                else if (tempSaveType == 1)
                {
                    RoleSaveKindCount = (ushort)gValue;
                    // The reply arrives later through RoleCountCallback, which reads
                    // RoleSaveKindCount to find the kind it asked for.
                    Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)RoleSaveKindCount, RoleCountCallback);
                }
                else if (tempSaveType == 2)
                {
                    RoleSaveKindWord = (ushort)gValue;
                    Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo((ushort)RoleSaveKindWord, RoleWordCountCallback);
                }
                else if (tempSaveType == 3)
                {
                    RoleSaveKindDWord = (ushort)gValue;
                    Singleton<RoleCountSys>.Inst.Send_RoleDWordCountInfo((ushort)RoleSaveKindDWord, RoleDWordCountCallback);
                }

                break;

            case EArchType.EquipGrowLvCount:

                getArchList = getEquipGrowLvCountList;

                GetCountCheck(gValue);

                break;

            case EArchType.WarriorColorCount:

                getArchList = getWarriorColorCountList;

                GetCountCheck(gValue);

                break;

            case EArchType.WarriorOfficerCount:

                getArchList = getWarriorOfficerCountList;

                // After counting officers, this also requests role-save kind 75. Because that is a
                // RoleSaveCheck, its matching only happens when the server reply reaches the
                // callback.
                GetCountCheck(gValue);

                // 武將 (數量)
                ConditionCheck(EArchType.RoleSaveCheck, 75u);

                break;

            case EArchType.WarriorRarityCount:

                getArchList = getWarriorRarityCountList;

                GetCountCheck(gValue);

                break;

            case EArchType.WarriorLvCount:

                getArchList = getWarriorLvCountList;

                GetCountCheck(gValue);

                break;

            case EArchType.WarriorRankCount:

                getArchList = getWarriorRankCountList;

                // Same pattern as the officer count: after the local count it requests role-save
                // kind 76, which is evaluated later in a callback.
                GetCountCheck(gValue);

                // 武將 (數量)
                ConditionCheck(EArchType.RoleSaveCheck, 76u);

                break;

            case EArchType.EquipColorCount:

                getArchList = getEquipColorCountList;

                GetEquipCountCheck();

                break;

            case EArchType.WarriorCard:

                // gValue only acts as a gate here. Values outside 4001 to 4255 skip the check, and
                // GetRangeCheck then counts the flags itself without using gValue.
                if (gValue < 4001 || gValue > 4255)
                    break;

                getArchList = getWarriorCardList;

                GetRangeCheck();

                break;

            case EArchType.FightTotal:
                getArchList = getFightTotalList;

                GetBothCheck(gValue);

                break;

            case EArchType.WarriorCardGroup:

                getArchList = getWarriorCardGroupList;

                GetBothCheck(gValue);

                break;

            case EArchType.EquipStartCount:

                getArchList = getEquipStartCountList;

                GetCountCheck(gValue);

                break;

            default:
                break;
        }

        // 主頁面活動慶祝信 刷新
        ReflashCelebationDotShow();


    }

    /// <summary>
    /// Dynamic flag variant: it always uses getDynamicFlagList and compares the entries against
    /// both a flag ID and a status value. It does not update mArchType.
    /// </summary>
    public void ConditionBothCheck(EArchType mType, ushort gValue, ushort status)
    {
        getArchList = getDynamicFlagList;

        GetFlagCheck(gValue, status);

        // 主頁面活動慶祝信 刷新
        ReflashCelebationDotShow();
    }

    /// <summary>
    /// Arena variant: it matches entries by arena kind and sub-kind, then compares the placing in
    /// gValue.
    /// </summary>
    public void ConditionArenaPlacesCheck(byte kind, ushort subKind, uint gValue)
    {
        getArchList = getArenaPlacesList;

        GetArenaPlacesCheck(kind, subKind, gValue);

        // 主頁面活動慶祝信 刷新
        ReflashCelebationDotShow();
    }

    /// <summary>
    /// For each of the two main-screen event icons, it asks CelebrationEventSys to update the
    /// matching point only when the icon is shown and its point is not. This means an already shown
    /// point is not updated again.
    /// </summary>
    private void ReflashCelebationDotShow()
    {
        if (Singleton<CelebrationEventSys>.Inst.UIMainFirst7DayEventIconShow
            && !Singleton<CelebrationEventSys>.Inst.UIMainFirst7DayPointShow)
        {
            Singleton<CelebrationEventSys>.Inst.UpdateMainUIPoint(22);
        }

        if (Singleton<CelebrationEventSys>.Inst.UIMainActiveEventIconShow
            && !Singleton<CelebrationEventSys>.Inst.UIMainActiveEventPointShow)
        {
            Singleton<CelebrationEventSys>.Inst.UpdateMainUIPoint(65);
        }
    }

    /// <summary>
    /// Runs the two role-save requests for kinds 63 and 64 once per session. Later calls return at
    /// once until Clear resets checkLogin.
    /// </summary>
    public void LoginCheck()
    {
        if (checkLogin)
        {
            return;
        }

        checkLogin = true;

        ConditionCheck(EArchType.RoleSaveCheck, 63u);
        ConditionCheck(EArchType.RoleSaveCheck, 64u);
    }

    /// <summary>
    /// Each unmet entry whose r1 equals the flag ID gValue is tested against status, and r3 picks
    /// the test. The tests are: 0 for r2 == status, 1 for r2 &lt; status, 2 for r2 &gt; status, 3
    /// for r2 &lt;= status, 4 for r2 &gt;= status, and 5 for r2 != status. For example, with r3 =
    /// 3, r2 = 5 and status 7, the test 5 &lt;= 7 passes and the ID is sent. Any other r3 value
    /// never qualifies.
    /// </summary>
    private void GetFlagCheck(uint gValue, ushort status)
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                switch (getArchList[i].r3)
                {
                    case 0:

                        if (getArchList[i].r1 == gValue)
                        {
                            if (getArchList[i].r2 == status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    case 1:

                        if (getArchList[i].r1 == gValue)
                        {
                            // 若 等級大於系統值
                            if (getArchList[i].r2 < status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    case 2:

                        if (getArchList[i].r1 == gValue)
                        {
                            if (getArchList[i].r2 > status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    case 3:

                        if (getArchList[i].r1 == gValue)
                        {
                            // 若 等級大於等於系統值
                            if (getArchList[i].r2 <= status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    case 4:

                        if (getArchList[i].r1 == gValue)
                        {
                            if (getArchList[i].r2 >= status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    case 5:

                        if (getArchList[i].r1 == gValue)
                        {
                            if (getArchList[i].r2 != status)
                            {
                                TPacket.PushWord(getArchList[i].ID);
                                GSocket.SendMsg(4, 14, true, null);
                            }
                        }

                        break;

                    default:
                        break;
                }
            }
        }

        // 尋找 「稱號」中 失去的 旗標值
        for (ushort i = 0; i < mAppObj.Count; i++)
        {
            // 判斷是否有 符合 傳入的flagID
            if (mAppObj[i].appFlag == gValue)
            {
                // Only the first title whose appFlag equals gValue is announced. It raises AppDot
                // and refreshes the red dots, and the return skips any later titles that share the
                // same flag.
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Floating,
                    string.Format(GText.Get(21563u),
                        Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationName, mAppObj[i].ID)));

                AppDot = true;

                CheckMainRedDoc();

                return;
            }
        }
    }
    
    /// <summary>
    /// Sends each unmet entry whose r1 equals gValue. Unlike GetBothCheck it does not stop at a
    /// mismatch, so the order of the list does not matter.
    /// </summary>
    private void GetMapCheck(uint gValue)
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                if (getArchList[i].r1 == gValue)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Threshold check without an early exit: every unmet entry whose r1 is at most gValue is sent.
    /// For example, with r1 values 3, 5 and 8 and gValue 5, the first two are sent.
    /// </summary>
    private void GetSingleCheck(uint gValue)
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                // Entries with r1 of zero or less are skipped, so they never qualify here.
                if (getArchList[i].r1 <= 0)
                {
                    continue;
                }

                // 如果道具數量 計算後 稚 大於等於
                if (getArchList[i].r1 <= gValue)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Counts how many flags from 4001 to 4254 are set; the loop's upper bound is exclusive. It
    /// then sends each unmet entry whose r1 is at most that count.
    /// </summary>
    private void GetRangeCheck()
    {
        ushort x = 4001;
        ushort y = 4255;
        ushort gValue = 0;

        for (ushort i = x; i < y; i++)
        {
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(i))
            {
                gValue++;

                // Counting stops as soon as the tally reaches the r1 of the list's last entry,
                // because no higher count is then compared. For example, if the last r1 is 10, the
                // scan ends at the tenth set flag.
                if (gValue >= getArchList[getArchList.Count - 1].r1)
                {
                    break;
                }
            }
        }

        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                // 如果道具數量 計算後 稚 大於等於
                if (getArchList[i].r1 <= gValue)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Lower placings are better here: an entry qualifies when gValue is at most r1. For example,
    /// with r1 = 10, placing 3 is sent and placing 12 is not.
    /// </summary>
    private void GetArenaPlacesCheck(byte kind, ushort subKind, uint gValue)
    {
        // A placing of 0 is treated as no placing, and nothing is checked.
        if (gValue == 0)
        {
            return;
        }

        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                // r2 must match the arena kind and r3 the sub-kind, so each arena's entries are
                // judged only by that arena's placing.
                if (getArchList[i].r2 != kind || getArchList[i].r3 != subKind)
                {
                    continue;
                }

                // 如果道具數量 計算後 稚 小於等於
                if (gValue <= getArchList[i].r1)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Sends every unmet entry whose r1 is at most gValue, walking the list in order. Entries that
    /// are already achieved are skipped without ending the walk.
    /// </summary>
    private void GetBothCheck(uint gValue)
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                // 如果道具數量 計算後 稚 大於等於
                if (gValue >= getArchList[i].r1)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
                else
                {
                    // The walk stops at the first unmet entry that gValue does not reach, so later
                    // entries are never examined. With unmet r1 values 10, 20 and 30 and gValue
                    // 25, it sends the first two and stops at 30; the result therefore depends on
                    // the list being in ascending r1 order.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Mirror of GetBothCheck for values where smaller is better. It sends unmet entries while
    /// gValue is at most r1 and stops at the first entry that fails. A gValue of 0 checks nothing.
    /// </summary>
    private void GetRankCheck(uint gValue)
    {
        if (gValue == 0)
        {
            return;
        }

        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                // 如果等級計算後 稚 小於等於
                if (gValue <= getArchList[i].r1)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each unmet entry lists up to five requirements in r1 to r5, and CheckHas evaluates them for
    /// the current mArchType. The entry is sent only when GetOut finds all five met. A requirement
    /// of 0 counts as met, so with r1 = 1001, r2 = 1002 and the rest 0, only the first two must be
    /// satisfied.
    /// </summary>
    private void GetAllCheck(uint gValue)
    {
        checkWar = null;
        // The array is rebuilt here because Clear sets checkWar to null; without this, the slot
        // writes below would fail after a Clear.
        checkWar = new bool[] { true, true, true, true, true };

        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                checkWar[0] = CheckHas(getArchList[i].r1);
                checkWar[1] = CheckHas(getArchList[i].r2);
                checkWar[2] = CheckHas(getArchList[i].r3);
                checkWar[3] = CheckHas(getArchList[i].r4);
                checkWar[4] = CheckHas(getArchList[i].r5);

                bool flag = GetOut();

                if (flag)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Runs the role-save achievements of one kind against the value the server returned. If no
    /// RoleSaveCheck entry uses the kind, it returns at once.
    /// </summary>
    public void GetSaveCheck(ushort Kind, uint gValue)
    {
        //看有沒有紀錄
        bool tmepBool = GetArchCheck(Kind);

        if (!tmepBool)
            return;

        // 達成項目
        for (int i = 0; i < getRoleSaveList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getRoleSaveList[i].archFlag))
            {
                // r2 holds the role-save kind and r3 the threshold for that kind.
                if (getRoleSaveList[i].r2 == Kind)
                {
                    if (gValue >= getRoleSaveList[i].r3)
                    {
                        TPacket.PushWord(getRoleSaveList[i].ID);
                        GSocket.SendMsg(4, 14, true, null);
                    }
                    else
                    {
                        // The break ends the whole loop, not just this kind. Any entries after the
                        // first unmet one that falls short are therefore not examined, even if
                        // they belong to a different kind.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The r1 of the last RoleSaveCheck entry whose r2 equals Value is the storage type (1 count, 2
    /// word, 3 dword). It returns -1 when no entry matches.
    /// </summary>
    private int GetSaveType(byte Value)
    {
        int tempSaveType = -1;

        for (int i = 0; i < getRoleSaveList.Count; i++)
        {
            if (getRoleSaveList[i].r2 == Value)
            {
                tempSaveType = (int)getRoleSaveList[i].r1;
            }
        }

        return tempSaveType;
    }

    // 檢查所需的角色存檔
    public bool GetArchCheck(ushort kind)
    {
        // Returns true as soon as any RoleSaveCheck entry has r2 equal to kind, and false when
        // none does.
        bool temBool = false;

        for (int i = 0; i < getRoleSaveList.Count; i++)
        {
            if (getRoleSaveList[i].r2 == kind)
            {
                temBool = true;

                return temBool;
            }
        }

        return temBool;
    }

    //檢查記錄值有無喔
    private void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        // The reply dictionary is keyed by kind. On failure or a missing key nothing is checked.
        sRoleCountInfo info = new sRoleCountInfo();

        // The kind is cast to byte for the lookup, while GetSaveCheck receives it as ushort.
        if (success && infoAy.TryGetValue((byte)RoleSaveKindCount, out info))
        {
            ushort temNum = info.Now;

            GetSaveCheck((ushort)RoleSaveKindCount, temNum);
        }
    }

    private void RoleWordCountCallback(bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
    {
        // Same flow as RoleCountCallback, for kinds whose value is stored as a word.
        sRoleWordCountInfo info = new sRoleWordCountInfo();

        if (success && infoAy.TryGetValue((ushort)RoleSaveKindWord, out info))
        {
            ushort temNum = info.Now;

            GetSaveCheck((ushort)RoleSaveKindWord, temNum);
        }
    }

    private void RoleDWordCountCallback(bool success, Dictionary<ushort, sRoleDWordCountInfo> infoAy)
    {
        // Same flow for dword kinds.
        sRoleDWordCountInfo info = new sRoleDWordCountInfo();

        if (success && infoAy.TryGetValue((ushort)RoleSaveKindDWord, out info))
        {
            // The dword value is compared at its full width.
            uint temNum = info.Now;

            GetSaveCheck((ushort)RoleSaveKindDWord, temNum);
        }
    }

    /// <summary>
    /// Per-entry count check. r1 is passed, cast to byte, as the parameter of the count for the
    /// current mArchType, and the entry qualifies when that count is at least r2. Any type not
    /// listed counts 0, so only entries with r2 of 0 would qualify.
    /// </summary>
    private void GetCountCheck(uint gValue)
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                uint count = 0;

                // Which counting function runs depends only on mArchType, which ConditionCheck set
                // just before the call.
                switch (mArchType)
                {
                    case EArchType.EquipGrowLvCount:
                        count = GFunction.GetAboveGrowLvItemCount((byte)getArchList[i].r1);
                        break;

                    case EArchType.WarriorColorCount:
                        count = Singleton<GPlayerData>.Inst.GetWarriorRarityCount((byte)getArchList[i].r1, false);
                        break;

                    case EArchType.WarriorOfficerCount:
                        count = Singleton<GPlayerData>.Inst.GetWarriorOfficerCount((byte)getArchList[i].r1, false);
                        break;

                    case EArchType.WarriorRarityCount:
                        count = Singleton<GPlayerData>.Inst.GetWarriorRankCount((byte)getArchList[i].r1, false);
                        break;

                    case EArchType.WarriorLvCount:
                        count = Singleton<GPlayerData>.Inst.GetWarriorLevelCount((byte)getArchList[i].r1);
                        break;

                    case EArchType.WarriorRankCount:
                        count = Singleton<GPlayerData>.Inst.GetWarriorStarCount((byte)getArchList[i].r1, false);
                        break;

                    case EArchType.EquipStartCount:
                        count = GFunction.GetAssignRankItemCount((byte)getArchList[i].r1);
                        break;

                    default:
                        break;
                }

                // 如果道具數量 計算後 稚 大於等於
                if (count >= getArchList[i].r2)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    /// <summary>
    /// Like GetCountCheck, but ItemSys receives the whole entry and r5 is the threshold. Only
    /// EquipColorCount produces a non-zero count.
    /// </summary>
    private void GetEquipCountCheck()
    {
        // 達成項目
        for (int i = 0; i < getArchList.Count; i++)
        {
            // 判斷未達成
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(getArchList[i].archFlag))
            {
                uint count = 0;

                switch (mArchType)
                {
                    case EArchType.EquipColorCount:
                        count = Singleton<ItemSys>.Inst.GetAllItemEnoughCount(getArchList[i]);
                        break;

                    default:
                        break;
                }

                // 如果道具數量 計算後 稚 大於等於
                if (count >= getArchList[i].r5)
                {
                    TPacket.PushWord(getArchList[i].ID);
                    GSocket.SendMsg(4, 14, true, null);
                }
            }
        }
    }

    // 判斷每個數值 是否為 true
    private bool GetOut()
    {
        // Returns false at the first unmet slot and true only when all of checkWar is true.
        bool flag = true;

        for (byte i = 0; i < checkWar.Length; i++)
        {
            // 只要其中一個為 false 時 跳出
            if (!checkWar[i])
            {
                flag = false;
                break;
            }
        }

        return flag;
    }

    // 判斷 達成條件
    private bool CheckHas(uint gValue)
    {
        // Evaluates one requirement value for the current mArchType. It looks up a player flag for
        // FlagCheck, an owned warrior ID for WarriorCheck, or a bag item for EquipCheck; any other
        // type returns false.
        bool flag = false;

        // 0 marks an unused requirement slot, so it always counts as met.
        if (gValue == 0)
        {
            flag = true;
            return flag;
        }

        switch (mArchType)
        {
            case EArchType.FlagCheck:

                if (Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)gValue))
                {
                    flag = true;
                }

                break;

            case EArchType.WarriorCheck:

                // The warrior list is rebuilt before each scan. This happens once per non-zero
                // requirement, so up to five times per entry.
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All,
                    WarriorSys.OutListKind.Normal, false);

                // The byte index also caps the scan below 255 warriors.
                for (byte i = 0; i < Singleton<WarriorSys>.Inst.GetWarriorDataCount() && i < byte.MaxValue; i++)
                {
                    // 若 有武將ID
                    if (Singleton<GPlayerData>.Inst.GetWarrior(i).ID == gValue)
                    {
                        flag = true;
                        break;
                    }
                }

                break;

            case EArchType.EquipCheck:

                flag = GFunction.CheckBagItem((ushort)gValue);
                break;

            default:
                break;
        }

        return flag;
    }

    /// <summary>
    /// Sends message 4/15 with the given index word.
    /// </summary>
    public void Send004_015(ushort index)
    {
        TPacket.PushWord(index);
        GSocket.SendMsg(4, 15, true, null);
    }

    /// <summary>
    /// The index is the row in the UI's title list. If the player owns that title, its ID is sent;
    /// choosing the title already worn sends 0 instead. If the player does not own the title, a
    /// floating message is shown and nothing is sent.
    /// </summary>
    public void Send004_118(int index)
    {
        ushort tempId = ArchUI.gTitleList[index].ID;

        if (Singleton<GPlayerData>.Inst.CheckFlagAy(ArchUI.gTitleList[(ushort)index].appFlag))
        {
            if (tempId == manTitleID)
            {
                tempId = 0;
            }

            TPacket.PushWord(tempId);
            GSocket.SendMsg(4, 118, true, null);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Floating, GText.Get(21561));
        }
    }

    /// <summary>
    /// Handles the loss of a title's flag. Kind 3 returns at once and kind 1 does nothing. For kind
    /// 2, it sends 0 when the lost title is the one worn. In every case except kind 3, it refreshes
    /// the current NormalArch page if the window is cached.
    /// </summary>
    public void ReTitleHandler(byte kind, ushort flagID)
    {
        // 稱號方案，爭議太多，暫改為，因任何原因失去稱號時，一律拔下稱號。和現狀類似。
        if (kind == 3)
        {
            return;
        }

        // 移除「顯示的稱號」
        switch (kind)
        {
            case 1:

                /* 未處理 */

                break;

            case 2:

                // The last title whose appFlag equals flagID wins. If none matches, id stays 0,
                // and a player wearing no title (manTitleID 0) still gets the 0 sent.
                ushort id = 0;
                for (ushort i = 0; i < mAppObj.Count; i++)
                {
                    if (mAppObj[i].appFlag == flagID)
                        id = mAppObj[i].ID;
                }

                if (manTitleID == id)
                {
                    TPacket.PushWord((ushort)0);
                    GSocket.SendMsg(4, 118, true, null);
                }
                break;
            default:
                break;
        }

        if (mArchUI != null)
        {
            var normalArch = mArchUI.UISwitch as NormalArch;
            if (normalArch != null)
                normalArch.SetPage(normalArch.mNowPage);
        }
    }

    /// <summary>
    /// Scratch list that holds only the current reward entry; SetPrizeRwardData clears it before
    /// returning.
    /// </summary>
    private List<sAchievement> mArchList = new List<sAchievement>();

    /// <summary>領獎後, 顯示獎勵</summary>
    public void SetPrizeRwardData(ushort no)
    {
        // The entry is added and later read back as item 0. The Clear at the end keeps it the only
        // item.
        mArchList.Add(Singleton<GData>.Inst.GetArchID(no));

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EGUIWindow.UI_Arch))
        {
            switch (ArchUI.mUIKind) {
                case UI036_Arch.eUIState.Arch:
                    // Condition 15 is EArchType.ArchCountCheck. Only those entries force the lower
                    // list to refresh before the totals are recomputed.
                    if (mArchList[0].condition == 15) 
                        ArchUI.DownSCRsys.RefreshData();
                    GetArchTotal();

                    if (ArchUI.UISwitch != null && ArchUI.UISwitch is NormalArch) {
                        (ArchUI.UISwitch as NormalArch).SetAllData();
                    }
                    break;
                case UI036_Arch.eUIState.PathMission:
                    if (ArchUI.UISwitch != null && ArchUI.UISwitch is FactionPathMission) {
                        ArchUI.DownSCRsys.RefreshData();
                    }
                    break;
            }
        }

        mArchList.Clear();
    }

    /// <summary>
    /// Announces a newly completed achievement with a sound and a floating message. It then feeds
    /// the new total into the ArchCountCheck matcher, so milestones based on the number of
    /// completed achievements are checked right away.
    /// </summary>
    public void ShowArchResult(ushort no)
    {
        var item = new sAchievement();

        // 達成項目
        if (Singleton<GData>.Inst.AchievementAy.TryGetValue(no, out item)) {
            // Count-type achievements are excluded, so they are neither announced nor used to
            // start another count check from here.
            if (item.condition != (sbyte)ArchSys.EArchType.ArchCountCheck) {
                MonoSingleton<MultimediaSys>.Inst.PlayAudio(SE_ID.SE_ID_GET, MultimediaSys.PlayMode.PlayOneShot);
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Floating,
                    string.Format(GText.Get(21562u), Singleton<GData>.Inst.GetBstring(EBstringKind.AcrhName, item.ID)));

                // The total is cast to ushort before it is passed on.
                ConditionCheck(EArchType.ArchCountCheck, (ushort)GetArchTotal());
            }
        }
    }

    /// <summary>開頁時處理</summary>
    public void SetAllData()
    {
        // 類別最大值
        for (int i = 0; i < mArchObj.Count; i++)
        {
            // Keeps the largest archClass, and never lowers classMax. GetArchTotal needs this to
            // have run, or checkMenuStatus gets zero slots.
            if (classMax < mArchObj[i].archClass)
            {
                classMax = mArchObj[i].archClass;
            }
        }
    }

    /// <summary>取得目前達成的成就數量</summary>
    public uint GetArchTotal()
    {
        // Counts achieved entries in mArchObj, excluding the count-type ones. As a side effect it
        // rebuilds checkMenuStatus, refreshes the red dots, and refreshes the two scroll lists
        // when the window is visible and they hold items.
        uint total = 0;

        // 有集到的成就值
        checkMenuStatus = new bool[classMax];

        for (int i = 0; i < mArchObj.Count; i++) {
            // 判斷達成
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(mArchObj[i].archFlag)) {
                // 排除 成就集點 condition = 15
                if (mArchObj[i].condition != (byte) EArchType.ArchCountCheck) {
                    // 紅點判斷
                    if (!Singleton<GPlayerData>.Inst.CheckFlagAy(mArchObj[i].addFlag)
                        && GUtil.CheckIndex(checkMenuStatus, mArchObj[i].archClass - 1)) {
                        // archClass starts at 1, so class 1 maps to slot 0. CheckIndex keeps a
                        // class above classMax from writing out of range.
                        checkMenuStatus[mArchObj[i].archClass - 1] = true;
                    }

                    total++;
                }
            }
        }

        // 成就 紅點判斷
        CheckMainRedDoc();

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EGUIWindow.UI_Arch)) {
            // 主題紅點判斷
            if (ArchUI.MenuSCRsys.mItemList.Count != 0) {
                ArchUI.MenuSCRsys.RefreshData();
            }

            // 任務單 刷新
            if (ArchUI.DownSCRsys.mItemList.Count != 0) {
                ArchUI.DownSCRsys.RefreshData();
            }
        }

        return total;
    }

    /// <summary>
    /// Recomputes ArchDot from the flags, combines it with AppDot, and pushes the result to
    /// HintSys, the achievement window's two tab buttons when the window is visible, and the main
    /// screen's achievement dot.
    /// </summary>
    private void CheckMainRedDoc()
    {
        // Both values are cleared first, so a dot that no longer applies is switched off.
        ArchDot = false;
        Singleton<HintSys>.Inst.showArchDot = false;

        var uiMain = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EGUIWindow.UI_Main) as UI002_Main;

        // 判斷 成就是否有可領取的獎勵 紅點值
        for (int i = 0; i < mArchObj.Count; i++) {
            // The flags are taken from GData's record for each ID, not from the copy held in
            // mArchObj.
            var data = Singleton<GData>.Inst.GetArchAI(mArchObj[i].ID);

            if (Singleton<GPlayerData>.Inst.CheckFlagAy(data.archFlag)) {
                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(data.addFlag)) {
                    ArchDot = true;
                    break;
                }
            }
        }

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EGUIWindow.UI_Arch)) {
            // Button 0 shows the achievement dot and button 1 the title dot.
            ArchUI.mAptBtnObj[0].Dot.gameObject.SetActive(ArchDot);

            // 判斷 稱號是否 有獎勵 紅點值
            ArchUI.mAptBtnObj[1].Dot.gameObject.SetActive(AppDot);
        }

        bool dot = false;

        if (ArchDot || AppDot) {
            dot = true;
        }

        Singleton<HintSys>.Inst.showArchDot = dot;
        Singleton<HintSys>.Inst.Refresh_G_RightDot();

        // 判斷 主介面 是否直接 顯示/ 隱藏 「成就紅點」
        uiMain.mArchDot.gameObject.SetActive(dot);
    }

    /// <summary>
    /// Picks the count-type row to scroll to. It is the first row that is achieved but not claimed;
    /// failing that, the first row not claimed; failing both, 0.
    /// </summary>
    public ushort CheckArchDownPos()
    {
        ArchDownPos = 0;
        bool check = false;

        for (byte i = 0; i < getArchCountList.Count; i++)
        {
            var data = Singleton<GData>.Inst.GetArchAI(getArchCountList[i].ID);

            if (Singleton<GPlayerData>.Inst.CheckFlagAy(data.archFlag))
            {
                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(data.addFlag))
                {
                    ArchDownPos = i;
                    check = true;
                    break;
                }
            }
        }

        // Fallback used when nothing is waiting to be claimed: the first row whose reward flag is
        // still unset.
        if (!check)
        {
            for (byte i = 0; i < getArchCountList.Count; i++)
            {
                var data = Singleton<GData>.Inst.GetArchAI(getArchCountList[i].ID);

                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(data.addFlag))
                {
                    ArchDownPos = i;
                    break;
                }
            }
        }

        return ArchDownPos;
    }

    /// <summary>取得稱號列表</summary>
    public List<sAppellation> GetTitleList(bool check)
    {
        // Builds a new list on each call. With check true it returns only the titles the player
        // owns; with check false it returns all of them. Either way it recounts checkAppCount.
        var list = new List<sAppellation>();

        checkAppCount = 0;

        for (int i = 0; i < mAppObj.Count; i++)
        {
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(mAppObj[i].appFlag))
            {
                checkAppCount++;
            }

            if (check)
            {
                if (Singleton<GPlayerData>.Inst.CheckFlagAy(mAppObj[i].appFlag))
                {
                    list.Add(mAppObj[i]);
                }
            }
            else
            {
                list.Add(mAppObj[i]);
            }
        }

        return list;
    }

    public void GetTitleID(sSceneMan man)
    {
        // Records the title shown for a scene character as the worn title.
        manTitleID = man.TitleID;
    }

    /// <summary>
    /// Resets per-session state. The per-condition lists, mArchObj, mAppObj, ArchDot and AppDot are
    /// left unchanged. getArchList is null until the next ConditionCheck or sibling call assigns it
    /// again.
    /// </summary>
    public void Clear()
    {
        getArchList = null;
        checkCount = 0;
        manTitleID = 0;
        checkWar = null;
        checkAppCount = 0;
        checkCount = 0;
        checkMenuStatus = null;
        classMax = 0;
        RoleSaveKindWord = 0;
        RoleSaveKindDWord = 0;
        RoleSaveKindCount = 0;
        checkLogin = false;
    }

    /// <summary>
    /// Looks up the achievement window component on first use and caches it. If the lookup gives
    /// null, it is tried again on the next access.
    /// </summary>
    public UI036_Arch ArchUI {
        get {
            if (mArchUI == null) {
                mArchUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int) EGUIWindow.UI_Arch) as UI036_Arch;
            }

            return mArchUI;
        }
    }

    /// <summary>
    /// One list per condition type, filled by GetArchCondition. ConditionCheck points getArchList
    /// at one of them.
    /// </summary>
    public System.Collections.Generic.List<sAchievement> getFlagList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getDynamicFlagList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getFriendList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getEquipList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getLvList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getFirstGroupList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getIsGroupList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getGroupLvList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getArenaPlacesList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getCoinBaseList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getFListList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getMapItemList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getMapList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getArchCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getRoleSaveList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getEquipGrowLvCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorColorCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorOfficerCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorRarityCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorLvCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorRankCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getEquipColorCountList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorCardList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getFightTotalList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getWarriorCardGroupList = new System.Collections.Generic.List<sAchievement>();
    public System.Collections.Generic.List<sAchievement> getEquipStartCountList = new System.Collections.Generic.List<sAchievement>();

    /// <summary>
    /// Sorts mArchObj into the per-condition lists, skipping entries whose OsVerion rules them out
    /// on this platform. It then refreshes the red dots. The lists are appended to, not cleared
    /// first.
    /// </summary>
    private void GetArchCondition()
    {
        var archTemp = new sAchievement();

        for (int i = 0; i < mArchObj.Count; i++)
        {
            // OsVerion 0 is always skipped and 1 is always kept. 2 is skipped when GAME_PLAYFORM
            // is 2, and 3 is skipped when it is 1. Any other value is kept.
            switch (mArchObj[i].OsVerion)
            {
                case 0:
                    continue;

                case 1:

                    break;

                case 2:
                    if (GConst.GAME_PLAYFORM == 2)
                    {
                        continue;
                    }

                    break;

                case 3:
                    if (GConst.GAME_PLAYFORM == 1)
                    {
                        continue;
                    }
                    break;

                default:
                    break;
            }

            // Each entry is fetched again from GData by ID, and that copy is what goes into the
            // lists.
            archTemp = Singleton<GData>.Inst.GetArchID(mArchObj[i].ID);

            // Entries whose condition matches no case, including None and the unnamed 27, are
            // dropped here.
            switch (archTemp.condition)
            {
                case (byte)EArchType.FlagCheck:
                    getFlagList.Add(archTemp);
                    break;

                case (byte)EArchType.DynamicFlagCheck:
                    getDynamicFlagList.Add(archTemp);
                    break;

                case (byte)EArchType.FriendCheck:
                    getFriendList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorCheck:
                    getWarriorList.Add(archTemp);
                    break;

                case (byte)EArchType.EquipCheck:
                    getEquipList.Add(archTemp);
                    break;

                case (byte)EArchType.LvCheck:
                    getLvList.Add(archTemp);
                    break;

                case (byte)EArchType.FirstGroupCheck:
                    getFirstGroupList.Add(archTemp);
                    break;

                case (byte)EArchType.isGroupCheck:
                    getIsGroupList.Add(archTemp);
                    break;

                case (byte)EArchType.GroupLvCheck:
                    getGroupLvList.Add(archTemp);
                    break;

                case (byte)EArchType.ArenaPlacesCheck:
                    getArenaPlacesList.Add(archTemp);
                    break;

                case (byte)EArchType.CoinBaseCheck:
                    getCoinBaseList.Add(archTemp);
                    break;

                case (byte)EArchType.FListCheck:
                    getFListList.Add(archTemp);
                    break;

                case (byte)EArchType.MapItemCheck:
                    getMapItemList.Add(archTemp);
                    break;

                case (byte)EArchType.MapCheck:
                    getMapList.Add(archTemp);
                    break;

                case (byte)EArchType.ArchCountCheck:
                    getArchCountList.Add(archTemp);
                    break;

                case (byte)EArchType.RoleSaveCheck:
                    getRoleSaveList.Add(archTemp);
                    break;

                case (byte)EArchType.EquipGrowLvCount:
                    getEquipGrowLvCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorColorCount:
                    getWarriorColorCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorOfficerCount:
                    getWarriorOfficerCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorRarityCount:
                    getWarriorRarityCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorLvCount:
                    getWarriorLvCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorRankCount:
                    getWarriorRankCountList.Add(archTemp);
                    break;

                case (byte)EArchType.EquipColorCount:
                    getEquipColorCountList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorCard:

                    getWarriorCardList.Add(archTemp);

                    break;

                case (byte)EArchType.FightTotal:
                    getFightTotalList.Add(archTemp);
                    break;

                case (byte)EArchType.WarriorCardGroup:

                    getWarriorCardGroupList.Add(archTemp);

                    break;

                case (byte)EArchType.EquipStartCount:
                    getEquipStartCountList.Add(archTemp);
                    break;

                default:
                    break;
            }
        }

        CheckMainRedDoc();
    }

    /// <summary>
    /// All titles, filled by Init with IDs 1 up to the size of the appellation table.
    /// </summary>
    public List<sAppellation> mAppObj = new List<sAppellation>();

    /// <summary>
    /// Fills mArchObj and mAppObj from GData, then builds the per-condition lists. mArchObj and
    /// mAppObj are cleared before filling, but the per-condition lists are not.
    /// </summary>
    protected override void Init()
    {
        // achievement
        mArchObj.Clear();

        for (int j = 0; j < ArchKind.Length; j++)
        {
            // The size of the achievement table only caps how many IDs a block may read. Blocks
            // normally end at the first missing ID.
            for (int i = 0; i < Singleton<GData>.Inst.AchievementAy.Count; i++)
            {
                var temp = Singleton<GData>.Inst.GetArchID((ushort)(ArchKind[j] + i));

                // True only on the last ArchKind entry at i == 0, so that block stops before
                // adding anything.
                if ((j == (ArchKind.Length - 1)) && ((ArchKind[j] + i) == ArchKind[j]))
                {
                    break;
                }

                // A zero ID means GData has no entry at this number, which ends the current block.
                if (temp.ID == 0)
                {
                    break;
                }

                mArchObj.Add(temp);
            }
        }

        // Appellation
        mAppObj.Clear();
        
        for (int i = 0; i < Singleton<GData>.Inst.AppellationAy.Count; i++)
        {
            mAppObj.Add(Singleton<GData>.Inst.GetAppAI((ushort)(i + 1)));
        }

        // This must run after mArchObj is filled, because it sorts mArchObj into the per-condition
        // lists.
        GetArchCondition();
    }
}
