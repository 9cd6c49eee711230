/*
 * Builds filtered and sorted lists of the player's warrior slots for the role, upgrade, formation
 * and building screens, opens the role dialogs, fills skill description text with numbers and
 * works out the hint dots for the current team. Each Update method clears the shared mWarriorList
 * and scans slots 0 to WarriorPossessionLimit-1 from GPlayerData. It keeps the slots that pass its
 * filters, then SetSort gives every entry its sort keys and BagCompare orders the entries by them.
 * GetWarriorDataIdx, GetIdxByWarIdx and the count getters read whatever list the last Update call
 * built, so a screen must rebuild the list before it reads from it. Skill-inheritance candidates
 * are kept apart in mWarriorOfferList, which has its own key set. The simple role dialog is opened
 * through fields (ID, data, close callback, open mode) that the dialog later reads back through
 * GetSimpleWarID, GetSimpleDetailData and SimRoleUICallBack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public partial class WarriorSys : Singleton<WarriorSys>
{
    /// <summary>
    /// Rarity filter used by the Update methods: GREEN to RED are matched against warType.Rarity 0
    /// to 4. All, and any value a switch has no case for, lets every warrior through, because
    /// default shares the All branch.
    /// </summary>
    public enum ShowAptKind : int
    {
        All = 0,
        GREEN = 1,
        BLUE = 2,
        PURPLE = 3,
        GOLD = 4,
        RED = 5,
    }
    /// <summary>
    /// Status filter: NoUse keeps only warriors whose State is 0; All applies no status test.
    /// </summary>
    public enum ShowKind : int
    {
        All = 0,
        NoUse = 1,   //不在隊伍和步隊内
    }

    /// <summary>
    /// NoPlayer leaves out slot 0, the slot IsPlayer treats as the player's own body; Normal keeps
    /// it.
    /// </summary>
    public enum OutListKind : int
    {
        Normal = 0,
        NoPlayer = 1,
    }

    /// <summary>
    /// One list entry: the warrior's slot index plus its sort keys. Because SortElement is a List
    /// reference, code that reads an entry through the list indexer (a struct copy) can still clear
    /// and fill the keys stored in the entry.
    /// </summary>
    public struct WarriorData
    {
        public byte Index;
        public List<SortUnit> SortElement;
    }

    /// <summary>
    /// One sort key. IsUpSort true orders by ascending Value, false by descending Value.
    /// </summary>
    public struct SortUnit
    {
        public int Value;
        public bool IsUpSort;
    }

    /// <summary>
    /// Orders WarriorData entries by their SortElement keys, compared one after another.
    /// </summary>
    public class BagCompare : IComparer<WarriorData>
    {
        public BagCompare()
        {

        }

        /// <summary>
        /// Walks the keys of both entries up to the shorter key count, and the first key whose
        /// values differ decides the result. If both lists are null-free and every compared key is
        /// equal, or either list is null, it returns 0. List.Sort is not stable, so such ties can
        /// come out in any order. Example: a = [1 asc, 3 asc], b = [1 asc, 0 asc]. The first keys
        /// tie, the second gives 3 &gt; 0 in ascending order, so the result is 1 and a is placed
        /// after b.
        /// </summary>
        public int Compare(WarriorData a, WarriorData b)
        {
            int iAns = 0;
            int iRun = 0;

            if (a.SortElement == null || b.SortElement == null)
            {
                return iAns;
            }

            if (a.SortElement.Count < b.SortElement.Count)
            {
                iRun = a.SortElement.Count;
            }
            else
            {
                iRun = b.SortElement.Count;
            }

            for (int i = 0; i < iRun; i++)
            {
                // When the two entries disagree on the direction of this key, the comparison falls
                // back to ascending order.
                bool SortUp = true;
                if (a.SortElement[i].IsUpSort == b.SortElement[i].IsUpSort)
                {
                    SortUp = a.SortElement[i].IsUpSort;
                }

                if (a.SortElement[i].Value > b.SortElement[i].Value)
                {
                    if (SortUp == true)
                    {
                        return 1;
                    }
                    else if (SortUp == false)
                    {
                        return -1;
                    }
                }
                else if (a.SortElement[i].Value < b.SortElement[i].Value)
                {
                    if (SortUp == true)
                    {
                        return -1;
                    }
                    else if (SortUp == false)
                    {
                        return 1;
                    }
                }
            }
            return iAns;
        }
    }

    #region delegate
    /// <summary>
    /// Signature of the callback run when the simple role dialog closes; the callback is kept in
    /// mCloseSimRoleUIFun.
    /// </summary>
    public delegate void CloseSimRoleUICallBack();
    public UnityAction CilckWarriorEvent;
    #endregion

    //---- 職官  ----
    [HideInInspector]
    private UI015_RoleInfo mRoleInfoUI;
    /// <summary>
    /// Fetches the Role_Info dialog component from UGUIManager the first time it is needed and
    /// caches it. While the lookup gives null (the dialog is missing, or the `as` cast fails),
    /// every access tries the lookup again.
    /// </summary>
    public UI015_RoleInfo RoleInfoUI
    {
        get
        {
            if (mRoleInfoUI == null)
            {
                mRoleInfoUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.Role_Info) as UI015_RoleInfo;
            }
            return mRoleInfoUI;
        }
    }

    /// <summary>
    /// Slot of the skill being levelled. GetSkillDot applies fake levels only to this slot, and
    /// GetNowUseItem adds up the costs of this skill.
    /// </summary>
    private byte mNowUpSkillIdx; //目前選定升級的技能

    /// <summary>
    /// 目前選定升級的技能
    /// </summary>
    public byte NowUpSkillIdx
    {
        get { return mNowUpSkillIdx; }
        set { mNowUpSkillIdx = value; }
    }

    /// <summary>
    /// Four material positions, each holding a warrior slot index. SetRankUP writes them,
    /// UpdateWarriorList(byte) leaves out slots already placed here, and GetWarriorRankUpResult
    /// counts a position as filled when it is not 255.
    /// </summary>
    public byte[] ManPack = new byte[4];
    public byte mLastRoleListSelect;

    [HideInInspector]
    private UI016_RoleList mRoleListUI;
    /// <summary>
    /// Same lazy lookup and cache as RoleInfoUI, for the Role_List dialog. The second null test
    /// returns the same null the field already holds.
    /// </summary>
    public UI016_RoleList RoleListUI
    {
        get
        {
            if (mRoleListUI == null)
            {
                mRoleListUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.Role_List) as UI016_RoleList;
            }
            if (mRoleListUI == null)
            {
                return null;
            }
            return mRoleListUI;
        }
    }


    [HideInInspector]
    private UI018_WarriorMulti mWarriorMulti;
    /// <summary>
    /// Lazy lookup and cache of the WarriorMulti dialog, in the same way as RoleListUI.
    /// </summary>
    public UI018_WarriorMulti MultiWarrior
    {
        get
        {
            if (mWarriorMulti == null)
            {
                mWarriorMulti = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.WarriorMulti) as UI018_WarriorMulti;

            }
            if (mWarriorMulti == null)
            {
                return null;
            }
            return mWarriorMulti;
        }
    }

    [HideInInspector]
    public UI033_OfficeTalent mOffTalentUI;
    /// <summary>
    /// Lazy lookup of the OfficeTalent dialog. Its backing field is public, so other code can also
    /// assign it directly.
    /// </summary>
    public UI033_OfficeTalent OffTalentUI
    {
        get
        {
            if (mOffTalentUI == null)
            {
                mOffTalentUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.OfficeTalent) as UI033_OfficeTalent;
            }
            return mOffTalentUI;
        }
    }

    [HideInInspector]
    private UI002_Main mMainUI;
    /// <summary>
    /// Lazy lookup and cache of the Main dialog component.
    /// </summary>
    public UI002_Main MainUI
    {
        get
        {
            if (mMainUI == null)
            {
                mMainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.Main) as UI002_Main;
            }
            return mMainUI;
        }
    }

    //人心升階位置
    public byte ManPackPos;

    //人心升階的花費基值
    public uint WarriorLvUPCost;

    /// <summary>
    /// Shared result list, rebuilt by each Update method. Positions in it are display positions,
    /// and Index holds the real warrior slot.
    /// </summary>
    private List<WarriorData> mWarriorList = new List<WarriorData>();

    //目前詳細武將介面的武將編號
    private byte mNowManIdx;
    //目前武將清單介面的武將編號
    private byte mNowRoleListIdx;

    //是否更新武將清單
    private bool mUpdateRoleListFlag;
    /// <summary>
    /// Stores the warrior slot that the Role_Info page shows; GetRoleInfoNowIdx returns it.
    /// </summary>
    public void SetNowRoleIdx(byte manIdx)
    {
        mNowManIdx = manIdx;
    }

    public byte GetRoleInfoNowIdx()
    {
        return mNowManIdx;
    }

    //---  排序武將清單，判斷武將是否被選到過  ---
    public byte[] GetAllWarriorList(ShowAptKind kind = ShowAptKind.All, ShowKind kind2 = ShowKind.All, OutListKind kind3 = OutListKind.Normal)
    {
        // Rebuilds the list with the given filters, then copies out the slot indexes in sorted
        // order. Example: if sorting leaves entries for slots 0, 7 and 3, the result is [0, 7, 3].
        UpdateWarriorList(kind, kind2, kind3);
        byte[] iAns = new byte[mWarriorList.Count];
        for (var i = 0; i < mWarriorList.Count; i++)
        {
            iAns[i] = mWarriorList[i].Index;
        }
        return iAns;
    }


    /// <summary>
    /// 提供外部使用
    /// 用來取得目前擁有的武將的數量
    /// </summary>
    /// <returns></returns>
    public int GetWariiorNum(ushort id, ShowKind kind = ShowKind.All)
    {
        // Counts occupied slots whose template ID equals id. The bound is GetWarriorLength rather
        // than WarriorPossessionLimit. With NoUse, only warriors whose State is 0 are counted, and
        // a warrior can count itself: GetWarriorStarUpDot passes a warrior's own ID, so that
        // warrior is included when its State is 0.
        var iAns = 0;
        for (byte i = 0; i < GPlayerData.Inst.GetWarriorLength(); i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;
            if (kind == ShowKind.NoUse)
            {
                if (man.ID == id && man.State == 0)
                {
                    iAns++;
                }
            }
            else
            {
                if (man.ID == id)
                {
                    iAns++;
                }
            }
        }
        return iAns;
    }

    /// <summary>
    /// 提供外部取得目前武將清單的數量
    /// </summary>
    /// <returns></returns>
    public int GetWariiorNum()
    {
        // Size of the last built mWarriorList; the list is created where it is declared.
        if (this.mWarriorList == null)
        {
            return 0;
        }
        return this.mWarriorList.Count;
    }

    //---提供外部取得武將清單裡的實際索引值
    public byte GetWarriorDataIdx(UInt16 idx)
    {
        // Maps a display position to a warrior slot. Out-of-range positions give 255, so callers
        // must test for 255 before they use the slot.
        if (idx >= mWarriorList.Count)
        {
            return 255;
        }
        else
        {
            return mWarriorList[idx].Index;
        }
    }

    //---提供外部取得武將清單裡的武將的目前索引值
    public int GetIdxByWarIdx(UInt16 idx)
    {
        // Reverse lookup from warrior slot to display position. A slot that is not in the list
        // also gives 0, the same value as a match at the first position.
        int iAns = 0;
        for (int i = 0; i < mWarriorList.Count; i++)
        {
            if (mWarriorList[i].Index == idx)
            {
                return i;
            }
        }
        return iAns;
    }

    //---提供外部取得武將清單數量
    public int GetWarriorDataCount()
    {
        // Same result as GetWariiorNum() with no arguments.
        if (mWarriorList != null)
        {
            return this.mWarriorList.Count;
        }
        else
        {
            return 0;
        }
    }

    //---提供外部 目前武將編號
    public byte NowRoleListIdx
    {
        // Warrior slot currently chosen on the role list screen, stored for other code to read and
        // write.
        get { return mNowRoleListIdx; }
        set { mNowRoleListIdx = value; }
    }

    //---提供外部 是否更新武將清單
    public bool UpdateRoleListFlag
    {
        get { return mUpdateRoleListFlag; }
        set { mUpdateRoleListFlag = value; }
    }

    /// <summary>
    /// 開啟武將介面
    /// </summary>
    /// <param name="widx">武將編號</param>
    public void OpenWarriorUI(byte widx)
    {
        // An empty slot (ID 0) does nothing. The index is stored before NextPage so that the
        // Role_Info page reads the right warrior. This method does not rebuild mWarriorList,
        // unlike OpenRoleInfoUI, so it relies on a list that is already built.
        sSaveMan man = GPlayerData.Inst.GetWarrior(widx);
        if (man.ID == 0) return;

        SetNowRoleIdx(widx);
        MultimediaSys.Inst.PlayWarriorTalking(man.ID, 0);
        MonoSingleton<UGUIManager>.Inst.NextPage(DialogType.Role_Info);
    }

    //---- 魯肅簡便版職官  ----

    public enum eOpenKind : int
    {
        OpenUI = 0,
        NextPage = 1,
    }

    /// <summary>
    /// Warrior template ID set by the ID-based openers and returned by GetSimpleWarID. The
    /// data-based opener does not change it.
    /// </summary>
    private ushort mSimpleWarID;

    /// <summary>
    /// Data handed straight to the dialog by the data-based opener and returned by
    /// GetSimpleDetailData. The ID-based openers leave these fields as they were.
    /// </summary>
    private sSaveMan mSimpleMan;
    private sManTemp mSimpleManTemp;
    private sSaveItem[] mSimpleEquipAy;

    public sEquipDot[] mEquipDotList;

    /// <summary>
    /// Open mode of the last simple role dialog; every opener sets it.
    /// </summary>
    public eOpenKind OpenKind = eOpenKind.OpenUI;

    /// <summary>
    /// True only after OpenNotMoneySimpleRoleUI; every other opener resets it to false.
    /// </summary>
    public bool mNotMoneyOpen;
    /// <summary>
    /// 開啟魯肅簡便版職官
    /// </summary>
    /// <param name="warID">武將ID</param>
    public void OpenSimpleRoleUI(ushort warID, eOpenKind openKind, CloseSimRoleUICallBack calBack = null)
    {
        // The callback is replaced on every open, so passing null clears any earlier callback and
        // SimRoleUICallBack then does nothing.
        mCloseSimRoleUIFun = calBack;
        mSimpleWarID = warID;
        OpenKind = openKind;
        mNotMoneyOpen = false;
        if (OpenKind == eOpenKind.OpenUI)
        {
            // OpenUI and NextPage both receive the extra argument 0 here.
            MonoSingleton<UGUIManager>.Inst.OpenUI(DialogType.Role_Simple, 0);
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(DialogType.Role_Simple, 0);
        }
    }

    /// <summary>
    /// 開啟魯肅簡便版職官
    /// </summary>
    /// <param name="warID">武將ID</param>
    public void OpenSimpleRoleUI(ushort warID, CloseSimRoleUICallBack calBack = null)
    {
        // Same as the overload above, but it always opens through OpenUI.
        mCloseSimRoleUIFun = calBack;
        mSimpleWarID = warID;
        OpenKind = eOpenKind.OpenUI;
        mNotMoneyOpen = false;
        MonoSingleton<UGUIManager>.Inst.OpenUI(DialogType.Role_Simple, 0);
    }

    /// <summary>
    /// 開啟魯肅簡便版職官,資料直接帶入
    /// </summary>
    /// <param name="warInfo"></param>
    /// <param name="openKind"></param>
    public void OpenSimpleRoleUI(sWarShowInfo warInfo, eOpenKind openKind = eOpenKind.OpenUI, CloseSimRoleUICallBack calBack = null)
    {
        // Stores the callback here because the data overload it calls does not touch
        // mCloseSimRoleUIFun. mSimpleWarID keeps whatever value an earlier open left.
        mCloseSimRoleUIFun = calBack;
        OpenSimpleRoleUI(warInfo.SaveMan, warInfo.ManTemp, warInfo.EquipAy, eOpenKind.OpenUI);
    }

    /// <summary>
    /// 開啟魯肅簡便版職官,視野跟死活都不判斷
    /// </summary>
    /// <param name="man"></param>
    /// <param name="manTemp"></param>
    /// <param name="equipAy"></param>
    /// <param name="openKind"></param>
    public void OpenSimpleRoleUI(sSaveMan man, sManTemp manTemp, sSaveItem[] equipAy, eOpenKind openKind = eOpenKind.OpenUI)
    {
        // Keeps the given data for GetSimpleDetailData to return. It opens with the extra
        // arguments 1, 0, where the ID-based openers pass 0.
        OpenKind = openKind;
        mSimpleMan = man;
        mSimpleManTemp = manTemp;
        mSimpleEquipAy = equipAy;
        mNotMoneyOpen = false;
        MonoSingleton<UGUIManager>.Inst.OpenUI(DialogType.Role_Simple, 1, 0);
    }


    /// <summary>
    /// 開啟魯肅簡便版職官 無錢不會開啟按鈕
    /// </summary>
    /// <param name="warID">武將ID</param>
    public void OpenNotMoneySimpleRoleUI(ushort warID, CloseSimRoleUICallBack calBack = null)
    {
        // Same setup as the ID-based OpenUI path, but it sets mNotMoneyOpen so the dialog can tell
        // this mode apart.
        mCloseSimRoleUIFun = calBack;
        mSimpleWarID = warID;
        OpenKind = eOpenKind.OpenUI;
        mNotMoneyOpen = true;
        MonoSingleton<UGUIManager>.Inst.OpenUI(DialogType.Role_Simple, 0);
    }
    /// <summary>
    /// Close callback kept by the openers and run by SimRoleUICallBack.
    /// </summary>
    public CloseSimRoleUICallBack mCloseSimRoleUIFun;
    /// <summary>
    /// 外部呼叫
    /// 處理魯肅離開頁面時通知外部Delegate
    /// </summary>
    public void SimRoleUICallBack()
    {
        // Runs the stored callback if there is one. The field is not cleared afterwards, so
        // calling this again runs the same callback again.
        if (mCloseSimRoleUIFun != null)
        {
            mCloseSimRoleUIFun();
        }
    }

    /// <summary>
    /// 武將ID
    /// </summary>
    /// <returns></returns>
    public ushort GetSimpleWarID()
    {
        // Template ID given to the last ID-based opener.
        return mSimpleWarID;
    }

    /// <summary>
    /// Copies the three stored values into the caller's variables. The equipment array is handed
    /// back as the same array reference that was stored.
    /// </summary>
    public void GetSimpleDetailData(ref sSaveMan man, ref sManTemp manTemp, ref sSaveItem[] equipAy)
    {
        man = mSimpleMan;
        manTemp = mSimpleManTemp;
        equipAy = mSimpleEquipAy;
    }

    //--- 因為開啟武將職官之前需要先建立排序清單 ，因此新增此函式
    public void OpenRoleInfoUI(byte idx)
    {
        // Empty slots (ID 0) are ignored. The list is rebuilt with the default filters (all
        // rarities, all states, player included) before the page opens.
        sSaveMan man = GPlayerData.Inst.GetWarrior(idx);

        if (man.ID == 0) return;


        SetNowRoleIdx(idx);
        MultimediaSys.Inst.PlayWarriorTalking(man.ID, 0);

        UpdateWarriorList();
        MonoSingleton<UGUIManager>.Inst.NextPage(DialogType.Role_Info);
    }

    /// <summary>
    /// 刪除已經使用被消耗掉的武将
    /// </summary>
    /// <param name="manIdx"> 被消耗掉的武將編號</param>
    public void DelWarrior(byte manIdx)
    {
        // Removes the entry for the given slot without sorting again, so the other entries keep
        // their order. Each build adds a slot at most once, so at most one entry matches.
        for (int i = 0; i < mWarriorList.Count; i++)
        {
            if (mWarriorList[i].Index == manIdx)
            {
                mWarriorList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 設定將哪個武將放置階位升階
    /// </summary>
    /// <param name="manIdx">武將編號</param>
    public void SetRankUP(byte manIdx, byte pos)
    {
        // WarriorSys.Inst is this same singleton object. pos must be below 4, the length of
        // ManPack. The WarriorUpgrade component is used without a null test, so it has to exist
        // when this is called. Only the Office or Star sub-view that matches the dialog's current
        // UIState is told about the selection.
        WarriorSys.Inst.ManPack[pos] = manIdx;
        WarriorSys.Inst.ManPackPos = pos;

        //--- 各界面之顯示 ---
        UI022_WarriorUpgrade iUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(DialogType.WarriorUpgrade) as UI022_WarriorUpgrade;
        if (iUI.UIState == UI022_WarriorUpgrade.eUIType.Office)
        {
            iUI.mWarriorOffice.SetWarriorSelect(manIdx);
        }

        if (iUI.UIState == UI022_WarriorUpgrade.eUIType.Star)
        {
            iUI.mWarriorStarUI.SetWarriorSelect(manIdx);
        }
    }

    //---- 取得並排序武將清單  ----

    /// <summary>
    /// 判斷是否為本體IDX，如果為本體IDX則武將清單不判斷
    /// </summary>
    public void UpdateWarriorList(ShowAptKind kind = ShowAptKind.All, ShowKind kind2 = ShowKind.All, OutListKind kind3 = OutListKind.Normal, bool aptUP = false)
    {
        // Steps run in a fixed order: clear the list, scan and filter the slots, build the sort
        // keys, then sort. Sorting before the keys exist would compare every entry as equal,
        // because Compare returns 0 when no keys are compared.
        mWarriorList.Clear();

        // Slot indexes run from 0 to WarriorPossessionLimit-1 and are stored as bytes.
        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();
            // The entry is created before the filters run; entries that are skipped are simply
            // dropped.
            if (kind3 == OutListKind.NoPlayer && i == 0) continue;
            switch (kind2)
            {
                case ShowKind.All:
                    break;
                case ShowKind.NoUse:
                    // In C#, continue inside a switch that sits in a loop moves on to the next
                    // slot of the for loop.
                    if (man.State != 0) continue;
                    break;
                default:
                    break;
            }

            switch (kind)
            {
                default:
                case ShowAptKind.All:
                    mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GREEN:
                    if (warType.Rarity == 0)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.BLUE:
                    if (warType.Rarity == 1)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.PURPLE:
                    if (warType.Rarity == 2)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GOLD:
                    if (warType.Rarity == 3)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.RED:
                    if (warType.Rarity == 4)
                        mWarriorList.Add(iWarriorData);
                    break;
            }
        }

        //--- 排序 ---
        SetSort(aptUP);

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        // Sorts with the keys that SetSort built from BaseSort.
        mWarriorList.Sort(comp);
    }

    /// <summary>
    /// 1.判斷是否為本體IDX，如果為本體IDX則武將清單不判斷
    /// 2.判斷是否為內政建設武將游標的邊緣
    /// </summary>
    public void UpdateInternalAffairsBuildWarriorList(byte nation, byte job,
         ShowAptKind kind = ShowAptKind.All, ShowKind kind2 = ShowKind.All, OutListKind kind3 = OutListKind.Normal, bool aptUP = false)
    {
        // Same pipeline as UpdateWarriorList, with extra filters for the building screen. Nation
        // 255 and job 0 mean no filter, and warriors that InternalAffairsSys reports as already
        // used by a building are left out.
        mWarriorList.Clear();

        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();
            if (kind3 == OutListKind.NoPlayer && i == 0) continue;

            switch (kind2)
            {
                case ShowKind.All:
                    break;
                case ShowKind.NoUse:
                    if (man.State != 0) continue;
                    break;
                default:
                    break;
            }

            //篩選國籍
            if (nation != 255)
            {
                // A warrior is kept only when its template Nation equals the requested nation.
                if (warType.Nation != nation) continue;
            }

            //篩選建築
            if (job != 0)
            {
                // A warrior is kept only when its template Job equals the requested job.
                if (warType.Job != job)
                    continue;
            }

            //該武將是不是已經在其他建築內被選擇
            if (InternalAffairsSys.Inst.CheckTheSameGroupWarriorInAllBuild(man.ID) == true)
            {
                // The test is passed the template ID, so any copy of the same warrior is left out
                // once one copy is placed in a building.
                continue;
            }

            switch (kind)
            {
                default:
                case ShowAptKind.All:
                    mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GREEN:
                    if (warType.Rarity == 0)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.BLUE:
                    if (warType.Rarity == 1)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.PURPLE:
                    if (warType.Rarity == 2)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GOLD:
                    if (warType.Rarity == 3)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.RED:
                    if (warType.Rarity == 4)
                        mWarriorList.Add(iWarriorData);
                    break;
            }
        }

        //--- 排序 ---
        SetSort(aptUP);

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }


    public void UpdateWarriorList(byte warIdx, ShowAptKind kind = ShowAptKind.All)
    {
        // Builds the candidate list of material warriors for the warrior in warIdx. Each candidate
        // must share its template ID, have State 0, not be the warrior itself and not already sit
        // in ManPack. There is no RED case here, so RED falls to default and lets all rarities
        // through. The sort uses SetSort's default directions.
        mWarriorList.Clear();

        sSaveMan mans = GPlayerData.Inst.GetWarrior(warIdx);
        var warID = mans.ID;

        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);

            if (i == warIdx) continue;
            if (man.ID == 0) continue;
            if (man.ID != warID) continue;
            if (man.State != 0) continue;

            bool haveIn = false;
            // Checks all four ManPack positions against this slot.
            for (byte j = 0; j < 4; j++)
            {
                if (i == ManPack[j])
                {
                    haveIn = true;
                }
            }
            if (haveIn) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();

            switch (kind)
            {
                default:
                case ShowAptKind.All:
                    mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GREEN:
                    if (warType.Rarity == 0)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.BLUE:
                    if (warType.Rarity == 1)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.PURPLE:
                    if (warType.Rarity == 2)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GOLD:
                    if (warType.Rarity == 3)
                        mWarriorList.Add(iWarriorData);
                    break;
            }
        }

        //--- 排序 ---
        SetSort();

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }
    /// <summary>
    /// 使用在武將升級的武將使用清单
    /// </summary>
    public void UpdateWarriorLvUpList()
    {
        // Lists the warriors that can feed a level-up. Slot 0, slots without template data
        // (GetWarriorData returns ID 0) and warriors whose level is not below slot 0's level are
        // left out. Example: if the player is level 30, a level 30 warrior is excluded and a level
        // 29 warrior is listed. SetSort(false, true) sorts level in ascending order.
        mWarriorList.Clear();

        //--- 取得本體等級，只列出等級低於本體的武將 ---
        var playerLv = GPlayerData.Inst.GetWarrior(0).Level.Lv;

        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);

            if (man.ID == 0) continue;
            if (i == 0) continue;
            if (man.Level.Lv >= playerLv) continue;
            if (GData.Inst.GetWarriorData(man.ID).ID == 0) continue;

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();

            mWarriorList.Add(iWarriorData);
        }

        //--- 排序 ---
        SetSort(false, true);

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }


    public void UpdateWarriorArmsList(ShowAptKind kind = ShowAptKind.All, byte ArmsKind = 255, bool checkState = true)
    {
        // Lists warriors for the arms screen, leaving out slot 0. checkState true keeps only State
        // 0, false also keeps State 1. ArmsKind 255 means no arms filter. RED has no case here and
        // falls to default, so every rarity is kept.
        mWarriorList.Clear();


        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();

            // Slot 0 is left out before the state and arms tests.
            if (i == 0) continue;
            if (checkState)
            {
                if (man.State != 0) continue;
            }
            else
            {
                if (man.State != 0 && man.State != 1) continue;
            }

            //篩選兵種
            if (ArmsKind != 255)
            {
                // The warrior is kept only when its template Arms equals ArmsKind.
                if (warType.Arms != ArmsKind)
                    continue;
            }

            switch (kind)
            {
                default:
                case ShowAptKind.All:
                    mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GREEN:
                    if (warType.Rarity == 0)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.BLUE:
                    if (warType.Rarity == 1)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.PURPLE:
                    if (warType.Rarity == 2)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GOLD:
                    if (warType.Rarity == 3)
                        mWarriorList.Add(iWarriorData);
                    break;
            }
        }

        //--- 排序 ---
        SetSort();

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }

    /// <summary>
    /// 使用在武将寻访的武将排序
    /// </summary>
    /// <param name="kind">篩選稀有度</param>
    /// <param name="val">值</param>
    /// <param name="checkState">是否检查武将状态</param>
    public void UpdateWarriorSpList(byte kind, int val, bool checkState = true)
    {
        // kind chooses which template field is compared with val: 0 Nation, 1 Sex, 2 JobKind, 3
        // Job. Any other kind adds every warrior that passes the slot and state tests. Slot 0 is
        // left out, and checkState works as it does in UpdateWarriorArmsList.
        mWarriorList.Clear();
        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();

            if (i == 0) continue;

            if (checkState)
            {
                if (man.State != 0) continue;
            }
            else
            {
                if (man.State != 0 && man.State != 1) continue;
            }

            switch (kind)
            {
                case 0:
                    if (warType.Nation != val)
                        continue;
                    break;
                case 1:
                    if (warType.Sex != val)
                        continue;
                    break;
                case 2:
                    if (warType.JobKind != val)
                        continue;
                    break;
                case 3:
                    if (warType.Job != val)
                        continue;
                    break;

            }
            mWarriorList.Add(iWarriorData);
        }
        //--- 排序 ---
        SetSort();

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }

    public void UpdateWarriorForWarAyList(ushort[] warIDAy)
    {
        // Keeps warriors (slot 0 excluded, State 0 or 1) whose template ID appears in warIDAy. The
        // list is cleared first, so a null array leaves it empty, and the breaking inner loop adds
        // each slot at most once.
        mWarriorList.Clear();
        if (warIDAy == null)
        {
            return;
        }
        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();

            if (i == 0) continue;
            if (man.State != 0 && man.State != 1) continue;

            for (int j = 0; j < warIDAy.Length; j++)
            {
                if (warIDAy[j] == warType.ID)
                {
                    mWarriorList.Add(iWarriorData);
                    break;
                }
            }
        }
        //--- 排序 ---
        SetSort();

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }

    public void UpdateEvoWarriorList(ShowAptKind kind = ShowAptKind.All, ShowKind kind2 = ShowKind.All, OutListKind kind3 = OutListKind.Normal, bool aptUP = false)
    {
        // Lists warriors that can evolve. A warrior needs level 60 or more, Rank at least
        // GConst.MAX_RANK_LV, and a template EvoOpenKind other than 0. These tests come first so
        // that slots failing them are not looked up further.
        mWarriorList.Clear();

        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            sSaveMan man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0) continue;
            if (man.Level.Lv < 60) continue;
            if (man.Rank < GConst.MAX_RANK_LV) continue;

            sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

            WarriorData iWarriorData;
            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();
            if (kind3 == OutListKind.NoPlayer && i == 0) continue;
            switch (kind2)
            {
                case ShowKind.All:
                    break;
                case ShowKind.NoUse:
                    if (man.State != 0) continue;
                    break;
                default:
                    break;
            }
            // This test runs after the NoPlayer and status filters and before the rarity filter.
            if (warType.EvoOpenKind == 0) continue;

            switch (kind)
            {
                default:
                case ShowAptKind.All:
                    mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GREEN:
                    if (warType.Rarity == 0)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.BLUE:
                    if (warType.Rarity == 1)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.PURPLE:
                    if (warType.Rarity == 2)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.GOLD:
                    if (warType.Rarity == 3)
                        mWarriorList.Add(iWarriorData);
                    break;
                case ShowAptKind.RED:
                    if (warType.Rarity == 4)
                        mWarriorList.Add(iWarriorData);
                    break;
            }
        }
        //--- 排序 ---
        SetSort(aptUP);

        //--- 真正依照順序寫入 ---
        BagCompare comp = new BagCompare();
        mWarriorList.Sort(comp);
    }

    //---- 武將繼承資料的後選者清單 ----
    private List<WarriorData> mWarriorOfferList = new List<WarriorData>();
    /// <summary>
    /// Maps a position in the offer list to a warrior slot, giving 255 when the position is out of
    /// range.
    /// </summary>
    public byte GetWarriorOfferDataIdx(UInt16 idx)
    {
        if (idx >= mWarriorOfferList.Count)
        {
            return 255;
        }
        else
        {
            return this.mWarriorOfferList[idx].Index;
        }
    }

    public int GetIdxByWarOfferIdx(UInt16 idx)
    {
        // Unlike GetIdxByWarIdx, this gives -1 when no entry holds the slot.
        int iAns = -1;
        for (int i = 0; i < mWarriorOfferList.Count; i++)
        {
            if (mWarriorOfferList[i].Index == idx)
            {
                return i;
            }
        }
        return iAns;
    }


    //---提供外部取得武將清單數量
    public int GetWarriorOfferDtatCount()
    {
        // Size of the last offer list built by UpdateInheritOfferList.
        if (this.mWarriorOfferList != null)
        {
            return this.mWarriorOfferList.Count;
        }
        else
        {
            return 0;
        }
    }

    public void UpdateInheritOfferList(byte ManIdx, byte SkillIdx)
    {
        // Lists the warriors that could pass the skill in slot SkillIdx on to the warrior in
        // ManIdx. SkillIdx must be a valid index into SkillAy for the target and for every
        // occupied slot scanned. Only mWarriorOfferList is rebuilt, so mWarriorList is left
        // untouched.
        mWarriorOfferList.Clear();

        //--判斷自己技能IDX 
        sSaveMan man = GPlayerData.Inst.GetWarrior(ManIdx);

        sSkillType skillType;
        skillType = new sSkillType();
        skillType = GData.Inst.GetSkillData(man.SkillAy[SkillIdx].Id);

        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            if (i == ManIdx) continue;
            sSaveMan Offman = GPlayerData.Inst.GetWarrior(i);
            if (Offman.ID == 0) continue;

            WarriorData iWarriorData;

            iWarriorData = new WarriorData();

            iWarriorData.Index = i;
            iWarriorData.SortElement = new List<SortUnit>();


            // A candidate must have State 0. Its skill in the same slot must share the target
            // skill's UseType, must not be Kind 2, must have a positive InheritRate and must
            // differ from the target skill. The target warrior's level must also be at least the
            // candidate's skill level.
            if (Offman.State == 0)
            {
                sSkillType offSkillType;
                offSkillType = new sSkillType();
                offSkillType = GData.Inst.GetSkillData(Offman.SkillAy[SkillIdx].Id);

                //技能使用方式相等且可繼承 且不是限定技能
                if (skillType.UseType == offSkillType.UseType)
                {
                    if (CheckSpSkill(offSkillType) == false && offSkillType.InheritRate > 0)
                    {
                        // This compares the target warrior's level with the level of the
                        // candidate's skill, not with the target's own skill level.
                        if (man.Level.Lv >= Offman.SkillAy[SkillIdx].Lv)
                        {
                            if (skillType.ID != offSkillType.ID)
                            {
                                mWarriorOfferList.Add(iWarriorData);
                            }
                        }
                    }
                }
            }
        }

        // The keys must be built before sorting, in the same way as for mWarriorList.
        SetOfferSort();


        BagCompare comp = new BagCompare();
        mWarriorOfferList.Sort(comp);



    }

    /// <summary>
    /// Clears and rebuilds the keys of every offer entry through BaseOfferSort.
    /// </summary>
    private void SetOfferSort()
    {
        for (int i = 0; i < mWarriorOfferList.Count; i++)
        {
            mWarriorOfferList[i].SortElement.Clear();
            BaseOfferSort(mWarriorOfferList[i].Index, i);
        }
    }

    /// <summary>
    /// Keys in priority order: rarity descending, level ascending, rank descending, template ID
    /// ascending. Example: two candidates of equal rarity at levels 10 and 25 put the level 10 one
    /// first. An empty slot gets no keys, and such an entry compares equal to every other.
    /// </summary>
    private void BaseOfferSort(byte manIdx, int i)
    {
        sSaveMan man = GPlayerData.Inst.GetWarrior(manIdx);
        if (man.ID <= 0) return;

        sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

        mWarriorOfferList[i].SortElement.Add(AddSortUnit(warType.Rarity, false));
        mWarriorOfferList[i].SortElement.Add(AddSortUnit(man.Level.Lv, true));
        mWarriorOfferList[i].SortElement.Add(AddSortUnit(man.Rank, false));
        mWarriorOfferList[i].SortElement.Add(AddSortUnit(warType.ID, true));

    }




    //---- 通知主畫面 ，武將頁面有新事項 ----

    public void UpdateWarriorDot()
    {
    }

    //是否擁有該群組的武將
    public bool CheckHaveWarriorGroup(ushort group)
    {
        // Returns true at the first occupied slot whose template Group equals group, and false
        // when none does.
        sSaveMan man;
        man = new sSaveMan();
        sWarriorType warType;
        warType = new sWarriorType();
        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0)
            {
                continue;
            }
            warType = GData.Inst.GetWarriorData(man.ID);
            if (warType.Group == group)
            {
                return true;
            }

        }
        return false;
    }

    //是否擁有該ID的武將
    public bool CheckHaveWarriorID(ushort warID)
    {
        // Compares the ID read from the template data with warID. Empty slots are skipped.
        sSaveMan man;
        man = new sSaveMan();
        sWarriorType warType;
        warType = new sWarriorType();
        for (byte i = 0; i < GPlayerData.Inst.WarriorPossessionLimit; i++)
        {
            man = GPlayerData.Inst.GetWarrior(i);
            if (man.ID == 0)
            {
                continue;
            }
            warType = GData.Inst.GetWarriorData(man.ID);
            if (warType.ID == warID)
            {
                return true;
            }

        }
        return false;
    }
    /// <summary>
    /// Each entry's key list is cleared before it is filled, so calling this twice does not stack
    /// duplicate keys. The entries are struct copies, but the List they share is modified in place.
    /// </summary>
    private void SetSort(bool aptUP = false, bool lvUp = false)
    {
        for (int i = 0; i < mWarriorList.Count; i++)
        {
            mWarriorList[i].SortElement.Clear();
            BaseSort(mWarriorList[i].Index, i, aptUP, lvUp);
        }
    }

    /// <summary>
    /// Keys in priority order: player first (slot 0 gets 0, the others 1, ascending), then status
    /// rank, rarity, level, rank descending and template ID ascending. aptUP and lvUp false make
    /// rarity and level descending. Example: two non-player warriors with State 0 and rarities 3
    /// and 2, with aptUP false, put the rarity 3 warrior first.
    /// </summary>
    private void BaseSort(byte manIdx, int i, bool aptUP = false, bool lvUp = false)
    {
        sSaveMan man = GPlayerData.Inst.GetWarrior(manIdx);
        if (man.ID <= 0) return;

        sWarriorType warType = GData.Inst.GetWarriorData(man.ID);

        if (IsPlayer(mWarriorList[i].Index))
        {
            mWarriorList[i].SortElement.Add(AddSortUnit(0, true));
        }
        else
        {
            mWarriorList[i].SortElement.Add(AddSortUnit(1, true));
        }

        // Status becomes a rank value sorted in ascending order: State 1 gives 0, 2 gives 1, 7
        // gives 2, 0 gives 3 and anything else gives 4. State 0 warriors therefore come after
        // those in States 1, 2 and 7.
        switch (man.State)
        {
            // 訓練中
            case 0:
                mWarriorList[i].SortElement.Add(AddSortUnit(3, true));
                break;
            // 救兵中
            case 1:
                mWarriorList[i].SortElement.Add(AddSortUnit(0, true));
                break;
            // 參戰待命中
            case 2:
                mWarriorList[i].SortElement.Add(AddSortUnit(1, true));
                break;
            // 祝宴中
            case 7:
                mWarriorList[i].SortElement.Add(AddSortUnit(2, true));
                break;
            default:
                mWarriorList[i].SortElement.Add(AddSortUnit(4, true));
                break;
        }
        // The rarity and level directions come from the caller; the rank and ID directions are
        // fixed.
        mWarriorList[i].SortElement.Add(AddSortUnit(warType.Rarity, aptUP));
        mWarriorList[i].SortElement.Add(AddSortUnit(man.Level.Lv, lvUp));
        mWarriorList[i].SortElement.Add(AddSortUnit(man.Rank, false));
        mWarriorList[i].SortElement.Add(AddSortUnit(warType.ID, true));
    }

    /// <summary>
    /// Packs a value and its direction into a SortUnit for the key lists.
    /// </summary>
    private SortUnit AddSortUnit(int value, bool isUpSort)
    {
        SortUnit OrderData;

        OrderData.Value = value;
        OrderData.IsUpSort = isUpSort;
        return OrderData;
    }

    /// <summary>
    /// Slot 0 is the player's own body; every other slot is a warrior.
    /// </summary>
    public bool IsPlayer(byte idx)
    {
        //--- 判斷是否為本體 ---
        if (idx == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 產生技能提示敘述文字
    /// </summary>
    /// <param name="skillId">技能Key</param>
    /// <param name="skillLv">當前技能LV</param>
    /// <returns></returns>
    public string GetSkillInfoStr(UInt16 skillId, int skillLv)
    {
        // Replaces tokens of the form "<NN>" in the skill's text with numbers from the skill's
        // effect data. The tens digit of NN picks the effect column (1-based) and the units digit
        // picks the field (1 to 5). Example: "<13>" reads Column[0].Column3. A "(" right after the
        // token holds a growth token, and its value is added once per skill level above 1.
        string iAns = string.Empty;

        //--- 讀取文本檔 ---
        sSkillType skillType;

        skillType = GData.Inst.GetSkillData(skillId);
        iAns = GText.Get(skillType.Info);

        bool bRun = true;
        bool NextSkillAdd = false;
        // Limits the work: maxRun is decremented before it is checked, so at most 19 searches
        // reach the token test.
        int maxRun = 20;
        int start = 0;

        while (bRun)
        {
            //--- 解析各技能編號，插入數值公式
            int iStart = iAns.IndexOf("<", start);
            // The next search starts just after this '<', so a '<' that is not a token is passed
            // over.
            start = iStart + 1;

            maxRun--;
            if (maxRun <= 0)
            {
                bRun = false;
                continue;
            }
            else if (iStart == -1)
            {
                bRun = false;
                continue;
            }
            else
            {
                // A '<' counts as a token only when '>' sits three characters later, leaving
                // exactly two characters between them.
                if (iAns[iStart + 3].ToString() != ">")
                {
                    continue;
                }

                sShareEffect eff;

                eff = GData.Inst.GetSkillEffectData(skillType.EffectID);
                float val = 0;
                float nextSkillVal = 0;
                string tmpStr = string.Empty;
                string tmpNextStr = string.Empty;

                //--- 先取第一種公式
                string strSlot = iAns.Substring(iStart + 1, 2);
                int slot = StringUtil.ToInt(strSlot);

                // Example: slot 24 gives effIdx 2 (the second column) and effPos 4 (the Column4
                // field).
                int effIdx = Mathf.FloorToInt(slot / 10f);
                int effPos = (int)(slot % 10);
                bool AddFlag = true;
                NextSkillAdd = false;
                //--- 狀態穿透回技能本質
                sBuffType buffType;
                buffType = GData.Inst.GetBuffData(eff.Column[effIdx - 1].Column1);

                // id keeps the column ID of the skill's own effect. The formatting switches below
                // use it even after eff has been swapped for the buff's effect.
                byte id = eff.Column[effIdx - 1].ID;
                //--- 被動技能
                if (eff.Column[effIdx - 1].ID == 2 || eff.Column[effIdx - 1].ID == 16)
                {
                    // Column ID 2 or 16 means the numbers come from the effect of the buff named
                    // in Column1 of that column, so eff is replaced by that effect.
                    eff = GData.Inst.GetSkillEffectData(buffType.EffectID);
                }

                val = GetSkillEffect(effIdx, effPos, eff);

                //--- 判斷是否還有第二種公式需要取值
                int iStart2 = iAns.IndexOf("(", iStart);
                // A growth part exists only when "(" directly follows the 4-character token. Its
                // two digits start two characters after "(", after the sign character.
                if (iStart2 - iStart == 4)
                {
                    NextSkillAdd = true;
                    strSlot = iAns.Substring(iStart2 + 2, 2);
                    slot = StringUtil.ToInt(strSlot);
                    effIdx = Mathf.FloorToInt(slot / 10f);
                    effPos = (int)(slot % 10);

                    //--- 依技能等級加上成長值
                    int growVal = GetSkillEffect(effIdx, effPos, eff);
                    // Example: base 100, growth 20, skill level 3 gives 100 + 2 × 20 = 140.
                    val += (skillLv - 1) * growVal;
                    // At the maximum skill level, the whole "(…)" growth part is cut from the
                    // text, including the closing parenthesis.
                    if (skillLv >= GConst.MAX_WARRIOR_SKILL_LV)
                    {
                        int tindex = iAns.IndexOf(")", iStart2);
                        int removeCount = tindex - iStart2;

                        iAns = iAns.Remove(iStart2, removeCount + 1);
                    }
                    //--- 判斷後續公式數值運算符號為何
                    else if (iAns[iStart2 + 1].ToString() == "-")
                    {
                        // A '-' sign sets AddFlag false, so the cleanup below removes one
                        // character more.
                        AddFlag = false;
                        nextSkillVal = val - growVal;
                    }
                    else
                    {
                        nextSkillVal = val + growVal;

                        switch (id)
                        {
                            case 1:
                                tmpNextStr = GText.ColorText((nextSkillVal / 100).ToString(), GColor.Game_Color_65);
                                break;
                            case 2:
                            case 16:
                                switch (eff.Column[effIdx - 1].ID)
                                {
                                    case 1:
                                    case 12:
                                        tmpNextStr = GText.ColorText((nextSkillVal / 100).ToString(), GColor.Game_Color_65);
                                        break;
                                    case 4:
                                    case 5:
                                        if (effPos == 0)
                                        {
                                            D.log("ID is Wrong");
                                        }
                                        else
                                        {
                                            int prevType = GetSkillEffect(effIdx, effPos - 1, eff);
                                            if (prevType > 29)
                                            {
                                                tmpNextStr = GText.ColorText((nextSkillVal / 10).ToString(), GColor.Game_Color_65);
                                            }
                                            else
                                            {
                                                tmpNextStr = GText.ColorText(nextSkillVal.ToString(), GColor.Game_Color_65);
                                            }
                                        }
                                        break;

                                    default:
                                        tmpNextStr = GText.ColorText(nextSkillVal.ToString(), GColor.Game_Color_65);
                                        break;
                                }
                                break;

                            case 4:
                                tmpNextStr = GText.ColorText((nextSkillVal / 100).ToString(), GColor.Game_Color_65);
                                break;

                            case 13:
                            case 14:
                                tmpStr = val.ToString();
                                break;

                            default:
                                tmpNextStr = GText.ColorText(nextSkillVal.ToString(), GColor.Game_Color_65);
                                break;
                        }
                    }
                }

                // cenValNum + 2 characters are removed after the value is inserted: 6 after a non
                // '-' sign and 7 after '-'.
                int cenValNum = 0;
                if (AddFlag == true)
                {
                    cenValNum = 4;
                }
                else
                {
                    cenValNum = 5;
                }
                // Chooses the display scale. Default ids show val / 100. Ids 13 and 14 show the
                // raw value. For ids 2 and 16 the scale depends on the column ID at effIdx in the
                // swapped effect: 1, 2, 3, 7 and 12 divide by 100, while 4 and 5 divide by 10 when
                // the field before effPos is above 29.
                switch (id)
                {
                    case 16:
                    case 2:
                        switch (eff.Column[effIdx - 1].ID)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 7:
                            case 12:
                                var tVal = val / 100f;
                                tmpStr = tVal.ToString();
                                break;
                            case 4:
                            case 5:
                                int prevType = GetSkillEffect(effIdx, effPos - 1, eff);
                                if (prevType > 29)
                                {
                                    tmpStr = (val / 10f).ToString();
                                }
                                else
                                {
                                    tmpStr = val.ToString();
                                }
                                break;
                            default:
                                tmpStr = val.ToString();
                                break;
                        }
                        break;
                    case 13:
                    case 14:
                        tmpStr = val.ToString();
                        break;
                    default:
                        tmpStr = (val / 100).ToString();
                        break;
                }
                // Replaces the 4-character token with the formatted value.
                iAns = iAns.Remove(iStart, 4);
                iAns = iAns.Insert(iStart, tmpStr);
                // Without a growth part, the text is returned right after the first token is
                // replaced, so any later tokens stay in the text unchanged.
                if (NextSkillAdd == false)
                {
                    return iAns;
                }
                // Inserting the value moved the "(": a value of length L shifts it by L - 4.
                // Example: "<11>" replaced by "140" moves it one place left.
                if (skillLv < GConst.MAX_WARRIOR_SKILL_LV)
                {
                    iStart2 = iStart2 + tmpStr.Length - 4;
                    iAns = iAns.Remove(iStart2, cenValNum + 2);
                }
            }
        }
        return iAns;
    }

    /// <summary>
    /// eff is the 1-based column and slot selects Column1 to Column5. Any other slot value,
    /// including 0 from a token such as "&lt;10&gt;", gives 0.
    /// </summary>
    private int GetSkillEffect(int eff, int slot, sShareEffect skillEffect)
    {
        int iAns = 0;

        switch (slot)
        {
            case 1:
                iAns += skillEffect.Column[eff - 1].Column1;
                break;
            case 2:
                iAns += skillEffect.Column[eff - 1].Column2;
                break;
            case 3:
                iAns += skillEffect.Column[eff - 1].Column3;
                break;
            case 4:
                iAns += skillEffect.Column[eff - 1].Column4;
                break;
            case 5:
                iAns += skillEffect.Column[eff - 1].Column5;
                break;
        }
        return iAns;
    }

    /// <summary>
    /// Opens the SkillHint dialog with the show type, skill ID and skill level as its arguments.
    /// </summary>
    public void ShowSkillHint(int iShowType, int skillID, int skillLv)
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(DialogType.SkillHint, iShowType, skillID, skillLv);
    }

    //判斷技能是否不穿透練兵場技能
    public bool CheckSpSkill(sSkillType skill)
    {
        // Skills of Kind 2 count as special, and UpdateInheritOfferList never offers them.
        return skill.Kind == 2 ? true : false;
    }
    /// <summary>
    /// 取的隊員限制內容
    /// </summary>
    /// <returns></returns>
    public byte GetTeamLimitCount()
    {
        // Uses the level of slot 0, the player's body.
        sSaveMan man = GPlayerData.Inst.GetWarrior(0);
        return GetTeamLimitCount(man.Level.Lv);
    }

    /// <summary>
    /// 取的隊員限制內容
    /// </summary>
    /// <param name="playerLv"></param>
    /// <returns></returns>
    public byte GetTeamLimitCount(ushort playerLv)
    {
        // Returns the index of the last threshold that playerLv reaches, stopping at the first
        // threshold it does not reach, so the thresholds are expected in ascending order. Example:
        // thresholds [1, 10, 20] and level 15 give 1. A level below the first threshold gives 0.
        // GetFormationDot treats the result as the highest open position.
        byte iAns = 0;
        for (byte i = 0; i < GConst.FormationLimitByPlayerLv.Length; i++)
        {
            if (playerLv >= GConst.FormationLimitByPlayerLv[i])
            {
                iAns = i;
            }
            else
            {
                return iAns;
            }
        }
        return iAns;
    }

    /// <summary>
    /// 取得武將的官職可以開啟哪個技能
    /// </summary>
    /// <param name="skillSlot"></param>
    /// <param name="rank"></param>
    /// <returns></returns>
    public bool CheckOffOpenSkill(byte skillSlot, byte rank)
    {
        // Rank 6 or more opens every slot, and slots 0 and 1 are always open. Slots 2 to 4 open
        // once slot ≤ rank - 2, so rank 4 opens slots up to 2. Slots 5 and higher stay shut below
        // rank 6. rank - 2 is worked out as an int, so rank 0 gives -2 and does not wrap.
        bool iAns = false;
        if (rank >= 6)
        {
            //完成
            return true;
        }
        if (skillSlot < 2)
        {
            return true;
        }
        if (skillSlot < 5)
        {
            if (skillSlot <= (rank - 2))
            {
                iAns = true;
            }
        }

        return iAns;
    }

    /// <summary>
    /// The rank that opens a given skill slot, matching the rule above: slot 3 opens at rank 5.
    /// </summary>
    public byte GetRankOpenSkill(byte skillSlot)
    {
        return (byte)(skillSlot + 2);
    }

    /// <summary>
    /// Public flag with a plain property of the same name; both read and write the same field.
    /// </summary>
    public bool mPlayerIconFlag;

    public bool PlayerIconFlag
    {
        get { return mPlayerIconFlag; }
        set { mPlayerIconFlag = value; }
    }

    /// <summary>
    /// Refreshes the OfficeTalent dialog when it can be found.
    /// </summary>
    public void GetSPSucess()
    {
        if (OffTalentUI != null)
        {
            OffTalentUI.OnShowUI();
        }
    }

    /// <summary>
    /// Tells the Role_Info dialog that a skill level-up succeeded, when it can be found.
    /// </summary>
    public void DoSkillLvUpSucess()
    {
        if (RoleInfoUI != null)
        {
            RoleInfoUI.SendSkillUpSucess();
        }
    }


    /// <summary>
    /// Checks each filled position (not 255) of the current team's formation. It stops at the first
    /// warrior with a hint, so in that call the TrainOverviewSys flags are set only for the
    /// warriors checked up to that point.
    /// </summary>
    public bool GetWarriorIconDot()
    {
        bool iAns = false;

        //取得目前陣型中的武將
        sBattlePosAy iForm = GPlayerData.Inst.GetFormation(GPlayerData.Inst.GetNowTeam());
        for (int i = 0; i < iForm.batMan.Length; i++)
        {
            if (iForm.batMan[i].WIdx == 255) continue;
            iAns = GetWarriorDot(iForm.batMan[i].WIdx, true);
            if (iAns)
            {
                return iAns;
            }
        }
        return iAns;
    }

    /// <summary>
    /// Returns false when the slot is not in the current team (FormationSys gives 255). Otherwise
    /// every hint check runs without stopping early, and each hint found sets its TrainOverviewSys
    /// flag to true; this method never clears a flag. The practice check does not depend on wIdx.
    /// </summary>
    public bool GetWarriorDot(byte wIdx, bool isCheckSkill = true)
    {
        bool hasNew = false;

        sSaveMan man;
        man = GPlayerData.Inst.GetWarrior(wIdx);

        //! 去除不再陣型中的武將
        if (FormationSys.Inst.GetTheSameIdxInTeam(GPlayerData.Inst.GetNowTeam(), wIdx) == 255) return false;

        //--- 升級提示 ---
        if (GetWarriorLvUpDot(wIdx))
        {
            TrainOverviewSys.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorLvUp, true);
            hasNew = true;
        }
        //--- 晉升 ---
        if (GetWarriorRankUpResult(wIdx, true))
        {
            TrainOverviewSys.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorRank, true);
            hasNew = true;
        }
        //--- 武將頁面之技能升級 
        if (isCheckSkill && GetSkillDot(man))
        {
            hasNew = true;
        }

        //--- 升星 ---
        if (wIdx != 0 && GPlayerData.Inst.Lv >= TrainOverviewSys.Inst.GetFeaturesLv(TrainOverviewSys.eTarget.WarriorStar) && GetWarriorStarUpDot(wIdx))
        {
            // Reached only for slots other than 0, once the player level meets the star feature's
            // required level.
            TrainOverviewSys.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorStar, true);
            hasNew = true;
        }
        //--- 練兵場 ---
        if (CheckWarriorPracticeDot())
        {
            TrainOverviewSys.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorPartice, true);
            hasNew = true;
        }

        return hasNew;
    }

    /// <summary>
    /// Returns the slot of the first team member with a skill hint, or 255 when none has one.
    /// </summary>
    public byte GetFirstSkillDot()
    {
        byte hasNew = 255;

        sBattlePosAy iForm = GPlayerData.Inst.GetFormation(GPlayerData.Inst.GetNowTeam());
        for (int i = 0; i < iForm.batMan.Length; i++)
        {
            if (iForm.batMan[i].WIdx == 255) continue;
            sSaveMan man;
            man = GPlayerData.Inst.GetWarrior(iForm.batMan[i].WIdx);
            if (GetSkillDot(man))
            {
                return iForm.batMan[i].WIdx;
            }
        }
        return hasNew;
    }

    /// <summary>
    /// Tries each skill slot and returns true at the first hint. The orange result kind is thrown
    /// away here.
    /// </summary>
    public bool GetSkillDot(sSaveMan man, ushort fakeCount = 0)
    {
        bool hasNew = false;
        byte resultkind = 0;
        //技能顯示升級提示
        if (man.SkillAy != null)
        {
            for (byte j = 0; j < man.SkillAy.Length; j++)
            {
                if (GetSkillDot(man, j, fakeCount, ref resultkind))
                {
                    return true;
                }
            }
        }

        return hasNew;
    }


    /// <summary>
    /// IDs up to 10 take the commander path: ChangeSkillSys decides whether the skill is open, and
    /// costs are paid in skill points. Other warriors are gated by CheckOffOpenSkill and pay 350
    /// money per current skill level. fakeCount extra levels apply only to the slot in
    /// mNowUpSkillIdx. Returns true only when a level-up is allowed and the remaining currency
    /// covers the cost. Sets resultkind to 1 when a level-up is allowed but cannot be afforded.
    /// </summary>
    public bool GetSkillDot(sSaveMan man, byte j, ushort fakeCount, ref byte resultkind)
    {
        bool flag = false;
        int canUpSkill = 0;
        uint skillPoint = 0;
        bool hasNew = false;
        bool Flag = man.ID <= 10;
        bool nowSelect = j == mNowUpSkillIdx;
        resultkind = 0;
        if (Flag)
        {
            // The commander path has a side effect: it resets the ChangeSkillSys selection to 0
            // before it checks.
            ChangeSkillSys.Inst.SetSelect(0);
            //取得該司令/武將是否有開啟此技能
            flag = ChangeSkillSys.Inst.CheckCanUseSkill(man.SkillAy[j].Id);
        }
        else
        {
            flag = WarriorSys.Inst.CheckOffOpenSkill(j, man.Rank);

        }
        if (flag)
        {
            bool canLevelUp = false;
            //取得是否可以升級 / 取得升級花費
            if (Flag)
            {
                if (nowSelect)
                {
                    // The planned fake levels are added to the current level before the cap and
                    // the cost are looked up.
                    canLevelUp = !ChangeSkillSys.Inst.CheckSkillLvMax(man.SkillAy[j].Id, ((ushort)(man.SkillAy[j].Lv + fakeCount)));
                    canUpSkill = (int)ChangeSkillSys.Inst.GetSkillSpend(man.SkillAy[j].Id, ((ushort)(man.SkillAy[j].Lv + fakeCount)));
                }
                else
                {
                    canLevelUp = !ChangeSkillSys.Inst.CheckSkillLvMax(man.SkillAy[j].Id, man.SkillAy[j].Lv);
                    canUpSkill = (int)ChangeSkillSys.Inst.GetSkillSpend(man.SkillAy[j].Id, man.SkillAy[j].Lv);
                }
                // Remaining currency after the pending fake levels are paid for, with a floor of
                // 0.
                skillPoint = GetNowUseItem(man, fakeCount);
                if (skillPoint > GPlayerData.Inst.SkillPoint)
                {
                    skillPoint = 0;
                }
                else
                {
                    skillPoint = GPlayerData.Inst.SkillPoint - skillPoint;
                }
            }
            else
            {
                if (nowSelect == true)
                {
                    // A warrior's skill level must stay below the warrior's own level.
                    canLevelUp = ((man.SkillAy[j].Lv + fakeCount) < man.Level.Lv);
                    // Example: skill level 5 with no fake levels costs 5 × 350 = 1750 money.
                    canUpSkill = (int)((man.SkillAy[j].Lv + fakeCount) * 350);
                }
                else
                {
                    canLevelUp = (man.SkillAy[j].Lv < man.Level.Lv);
                    canUpSkill = (int)(man.SkillAy[j].Lv * 350);
                }
                skillPoint = GetNowUseItem(man, fakeCount);
                if (skillPoint > GPlayerData.Inst.Money)
                {
                    skillPoint = 0;
                }
                else
                {
                    skillPoint = GPlayerData.Inst.Money - skillPoint;
                }
            }
            if (canLevelUp)
            {
                sSkillType skill = GData.Inst.GetSkillData(man.SkillAy[j].Id);
                //如果有剩餘
                if (skillPoint != 0)
                {
                    // A remaining amount of 0 always gives the orange result kind, whatever the
                    // cost.
                    if (canUpSkill <= skillPoint)
                    {
                        if (!ChangeSkillSys.Inst.CheckSkillLvMax(skill.ID, man.SkillAy[j].Lv))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        resultkind = 1; // 顯示橘色
                    }
                }
                else
                {
                    resultkind = 1; // 顯示橘色
                }
            }
        }
        return hasNew;
    }

    /// <summary>
    /// 已升級顯示 使用道具數量
    /// </summary>
    /// <param name="man"></param>
    /// <returns></returns>
    public uint GetNowUseItem(sSaveMan man, int fakeCount)
    {
        // Adds up the cost of fakeCount successive levels of the skill in mNowUpSkillIdx, starting
        // from its current level. Example for a non-player at skill level 5 with fakeCount 2: 5 ×
        // 350 + 6 × 350 = 3850. A fakeCount of 0 or less gives 0. The player test here is
        // GFunction.CheckIsPlayer, not the ID ≤ 10 test used by GetSkillDot.
        uint iAns = 0;

        //循環升級招喚還有上次(多次升級)的差額
        if (GFunction.CheckIsPlayer(man.ID))
        {
            for (int i = 0; i < fakeCount; i++)
            {
                iAns += ChangeSkillSys.Inst.GetSkillSpend(man.SkillAy[mNowUpSkillIdx].Id, ((ushort)(man.SkillAy[mNowUpSkillIdx].Lv + i)));
            }
        }
        else
        {
            for (int i = 0; i < fakeCount; i++)
            {
                iAns += (uint)((man.SkillAy[mNowUpSkillIdx].Lv + i) * 350);
            }
        }
        return iAns;
    }

    public bool GetFormationDot()
    {
        // Reports whether the current team has an empty open position that an idle warrior could
        // fill. Position 0 must hold slot 0. As a side effect, mWarriorList is rebuilt with the
        // default filters.
        bool iAns = false;

        sBattlePosAy iForm = GPlayerData.Inst.GetFormation(GPlayerData.Inst.GetNowTeam());
        if (iForm.batMan == null)
        {
            return iAns;
        }
        // Any team whose first position does not hold the player's slot gives false.
        if (iForm.batMan[0].WIdx != 0)
        {
            return iAns;
        }

        UpdateWarriorList();

        //--- 是否還有未滿陣位可放 ---
        byte checkMaxPos = GetTeamLimitCount();
        if (iForm.batMan == null)
        {
            return false;
        }
        else
        {
            for (byte i = 0; i < iForm.batMan.Length; i++)
            {
                // Positions past the index returned by GetTeamLimitCount are not open yet.
                if (i > checkMaxPos)
                {
                    continue;
                }

                // A warrior counts only when it has State 0 and FormationSys reports false for
                // both CheckWIdx and CheckGroup in the current team.
                if (iForm.batMan[i].WIdx == 255)
                {
                    for (int j = 0; j < mWarriorList.Count; j++)
                    {
                        sSaveMan man = GPlayerData.Inst.GetWarrior(mWarriorList[j].Index);

                        if (man.ID == 0) continue;
                        //不存在陣型中
                        if (FormationSys.Inst.CheckWIdx(mWarriorList[j].Index, GPlayerData.Inst.GetNowTeam())) continue;
                        if (FormationSys.Inst.CheckGroup(mWarriorList[j].Index, GPlayerData.Inst.GetNowTeam(), true)) continue;
                        if (man.State == 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return iAns;
    }
    /// <summary>
    /// 晉升按鈕
    /// </summary>
    public bool GetWarriorRankUpResult(byte idx, bool isCheck = false)
    {
        // Decides whether the warrior in idx can be promoted. The player level must meet the
        // feature level, and money must cover the office fee. The current rank must not be the top
        // rank. The next rank must not be above the player's office level (for non-players) and
        // must not have ID 1. Its Lvlimit must be met, and all four material positions must be
        // satisfied.
        if (GPlayerData.Inst.Level.Lv < TrainOverviewSys.Inst.GetFeaturesLv(TrainOverviewSys.eTarget.WarriorRank))
        {
            return false;
        }
        var man = GPlayerData.Inst.GetWarrior(idx);
        //--- 是否有錢 ---
        if (GFunction.GetWarriorOfficePayCoin(man.Officer) > GPlayerData.Inst.Money)
        {
            return false;
        }

        ushort[] staffRankAy = new ushort[2];
        sItemType itemData;
        byte iCount = 0;
        byte dupCount = 0;

        //--- 取得該武官可晉升的清單 ---
        ushort nextRankID;
        sWarriorType WarriorData = GData.Inst.GetWarriorData(man.ID);
        bool IsPlayer = WarriorSys.Inst.IsPlayer(idx);
        staffRankAy[0] = GFunction.GetWarRankStart(WarriorData.Job, IsPlayer);
        // The rank ID range for this job spans 28 IDs, and start + 27 is the top rank.
        staffRankAy[1] = (ushort)(staffRankAy[0] + 27); //最大值

        //--- 目前的 rank ---
        sRankType nowRank = GData.Inst.GetRankData(GFunction.GetWarRank(WarriorData.Job, man.Officer, IsPlayer));
        sRankType rankData;
        // Officer 1 maps straight to start + 1; higher offices go through GetWarRank with the next
        // office number.
        if (man.Officer == 1)
        {
            nextRankID = (ushort)(man.Officer + staffRankAy[0]);
        }
        else
        {
            nextRankID = GFunction.GetWarRank(WarriorData.Job, (byte)(man.Officer + 1), IsPlayer);
        }

        //--- 下一個職官的 rankType ---
        rankData = GData.Inst.GetRankData(nextRankID);

        //--- 檢查該武官是否為最高官職 ---
        if (nowRank.ID == staffRankAy[1])
        {
            return false;
        }

        //--- 武官官位不可超過本體官位 ---
        sSaveMan basMan = GPlayerData.Inst.GetWarrior(0);
        sWarriorType WarriorConfig = GData.Inst.GetWarriorData(basMan.ID);

        if (!IsPlayer && rankData.OfficeLevel > GData.Inst.GetRankData(GFunction.GetWarRank(WarriorConfig.Job, basMan.Officer, true)).OfficeLevel || rankData.ID == 1)
        {
            // && binds tighter than ||, so a next rank with ID 1 blocks promotion for the player
            // as well.
            return false;
        }

        //--- 檢查所需材料是否足夠 ---
        if (rankData.Lvlimit <= GPlayerData.Inst.Lv)
        {
            for (byte i = 0; i < 4; i++)
            {
                //--- 陣列裡有下一官職編號 表示達到最高官職 不可升級 ---
                if (nowRank.ID != staffRankAy[1])
                {
                    itemData = GData.Inst.GetItemType(rankData.Item[i].ID);
                    // Item ID 65535 marks a position that needs a duplicate warrior instead of an
                    // item; any other ID needs at least Num of that item in the bag.
                    if (rankData.Item[i].ID != 65535)
                    {
                        //--- 全部清單存在 ---
                        if (GFunction.GetBagItemTotalNum(itemData.ID) >= rankData.Item[i].Num)
                        {
                            iCount++;
                        }
                    }
                    else if (isCheck == true)//檢查方式改變
                    {
                        // With isCheck, the n-th duplicate position needs at least n other slots
                        // with the same template ID, whatever their state. Example: the second
                        // 65535 position needs two copies.
                        dupCount++;
                        int haveCount = 0;
                        for (byte j = 0; j < GPlayerData.Inst.GetWarriorLength(); j++)
                        {
                            if (j != idx)
                            {
                                if (GPlayerData.Inst.GetWarrior(j).ID == man.ID)
                                {
                                    haveCount++;
                                }
                            }

                        }
                        if (haveCount >= dupCount)
                        {
                            //--- 全部清單存在 ---
                            iCount++;
                        }
                    }
                    else
                    {
                        // Without isCheck, the position counts as satisfied when a material
                        // warrior has been placed in ManPack for it.
                        if (ManPack[i] != 255)
                        {
                            //--- 全部清單存在 ---
                            iCount++;
                        }
                    }
                }
            }
        }

        // All four positions must pass. If the rank's Lvlimit is not met, the count stays 0 and
        // the result is false.
        return (iCount == 4) ? true : false;
    }

    public bool GetWarriorLvUpDot(byte wIdx)
    {
        // A level-up hint needs three things: the warrior's level below the player level, an
        // experience pool covering the experience entry for the current level, and money of at
        // least WarriorLvUPCost × level. Example: cost 100 at level 12 needs 1200 money. The log
        // line runs on every level-eligible check.
        var man = GPlayerData.Inst.GetWarrior(wIdx);

        if (man.Level.Lv < GPlayerData.Inst.Lv)
        {
            D.log("武將升級的花費基值為: " + WarriorLvUPCost);
            //--- 剩餘經驗池夠  ---
            if (GData.Inst.GetPrestigeExpData(man.Level.Lv).Exp <= GPlayerData.Inst.ExpPoolValue)
            {
                //--- 君王錢夠升級  ---
                if (WarriorLvUPCost * man.Level.Lv <= GPlayerData.Inst.Money)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool GetWarriorStarUpDot(byte wIdx)
    {
        // Rank 7 gives no star hint. Each of the four material positions counts as satisfied in
        // one of three ways. ID 65535 is satisfied outright. ID 0 needs idle copies of the same
        // warrior numbering at least how many ID-0 positions have been seen so far. Any other ID
        // needs enough of that item in the bag. Idle copies include the warrior itself when its
        // State is 0.
        byte iCount = 0;
        byte emptyCount = 0;

        var man = GPlayerData.Inst.GetWarrior(wIdx);
        var starData = GData.Inst.GetStarData(man);

        //--- 檢查其他同名武官是否有，確保在沒有滿4個材料時顯示狀態 ---
        for (byte j = 0; j < 4; j++)
        {
            if (man.Rank == 7)
            {
                return false;
            }
            if (starData.Item[j].ID == 65535)
            {
                iCount++;
            }
            else if (starData.Item[j].ID == 0)
            {
                emptyCount++;
                if (GetWariiorNum(man.ID, ShowKind.NoUse) >= emptyCount)
                {
                    iCount++;
                }
            }
            else
            {
                sItemType itemData;
                itemData = GData.Inst.GetItemType(starData.Item[j].ID);

                if (GFunction.GetBagItemTotalNum(itemData.ID) >= starData.Item[j].Num)
                {
                    iCount++;
                }

            }
        }
        // There are only four positions, so this is true exactly when every position passes.
        return (iCount >= 4) ? true : false;
    }

    //--- 回傳武將的道具清單是否有道具沒有對上滿等 ---
    public bool CheckCanUpEquipInTeam()
    {
        // Returns true at the first equipped item (not 65535) on a current-team warrior whose bag
        // info reports that it has not reached its maximum growth.
        bool iAns = false;

        sBattlePosAy iForm = GPlayerData.Inst.GetFormation(GPlayerData.Inst.GetNowTeam());
        for (int i = 0; i < iForm.batMan.Length; i++)
        {
            if (iForm.batMan[i].WIdx == 255)
            {
                continue;
            }
            sManTemp data = GPlayerData.Inst.GetManTemp(iForm.batMan[i].WIdx);

            if (data.ItemAy == null) continue;

            for (int j = 0; j < data.ItemAy.Length; j++)
            {
                if (data.ItemAy[j] == 65535) continue;

                ItemInfo item = ItemSys.Inst.GetBagItemInfoData(data.ItemAy[j]);
                if (item.IsGrowUpMax == false)
                {
                    return true;
                }
            }
        }

        return iAns;
    }

    /// <summary>
    /// 判斷是否有可練兵武將(練兵值剩餘，已練兵，金錢足夠)
    /// </summary>
    /// <returns></returns>
    public bool CheckWarriorPracticeDot()
    {
        // Needs three things: practice uses left (as last cached by SetWarriorPracticeNum), money
        // for the next BuyPracticeRefresh price, and a player level at least the practice
        // feature's level. The count stays 0 until a response has set it.
        if (GetWarriorPacticeNum > 0 && GPlayerData.Inst.Money >= UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.BuyPracticeRefresh) && !(GPlayerData.Inst.Lv < TrainOverviewSys.Inst.GetFeaturesLv(TrainOverviewSys.eTarget.WarriorPartice)))
        {
            return true;
        }
        return false;
    }

    private byte WarriorPracticeNum = 0;//統計武將練兵可練兵數量傳送
    /// <summary>
    /// Public field despite its getter-like name. It is written only by the SetWarriorPracticeNum
    /// callback.
    /// </summary>
    public byte GetWarriorPacticeNum = 0;//取得目前可練兵數量

    public void SetWarriorPracticeNum()
    {
        //--- 可練兵數量
        byte PRACTICE_TRAIN_NUM_ID = 29;
        // The request is sent through RoleCountSys, and the count is updated only when the
        // callback runs later. The success flag is not checked. Max - Now is cut down to a byte.
        RoleCountSys.Inst.Send_RoleCountInfo(PRACTICE_TRAIN_NUM_ID, (bool success, Dictionary<ushort, sRoleCountInfo> infoAy) =>
        {
            // When the key is missing from the reply, the earlier cached count is kept.
            if (infoAy.ContainsKey(PRACTICE_TRAIN_NUM_ID))
            {
                GetWarriorPacticeNum = (byte)(infoAy[PRACTICE_TRAIN_NUM_ID].Max - infoAy[PRACTICE_TRAIN_NUM_ID].Now);
            }
        });
    }

}
