/*
 * Drives the training overview screen. InitData groups the rows of GData's train UI table into
 * per-type lists of scroll cells and also indexes each cell by its function target. GetCellCount
 * and TryGetCellData read the list chosen by ShowType. GoToTarget prepares WarriorSys and opens
 * the page for a target, and the red-dot methods decide per target whether an action is available.
 * InitData has to run before the other methods, because both dictionaries start empty and
 * everything else reads them. The red-dot flags live on the shared cell objects, so a flag set
 * through a target is seen by anyone reading the same cell through TryGetCellData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainOverviewSys : Singleton<TrainOverviewSys>
{
    /// <summary>
    /// ShowType when UI021 opens with fewer than three values; 2 (pet) is passed explicitly.
    /// </summary>
    public enum eTrainShowType : byte
    {
        eShowType_Main = 1
    }

    public UI021_Train UI
    {
        get
        {
            // Looks the page up in UGUIManager on every access; the as-cast yields null if the
            // component is not a UI021_Train.
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Train) as UI021_Train;
        }
    }

    /// <summary>
    /// Selects which per-type list the cell methods read; a value with no list gives a count of 0
    /// and no cell data.
    /// </summary>
    public byte ShowType { get; set; }

    public int GetCellCount()
    {
        if(mScrollCelDatas.ContainsKey(ShowType) && mScrollCelDatas[ShowType] != null)
        {
            return mScrollCelDatas[ShowType].Count;
        }
        return 0;
    }

    public bool TryGetCellData(int idx, out TrainScrollCellData data)
    {
        data = null;
        // Fails and leaves data null when ShowType has no list, the list is null, or idx is
        // outside 0 to Count-1. For example, with 4 cells an idx of 4 returns false.
        if(!mScrollCelDatas.ContainsKey(ShowType))
        {
            return false;
            
        }
        if(mScrollCelDatas[ShowType] == null)
        {
             return false;
        }

        if(idx < 0 || idx >= mScrollCelDatas[ShowType].Count )
        {
            return false;
        }

        data = mScrollCelDatas[ShowType][idx];
        return true;
    }

    public void GoToTarget(eTarget target, bool isMain = true)
    {
        // Takes the first train UI row whose mFunction equals target, in the table's enumeration
        // order; with no match, data keeps the value from new sTrainUIData().
        var data = new sTrainUIData();
        foreach (var item in Singleton<GData>.Inst.GetTrainUIDatas())
        {
            if (item.Value.mFunction == (byte)target)
            {
                data = item.Value;
                break; 
            }
        }
    
        // mTarget chooses which warrior list is built before the page opens. Cases 1 and 3 build
        // the Normal list. Case 2 builds the NoPlayer list and stops with a message when that list
        // is empty, so no page opens.
        switch (data.mTarget)
        {
            case 1:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case 2:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
                if (Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0) //沒有伙伴可訓練
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.MidBox, GText.Get(980075));//無可訓練部屬
                    return;
                }
                break;
            case 3:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
        }

        // Runs after the list update so that index 0 refers to the list just built; from a
        // non-main entry the current warrior is kept unless it is the player.
        if (isMain || Singleton<WarriorSys>.Inst.IsPlayer(Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx() ))
        {
            Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0));
        }

        // WarriorLvUp, WarriorRank and WarriorStar all open the WarriorLvUp page and differ only
        // in the first parameter, 0, 1 or 2; isMain travels as 1 or 0.
        switch (target)
        {
            case eTarget.WarriorLvUp:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorLvUp, 0, Convert.ToInt32(isMain));
                break;
            case eTarget.WarriorRank:
                if (isMain) {Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0));}
                // With isMain and the RoleChange dynamic flag both set, the current role becomes
                // index 1 of the list instead of index 0.
                if (isMain && Singleton<GPlayerData>.Inst.CheckDynamicFlag((ushort)ERoleDyn.RoleChange) == true)
                {
                    Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(1));
                }
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorLvUp, 1, Convert.ToInt32(isMain));
                break;
            case eTarget.OfficeSkill:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ChangeSkill, 0);
                break;
            case eTarget.OfficeTalent:
                // Reads the player's warrior from the eOfficeType.Player slot. A God job shows a
                // message instead of opening the talent page, matching the God case in CkeckTrain.
                sSaveMan Role = Singleton<GPlayerData>.Inst.GetWarrior((byte)eOfficeType.Player);
                if (Singleton<GData>.Inst.GetWarriorData((ushort)Role.ID).Job == (byte)eChapterOffice.God) { Singleton<GMessage>.Inst.ShowMessage(EMessageType.MidBox, GText.Get(980074));/*天尊無天賦武技可升級*/ }
                else { MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.OfficeTalent, 0); }
            break;
            case eTarget.WarriorPartice:
                // The page receives the current role index as its only parameter, so the reset
                // above decides the value.
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorPartice, new int[] {Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx()});
                break;
            case eTarget.WarriorStar:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorLvUp, 2, Convert.ToInt32(isMain));
                break;
            case eTarget.WarriorSkill:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorSkill, 0, Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx());
                break;
            case eTarget.WarriorEvo:
                // Builds the evolution list without the player, then opens the WarriorSkill page
                // with parameter 1 and index 0 of that list.
                Singleton<WarriorSys>.Inst.UpdateEvoWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorSkill, 1, Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0));
                break;
            case eTarget.PetInfo:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetInfo);
                break;
            case eTarget.PetIncubation:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetIncubator);
                break;
            case eTarget.PetEvolution:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetReinforce, GUtil.ToInt<UI150_PetReinforce.eUIShowKind>(UI150_PetReinforce.eUIShowKind.Evolution));
                break;
            case eTarget.PetRankUp:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetReinforce, GUtil.ToInt<UI150_PetReinforce.eUIShowKind>(UI150_PetReinforce.eUIShowKind.RankUp));
                break;
            // PetIsland opens no page; only the list refresh and role reset above take effect.
            case eTarget.PetIsland:
                break;
        }
    }

    public byte GetFeaturesLv(eTarget target)
    {
        // Returns the mLevel of the train UI row behind the target's cell, or 0 when the target
        // has no cell or the row lookup fails.
        byte nNeedLv = 0;
        if (mTargetToCell.ContainsKey(target))
        {
            var data = mTargetToCell[target];
            sTrainUIData tempuidata;
            if (Singleton<GData>.Inst.TryGetTrainUIDataByID(data.mDataID, out tempuidata))
            {
                nNeedLv = tempuidata.mLevel;
            }
        }
        return nNeedLv;
    }

    public void GetTrainDot(GameObject mDot)
    {
        // Refreshes every cell's red dot and shows mDot when any of them is set. The steps are:
        // send a socket message, refresh the practice count, then query prices for these seven
        // cost kinds. The targets are rechecked only inside the query callback, so the dots and
        // mDot change when the reply arrives, not when this method returns.
        var mCostData = new EUISell[] { EUISell.WarriorExp, EUISell.JobChange, EUISell.JobSkill1, EUISell.JobSkill2, EUISell.JobSkill3, EUISell.JobSkill4, EUISell.JobSkill5 };
        GSocket.SendMsg(4, 60);//檢查natural錢是不是正確(主角樞排序過)
        // Captured by the callback; it becomes true as soon as any target passes CkeckTrain.
        bool mRetrun = false;
        Singleton<WarriorSys>.Inst.SetWarriorPracticeNum();
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(mCostData, (success, id) =>
        {
            foreach (var item in mTargetToCell)
            {
                if(CkeckTrain(item.Key))
                {
                    item.Value.mRedDot = true;
                    mRetrun = true;
                }
                else
                {
                    item.Value.mRedDot = false;
                }
            }

            // Filled only while it is still 0. The value is the next WarriorExp price divided by
            // the level from GetWarrior(0), with integer division; for example, a price of 5000 at
            // level 25 gives 200.
            if (Singleton<WarriorSys>.Inst.WarriorLvUPCost==0)   Singleton<WarriorSys>.Inst.WarriorLvUPCost = (uint)Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.WarriorExp) / Singleton<GPlayerData>.Inst.GetWarrior(0).Level.Lv;
            mDot.SetActive(mRetrun);

        },false);
    }

    /// <summary>取得當前param代表的紅點</summary>
    /// <param name="target">目標</param>
    /// <returns>紅點說明flag</returns>
    public bool GetTrainDot(eTarget target)
    {
        // Recomputes the check each time; it neither reads nor updates the stored mRedDot flag.
        return CkeckTrain(target);
    }

    /// <summary>
    /// 檢查時候有事件可以執行
    /// </summary>
    /// <param name="target">目標</param>
    /// <returns>顯示紅點</returns>
    private bool CkeckTrain(eTarget target)
    {
        // Every check reads the current team's formation. A player level below the target's unlock
        // level returns false before any case runs, and only the five targets listed below have
        // checks, so every other target is false.
        var BattleFormation = Singleton<GPlayerData>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());
        
        if( Singleton<GPlayerData>.Inst.Lv < GetFeaturesLv(target) )
        {
            return false; //小於解開等級
        }
        
        switch (target)
        {
            case eTarget.WarriorLvUp: //伙伴升級
                for (int i = 0; i < BattleFormation.batMan.Length; i++)
                {
                    // Slots with WIdx 255 or 0 are skipped; the first remaining slot that reports
                    // a level-up dot returns true.
                    if(BattleFormation.batMan[i].WIdx == 255)   continue;
                    else if(BattleFormation.batMan[i].WIdx!=0 && Singleton<WarriorSys>.Inst.GetWarriorLvUpDot(BattleFormation.batMan[i].WIdx)) return true;
                }
                break;
            case eTarget.WarriorRank: //伙伴進化
                if (Singleton<GPlayerData>.Inst.Money > 1000) //如果interger超過會爆掉，所以到達600w多以後都會誤認可升階QQ
                {
                #region  新增判斷
                    // Runs only when Money is above 1000. Unlike the level-up check, slots with
                    // WIdx 0 are checked here.
                    for (int i = 0; i < BattleFormation.batMan.Length; i++)
                    {
                        if(BattleFormation.batMan[i].WIdx == 255)   continue;
                        if (Singleton<WarriorSys>.Inst.GetWarriorRankUpResult(BattleFormation.batMan[i].WIdx, true)) return true;
                    }
                    #endregion
                }
                break;
            case eTarget.OfficeTalent://職務天賦
                var Role = Singleton<GPlayerData>.Inst.GetWarrior((byte)eOfficeType.Player);
                var RolesWarrior = Singleton<GData>.Inst.GetWarriorData((ushort)Role.ID);
                if (RolesWarrior.Job == (byte)eChapterOffice.God)
                {
                    return false;//天尊無紅點
                }
                // Totals the points already spent on the first five talent pages that the player's
                // level has opened. A skill at level L has cost SkillPointUse[0] through
                // SkillPointUse[L-1]; for example, level 3 cost 2+3+4 = 9.
                ushort SumPoint = 0;
                byte[] SkillPointUse = new byte[10] { 2, 3, 4, 5, 6, 6, 7, 7, 8, 8 };
                for (byte i = 0; i < 5; i++)
                {
                    if (Singleton<GPlayerData>.Inst.Lv < GConst.TALENT_NEED_PAGE_LIMIT[i]) continue;//判斷開啟頁面權限

                    var JobSkill = Singleton<GPlayerData>.Inst.GetJobSkill(i);
                    for (int j = 0; j < JobSkill.lv.Length; j++)//每頁的特技
                    {
                        for (int k = 0; k < JobSkill.lv[j]; k++)
                        {
                            SumPoint += SkillPointUse[k];
                        }
                    }
                }//已使用天賦點數
                // Returns true at the first talent of the role's job that meets all of these: its
                // page is opened, its PagePos is nonzero, it is below Lvlimlt, its requirements
                // are met, and its next level is affordable in both points and Money.
                foreach (var item in Singleton<GData>.Inst.OfficeTanlent)
                {
                    if (item.Value.OfficeID != RolesWarrior.Job ||//找到目前ROLE職位專精天賦
                        item.Value.PagePos == 0 ||//PAGE為(無重要天賦)
                        Singleton<GPlayerData>.Inst.Lv < GConst.TALENT_NEED_PAGE_LIMIT[item.Value.OfficeType]) continue;//判斷開啟頁面權限
                    sJobSkillPage JobSkill = Singleton<GPlayerData>.Inst.GetJobSkill(item.Value.OfficeType);

                    if (JobSkill.lv[item.Value.PagePos - 1] >= item.Value.Lvlimlt) continue;//天賦滿等
                    bool checker = true;
                    for (int i = 0; i < item.Value.Require.Length; i++)//要開啟此職務專精前置條件
                    {
                        if (item.Value.Require[i].Lv == 0) continue;//前置天賦需求等級0無條件開啟
                        if (item.Value.Require[i].Id <= 0) continue;//前置天賦ID<1無條件開啟
                        // PagePos and Require Id are 1-based positions in the lv array of the
                        // talent's own page, hence the -1.
                        if (JobSkill.lv[item.Value.Require[i].Id - 1] < item.Value.Require[i].Lv) { checker = false; break; }
                    }
                    if (!checker) continue;//未滿足前置天賦
                    // The free points are JobSkillPoint minus SumPoint. The next level costs
                    // SkillPointUse at the current level, so a talent at level 2 needs 4 free
                    // points.
                    if (Singleton<GPlayerData>.Inst.JobSkillPoint - SumPoint < SkillPointUse[JobSkill.lv[item.Value.PagePos - 1]]) continue;//可使用天賦點數
                    // Money needed is 2000 times the next level; for example, raising a level-2
                    // talent to 3 needs 6000.
                    if (2000 * (1 + JobSkill.lv[item.Value.PagePos - 1]) > Singleton<GPlayerData>.Inst.Money) continue;//猛將令足夠
                    return true;

                }
                break;
            case eTarget.WarriorStar://技能升級
                if (Singleton<GPlayerData>.Inst.Money > 1000) //如果interger超過會爆掉，所以到達600w多以後都會誤認可升階QQ
                {
                    #region  新增判斷
                    for (int i = 0; i < BattleFormation.batMan.Length; i++)
                    {
                        // Both 255 and 0 are skipped for the star check, and it also runs only
                        // when Money is above 1000.
                        if(BattleFormation.batMan[i].WIdx == 255 || BattleFormation.batMan[i].WIdx==0) continue;
                        if (Singleton<WarriorSys>.Inst.GetWarriorStarUpDot(BattleFormation.batMan[i].WIdx)) return true;
                    }
                    #endregion
                }
                break;
            case eTarget.WarriorPartice://修行
                // The result comes straight from WarriorSys; the GameObject overload calls
                // SetWarriorPracticeNum before its callback reaches this case.
                return Singleton<WarriorSys>.Inst.CheckWarriorPracticeDot();
            default:
                return false;
        }
        return false;
    }

    /// <summary>清除所有紅點</summary>
    public void ClearDotFlag()
    {
        // Covers the cells registered per target in mTargetToCell, which are the same objects held
        // in the per-type lists.
        foreach (var item in mTargetToCell)
        {
            item.Value.mRedDot = false;
        }
    }

    /// <summary>設置指定紅點</summary>
    /// <param name="target">目標</param>
    /// <param name="flag">true為顯示紅點</param>
    public void SetDotFlag(eTarget target, bool flag)
    {
        // Targets without a cell are ignored.
        if(mTargetToCell.ContainsKey(target))
        {
            mTargetToCell[target].mRedDot = flag;
        }
    }


    /// <summary>卷軸cell的事件目標</summary>
    public enum eTarget
    {
        /// <summary>
        /// Values start at 1 and line up with mFunction in the train UI table. GoToTarget compares
        /// against mFunction, and InitData casts it to this enum.
        /// </summary>
        WarriorLvUp = 1,    //伙伴升級
        WarriorRank,        //伙伴進(升)階
        OfficeSkill,        //職務武技
        OfficeTalent,       //職務天賦
        WarriorPartice,     //修行
        WarriorStar,        //伙伴升星(技能升級)
        WarriorSkill,       //覺醒
        WarriorEvo,         //進化
        PetInfo,            //靈獸資訊
        PetIncubation,      //靈獸孵化
        PetEvolution,       //靈獸進化
        PetRankUp,          //靈獸進階
        PetIsland,          //靈獸島嶼
    }

    /// <summary>訓練目標cell細項資料</summary>
    public class TrainScrollCellData
    {
        /// <summary>
        /// mDataID is the train UI row id that GetFeaturesLv uses to find the unlock level. mRedDot
        /// is the stored flag written by the GameObject overload of GetTrainDot, SetDotFlag and
        /// ClearDotFlag.
        /// </summary>
        public byte mDataID;
        public bool mRedDot;

        public TrainScrollCellData(byte id)
        {
            mDataID = id;
            mRedDot = false;
        }
    }

   
    public void InitData()
    {
        // Walks the table by index and skips rows that cannot be read. Each row gets a new cell,
        // which is added to the list for the row's mType and registered under its mFunction.
        // Nothing is cleared first, so each call appends another set of cells.
        for (int i = 0; i < Singleton<GData>.Inst.GetTrainUIDataCount(); i++)
        {
            sTrainUIData data;
            if (!Singleton<GData>.Inst.TryGetTrainUIDataByIdx(i, out data))
            {
                continue;
            }

            if (!mScrollCelDatas.ContainsKey(data.mType))
            {
                mScrollCelDatas.Add(data.mType, new List<TrainScrollCellData>());
            }
            
            TrainScrollCellData cell = new TrainScrollCellData(data.mID);
            mScrollCelDatas[data.mType].Add(cell);
            // Indexer assignment rather than Add: when two rows share an mFunction, the later cell
            // replaces the earlier one here without throwing, but both stay in the lists.
            mTargetToCell[(eTarget)data.mFunction] = cell;
        }
    }

    /// <summary>依類別分類的資料</summary>
    private Dictionary<byte, List<TrainScrollCellData>> mScrollCelDatas =
        new Dictionary<byte, List<TrainScrollCellData>>();
    
    /// <summary>目標對應的卷軸cell資料(目前紅點)</summary>
    private Dictionary<eTarget, TrainScrollCellData> mTargetToCell = 
        new Dictionary<eTarget, TrainScrollCellData>();
}
