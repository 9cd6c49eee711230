/*
 * Holds the state of the melting screen and works out what a melt would return before the request
 * goes out. OpenUI refreshes the cached item list and the warrior list, picks a tab that has
 * content and opens the page. The single index list `mSelectedThingsIndex` is then filled by the
 * UI. Warrior methods read it as positions in WarriorSys's list, and equipment methods read it as
 * positions in the cached item list. Check methods gate the send, the melt methods write the
 * selection into TPacket and call GSocket.SendMsg, and each Calculate method walks the same
 * selection to total one kind of reward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class MeltingSys : Singleton<MeltingSys>
{
    /// <summary>
    /// Active tab. ClarifyCurrentForgeType can replace the requested kind, and PopUpReceivedMessage
    /// only reacts when this is Equip.
    /// </summary>
    public enum eKindOfForge : int
    {
        Warrior,
        Equip,
        Exchange,
    }

    /// <summary>
    /// Bit values let groups be combined, for example G_TOP01 | Long_Touch_MSG gives 5.
    /// </summary>
    [System.Flags]
    #region eUIGroup
    public enum eUIGroup : int
    {
        None = 0,
        G_TOP01 = 1 << 0,
        G_TOP02 = 1 << 1,
        Long_Touch_MSG = 1 << 2
    }
    #endregion eUIGroup

    /// <summary>
    /// OpenUI passes Melting to NextPage as an int page argument.
    /// </summary>
    public enum eUIState : int
    {
        None,
        Training, //训练(武将)
        Melting   //熔装(装备)
    }

    /// <summary>
    /// OpenUI always asks ItemSys for All. None sits after the real pages.
    /// </summary>
    public enum eMeltingPageKind : int
    {        
        All = 0,
        Weapon,
        Helmet,
        Armor,
        InnerArmor,
        Shoe,
        Treasure,
        None
    }

    //emerald starlight
    public const int EMERALD_STARLIGHT_ITEM_ID = 15015;

    //数组解释   row_0 row_1 row_2 row_3 row_4 (5行)
    //reduce front row number
    public const byte RIGHT_ONE_ROW = 5;
    //elements of each row
    public const byte RIGHT_MAX_NUM = 10;
    /// <summary>
    /// Both thresholds together decide whether a warrior uses the full reward formulas and counts
    /// toward emerald starlight: level &gt;= 10 and rarity &gt;= 2.
    /// </summary>
    public const ushort LOWEST_LEVEL_FOR_APPLYING_FORMULA = 10;
    public const byte LOWEST_RARITY_FOR_APPLYING_FORMULA = 2;


    //武将z默认状态
    public eUIState UIState = eUIState.None;

    //锻造种类
    public eKindOfForge ForgeKind = eKindOfForge.Warrior;

    //右边滚动条的参数
    public int NowSelectIdx = 0;

    //兑换界面传值标记
    public bool ExchangeUI = false;

    //数组做存储
    #region INITIAL_PROPERTY
    //根据品质起始值
    private readonly byte[] RATE_START_VALUE = new byte[]{0, 5, 15, 60, 100};

    //根据装备品质的积分计算用数组, 解释成绿色:2, 蓝色：5, 紫色:10, 金色:30
    private readonly byte[] EQUIP_VALUE = new byte[]{0, 2, 5, 10, 30};

    //Data array stores the index of things player selected.
    private List<int> mSelectedThingsIndex = new List<int>();

    /// <summary>
    /// Cached list of meltable items. In equipment mode the selected indices are positions in this
    /// list, so it must stay in step with what the UI shows. It is replaced by OpenUI outside
    /// exchange mode and by the ItemsWhichCanBeMelted setter.
    /// </summary>
    private List<ItemInfo> mItemsWhichCanBeMelted = new List<ItemInfo>();

    //兑换界面是否已初始化数据
    private bool mDataHasBeenInitialized = false;
    /// <summary>
    /// Sent as the first byte of the warrior melt packet. It also changes the credit, coin and
    /// warrior coin formulas.
    /// </summary>
    private bool mIsUsingEmeraldStarlight = false;
    #endregion INITIAL_PROPERTY

    #region ACCESSORY_PROPERTY
    /// <summary>
    /// Looked up again on every access. Because of the `as` cast, it yields null when the
    /// registered component is not a UI018_WarriorMulti.
    /// </summary>
    public UI018_WarriorMulti ForgeUI
    {
        get
        {
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.WarriorMulti) as UI018_WarriorMulti;
        }
    }

    /// <summary>
    /// Write-only. Assigning it replaces the cached list that equipment indices, TryGetItemData and
    /// LengthOfItemsWhichCanBeMelted read from.
    /// </summary>
    public List<ItemInfo> ItemsWhichCanBeMelted
    {
        set
        {
            mItemsWhichCanBeMelted = value;
        }
    }

    public int LengthOfItemsWhichCanBeMelted
    {
        get
        {
            return mItemsWhichCanBeMelted.Count;
        }
    }

    //是否已开始用绿宝石到剩武将上。
    public bool IsUsingEmeraldStarlight
    {
        get
        {
            return mIsUsingEmeraldStarlight;
        }
        set
        {
            mIsUsingEmeraldStarlight = value;
        }
    }
    #endregion ACCESSORY_PROPERTY


    #region UI_OPERATION
    /// <summary>
    /// Sets the flag that GetExcangeDataSuccess depends on, records the requested kind and, outside
    /// exchange mode, refreshes data and may change that kind. Calling it while the page is already
    /// visible refreshes the data without pushing the page again.
    /// </summary>
    public void OpenUI(eKindOfForge kind)
    {
        if (!mDataHasBeenInitialized)
        {
            mDataHasBeenInitialized = true;
        }

        ForgeKind = kind;

        // In exchange mode the cached lists and the requested ForgeKind are kept as they are.
        if (!ExchangeUI)
        {
            MarshalEntitiesData();
            ClarifyCurrentForgeType();
        }

        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.WarriorMulti))
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorMulti, GUtil.ToInt(eUIState.Melting));
    }
    #endregion UI_OPERATION


    #region UPDATE_LISTS
    //更新武将，装备列表数据
    private void MarshalEntitiesData()
    {
		// Fetches every page kind at once, so the cache holds all meltable equipment whatever
		// sub-tab the UI shows.
		mItemsWhichCanBeMelted = Singleton<ItemSys>.Inst.GetMeltingResult(eMeltingPageKind.All);

        // Must run before ClarifyCurrentForgeType, which reads the warrior count right after this
        // refresh.
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer, true);
    }

    /// <summary>
    /// Falls back to a tab that has something to show. Both lists empty gives Warrior. Equip with
    /// no items gives Warrior. Warrior with no warriors but at least one item gives Equip. Exchange
    /// is left alone unless both lists are empty.
    /// </summary>
    private void ClarifyCurrentForgeType()
    {
        if (mItemsWhichCanBeMelted.Count == 0 && Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0)
        {
            ForgeKind = eKindOfForge.Warrior;
        }
        else if (ForgeKind == eKindOfForge.Equip)
        {
            if (mItemsWhichCanBeMelted.Count == 0)
            {
                ForgeKind = eKindOfForge.Warrior;
            }
        }
        else if (ForgeKind == eKindOfForge.Warrior
                 && Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0
                 && mItemsWhichCanBeMelted.Count != 0)
        {
            ForgeKind = eKindOfForge.Equip;
        }
    }
    #endregion UPDATE_LISTS

    #region LIST_OPERATION
    //Add to Mix
    public void AddItemToSelectedItems(int index)
    {
        // Adding an index that is already selected does nothing, so the list never holds
        // duplicates.
        if (!mSelectedThingsIndex.Contains(index))
        {
            mSelectedThingsIndex.Add(index);
        }
    }

    //Remove data from Mix array according to giving array index
    public void RemoveItemFromSelectedItems(int index)
    {
        // Removing an index that is not selected does nothing.
        if (mSelectedThingsIndex.Contains(index))
        {
            mSelectedThingsIndex.Remove(index);
        }
    }

    //Remove all data stored in Mix array
    public void RemoveAllDataFromSelectedThings()
    {
        mSelectedThingsIndex.Clear();
    }

    //GetMulitSelect获得已经选中的装备数组角标对应的 装备id
    public int GetSingleDataFromSelectedThings(int index)
    {
        // int.MaxValue is returned when the list is empty or index is not below its count, so
        // callers get a sentinel instead of an exception.
        int tIdx = int.MaxValue;
        
        if (mSelectedThingsIndex.Count != 0)
        {
            if (mSelectedThingsIndex.Count > index)
            {
                if (GUtil.CheckIndex(mSelectedThingsIndex, index, ref tIdx))
                {
                    return tIdx;
                }
                else
                {
                    D.error("GetMulitSelect Error");
                }
            }
        }

        return tIdx;
    }

    public bool CheckDataIsInSelectedThings(int index)
    {
        return mSelectedThingsIndex.Contains(index);
    }

    //返回选中的数量  一设备或者武将为单位
    public int GetCountOfListOfSelectedThings()
    {
        return mSelectedThingsIndex.Count;
    }
    #endregion LIST_OPERATION

    #region CONDITION_ACCORDING
    //检测技能是否点过技能点, 检测突破5技能
    public bool CheckSkill(byte manIdx)
    {
        // Returns false when any slot from the third onward holds a skill whose kind is TUPO.
        // Slots 0 and 1 and empty slots (Id 0) are skipped. For example, ids [5, 7, 0, 12] are
        // false only if skill 12 is TUPO.
        sSaveMan tSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
        for (int i = 0; i < tSaveMan.SkillAy.Length; i++)
        {
            if (tSaveMan.SkillAy[i].Id == 0 || i == 0 || i == 1)
            {
                continue;
            }
            sSkillType tSkillInfo = Singleton<GData>.Inst.GetSkillData(tSaveMan.SkillAy[i].Id);
            if (tSkillInfo.Kind == (byte)GDefine.BASE_SKILL.TUPO)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs CheckSkill over every selected warrior and stops at the first failure. An empty
    /// selection gives true.
    /// </summary>
    public bool CheckLastHaveSkill()
    {
        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            if (!CheckSkill(Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)GetSingleDataFromSelectedThings(i))))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Like CheckLastHaveSkill, but each warrior must also pass CheckApt. A single rarity 3 warrior
    /// makes the whole list false.
    /// </summary>
    public bool CheckListSkill()
    {
        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            if (!CheckSkill(Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)GetSingleDataFromSelectedThings(i))))
            {
                return false;
            }

            if (!CheckApt(Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)GetSingleDataFromSelectedThings(i))))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rarity 0 to 2 passes and rarity 3 or above fails.
    /// </summary>
    private bool CheckApt(byte manIdx)
    {
        sSaveMan tman = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);

        if (Singleton<GData>.Inst.GetWarriorData(tman.ID).Rarity > 2) //紫色以上
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Owning exactly as many as needed passes. For example, 2 owned against 3 qualifying warriors
    /// gives false.
    /// </summary>
    public bool CheckEmeraldStarlightIsEnough()
    {
        ushort tCountPossessedEmeraldStarlightNumber = CountPossessedEmeraldStarlightNumber();
        byte tCountHowManyWarriorWouldConsumeEmeraldStarlight = CountHowManyWarriorWouldConsumeEmeraldStarlight();

        if (tCountPossessedEmeraldStarlightNumber < tCountHowManyWarriorWouldConsumeEmeraldStarlight)
        {
            return false;
        }

        return true;
    }

    //return how many emerald starlight the player has.
    public ushort CountPossessedEmeraldStarlightNumber()
    {
        // Total count of that item id in the bag, read from CompoundItemSys.
        ushort result = Singleton<CompoundItemSys>.Inst.GetBagItemTotalNum(EMERALD_STARLIGHT_ITEM_ID);

        return result;
    }

    // return how many warriors would utilize Emerald starlight.
    public byte CountHowManyWarriorWouldConsumeEmeraldStarlight()
    {
        // Counts selected warriors that meet both the rarity and level thresholds. Others consume
        // nothing. For example, a level 12 rarity 2 warrior counts, while a level 9 one does not.
        byte theAnswerEMS = 0; //EMS: Emerald starlight
        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            byte tNowManIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)mSelectedThingsIndex[i]);
            sSaveMan tMan = Singleton<GPlayerData>.Inst.GetWarrior(tNowManIdx);
            if (Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA &&
                tMan.Level.Lv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA)
            {
                theAnswerEMS++;
            }
        }

        return theAnswerEMS;

    }

    /// <summary>
    /// True as soon as one selected item in the cached list has GrowLv of 10 or more. Indices
    /// outside the list are skipped, and an empty selection gives false.
    /// </summary>
    public bool CheckGrowLv()
    {
        ItemInfo tItemInfo = null;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            if (TryGetItemData(mSelectedThingsIndex[i], ref tItemInfo))
            {
                if (tItemInfo.GrowLv >= 10)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// GrowLvEvent is handed to the box as its button callback, so pressing the button goes on to
    /// MeltEquipment.
    /// </summary>
    public void AskGrowLv()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
            GText.Get(21386),
            GText.Get(21387),
            null,
            0,
            GrowLvEvent,
            0,
            GText.Get(20001),
            TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Both arguments are ignored. The signature only has to fit the message box callback.
    /// </summary>
    private void  GrowLvEvent(GameObject Obj, int Num)
    {
        MeltEquipment();
    }


    #endregion CONDITION_ACCORDING


    #region MELTING_OPERATION
    //1 熔装武将
    public void MeltWarrior(GameObject Obj = null, int Num = 0)
    {
        // This overload fits a (GameObject, int) callback. The call below resolves to the
        // parameterless overload, which C# prefers when no optional arguments are omitted.
        MeltWarrior();
    }
    public void MeltWarrior()
    {


        // Packet layout is the starlight flag, then a count byte, then one byte per selected
        // warrior giving its WarriorSys data index, in selection order.
        TPacket.PushByte(IsUsingEmeraldStarlight);
        // Convert.ToByte throws OverflowException if more than 255 entries are selected.
        TPacket.PushByte(System.Convert.ToByte(mSelectedThingsIndex.Count));
        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            TPacket.PushByte(System.Convert.ToByte(Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)mSelectedThingsIndex[i])));
        }
        GSocket.SendMsg(4, 2, true);
    }

    //2 熔装装备
    public void MeltEquipment()
    {
        // Nothing is pushed or sent unless every selected index lies inside the cached item list.
        if (CheckSelectedItemsCanBeMelted())
        {
            ItemInfo tItemInfo = null;
            //数据包
            TPacket.PushByte((byte)mSelectedThingsIndex.Count);
            for (int i = 0; i < mSelectedThingsIndex.Count; i++)
            {
                // For each selected item the packet carries RealIdx then ID, after one count byte.
                // Two items therefore give count 2 followed by four words.
                tItemInfo = mItemsWhichCanBeMelted[mSelectedThingsIndex[i]];
                TPacket.PushWord(tItemInfo.RealIdx); //idx
                TPacket.PushWord(tItemInfo.ID); //id
            }

            //发送
            GSocket.SendMsg(3, 16, true);
        }
    }

    /// <summary>
    /// Guards the direct indexing in MeltEquipment. An empty selection or any index outside
    /// mItemsWhichCanBeMelted returns false before anything is pushed.
    /// </summary>
    private bool CheckSelectedItemsCanBeMelted()
    {
        if (mSelectedThingsIndex.Count == 0)
        {
            D.warn("Cannot progress melting process since the list of selected items is empty.");
            return false;
        }

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            if (!GUtil.CheckIndex(mItemsWhichCanBeMelted, mSelectedThingsIndex[i]))
            {
                D.warn(string.Format("Cannot progress melting process since the item: {0} is not in the list of available items.", mSelectedThingsIndex[i]));
                return false;
            }
        }

        return true;
    }
    #endregion MELTING_OPERATION


    #region EXCHANGE_OPERATION
    //Send inquiry to server
    public void SendInquiryExcangeData()
    {
        // The inquiry carries a single zero byte.
        TPacket.PushByte(0);
        GSocket.SendMsg(3, 34, true);
    }

    /// <summary>
    /// Acts only after OpenUI has set the flag and before ResetMeltingSysState clears it. If the
    /// store is closed, it clears the selection, goes back one page and opens the exchange product
    /// tab. If the store is open, it refreshes the store's list and button instead.
    /// </summary>
    public void GetExcangeDataSuccess()
    {
        if (mDataHasBeenInitialized)
        {
            if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store))
            {
                //STORE界面没有被打开
                RemoveAllDataFromSelectedThings();
                // The selection is cleared first so no indices survive into the next visit, then
                // the melting page is left before the store opens.
                MonoSingleton<UGUIManager>.Inst.LastPage();//关闭熔装界面
                Singleton<StoreSys>.Inst.OpenStoreUI(StoreSys.eStoreUI.Exchange,
                                                     StoreSys.eExchangeNum.Product); //打开兑换界面
            }
            else
            {
                //STORE界面以被打开
                Singleton<StoreSys>.Inst.UI.ScrollRefreshData();
                Singleton<StoreSys>.Inst.RefreshExChangeBtn();
            }
        }
    }
    #endregion EXCHANGE_OPERATION


    #region REWARDS_CALCULATION
    /// <summary>
    /// Per warrior: 10 * RATE_START_VALUE[rarity] * (rank - rarity), added only when rarity indexes
    /// the five-entry table and rank &gt;= rarity. For example, rarity 2 and rank 4 gives 10 * 15 *
    /// 2 = 300. Rarity 5 or more adds 0.
    /// </summary>
    public uint CalculateReturnedSoulStone()
    {

        uint theAnswerSS, tReturnValue, tPrivateConst;
        byte tRank, tRarity;
        sSaveMan tMan = new sSaveMan();

        theAnswerSS = tReturnValue = tPrivateConst = 0;
        tRarity = tRank = 0;

        for (int row = 0; row < mSelectedThingsIndex.Count; row++)
        {
            tReturnValue = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[row]);
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;
            tRank = tMan.Rank;
            tPrivateConst = GUtil.ToUint(tRarity + 1);

            // The rank test keeps the subtraction below from going under zero in unsigned
            // arithmetic.
            if (GUtil.CheckIndex(RATE_START_VALUE, GUtil.ToInt(tRarity)) && tRank + 1 >= tPrivateConst)
            {
                tReturnValue = 10u * RATE_START_VALUE[tRarity] * (tRank - tPrivateConst + 1);
            }

            // tReturnValue is unsigned, so this test is never true; a rank below rarity + 1 skips
            // the subtraction above and leaves the value at 0.
            if (tReturnValue < 0)
            {
                tReturnValue = 0;
            }
            theAnswerSS += tReturnValue;
        }

        return theAnswerSS;
    }

    /// <summary>
    /// For a qualifying warrior, sums GetPrestigeExpData Exp for levels 1 through Lv-1. Without
    /// starlight that sum is scaled by (rank + 1) / 10. Any other warrior adds floor(0.7 * Exp) for
    /// its current level.
    /// </summary>
    public uint CalculateReturnedCredit()
    {
        sSaveMan tMan = new sSaveMan();
        uint theAnswerC, tReturnValue, tWarriorLvCost;
        ushort tLv = tMan.Level.Lv;

        theAnswerC = tReturnValue = tWarriorLvCost = 0;
        byte tRank = 0;
        byte tRarity = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tWarriorLvCost = 0;
            tLv = tMan.Level.Lv;
            tRank = tMan.Rank;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;

            if (tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA && 
                tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA)
            {
                // j runs 0 to Lv-2 and reads level j+1, so a level 12 warrior sums the entries for
                // levels 1 to 11.
                for (int j = 0; j < tLv - 1; j++)
                {
                    tWarriorLvCost += Singleton<GData>.Inst.GetPrestigeExpData(GUtil.ToUshort(j + 1)).Exp;
                }

               if (!mIsUsingEmeraldStarlight)
                    tWarriorLvCost = GUtil.ToUint(tWarriorLvCost * ((tRank + 1) / 10.0f));

                theAnswerC += tWarriorLvCost;
            }
            else
            {
                theAnswerC += ( Convert.ToUInt32( Math.Floor( Singleton<GData>.Inst.GetPrestigeExpData(tMan.Level.Lv).Exp * 0.7 ) ) );
            }
        }

        return theAnswerC;
    }

    /// <summary>
    /// For each qualifying warrior, every skill at level L &gt; 0 adds 0 + 1 + ... + (L-1). The
    /// total is multiplied by 350 and, without starlight, scaled by (rank + 1) / 10. Non-qualifying
    /// warriors add nothing.
    /// </summary>
    public uint CalculateReturnedCoin()
    {
        sSaveMan tMan = new sSaveMan();
        uint theAnswerC, tReturnValue, tSkillLvCost;
        byte tRank, tRarity;
        ushort tLv = 0;

        theAnswerC = tReturnValue = tSkillLvCost = 0;
        tRank = tRarity = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tSkillLvCost = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tRank = tMan.Rank;
            tLv = tMan.Level.Lv;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;

            if (tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA &&
                tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA)
            {
                for (int j = 0; j < tMan.SkillAy.Length; j++)
                {
                    if (tMan.SkillAy[j].Lv > 0)
                    {
                        // For example, skill levels 3 and 5 add 3 and 10, so the warrior's raw
                        // total is 13, or 4550 after the multiply.
                        tSkillLvCost += CalculateSumOfArithmeticProgressionWithCommonDifferenceOfOne(0, GUtil.ToUint(tMan.SkillAy[j].Lv - 1));
                    }
                }

                tSkillLvCost *= 350;

                if (!mIsUsingEmeraldStarlight)
                {
                    // Multiplying before dividing keeps integer precision: 4550 * 5 / 10 = 2275,
                    // while dividing 5 by 10 first would give 0.
                    tSkillLvCost = tSkillLvCost * GUtil.ToUint(tRank + 1);
                    tSkillLvCost /= 10;
                }

                theAnswerC += tSkillLvCost;
            }
        }

        return theAnswerC;
    }

    /// <summary>
    /// Totals debris per debris item id, then re-keys the totals by the item's display text.
    /// Warriors whose id cannot be resolved add nothing, and amounts for the same id are merged.
    /// </summary>
    public Dictionary<string, uint> CalculateReturnedDebris()
    {
        Dictionary<ushort, uint> tTheAnswerD4M = new Dictionary<ushort, uint>();
        Dictionary<string, uint> tTheAnswerAsWell = new Dictionary<string, uint>();
        sSaveMan tMan = new sSaveMan();
        ushort tMosaicId = 0;
        byte tRank, tRarity;

        tRank = tRarity = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tRank = tMan.Rank;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;

            if (FindCorrespondingDebrisID(tMan, ref tMosaicId))
            {
                // Rarity 2 and up gives MosaicNum * (rank - rarity). For example, MosaicNum 10,
                // rank 5 and rarity 3 gives 20. Lower rarities give a flat (rarity + 1) * 10, so
                // rarity 0 gives 10 and rarity 1 gives 20.
                if (tRarity >= 2)
                {
                    //已紫色为底  折算金色碎片
                    if (tTheAnswerD4M.ContainsKey(tMosaicId))
                    {
                        tTheAnswerD4M[tMosaicId] += GUtil.ToUint(Singleton<GData>.Inst.GetItemType(tMosaicId).MosaicNum * (tRank - tRarity));
                    }
                    else
                    {
                        tTheAnswerD4M.Add(tMosaicId, Singleton<GData>.Inst.GetItemType(tMosaicId).MosaicNum * GUtil.ToUint(tRank - tRarity));
                    }
                }
                else
                {
                    if (tTheAnswerD4M.ContainsKey(tMosaicId))
                    {
                        tTheAnswerD4M[tMosaicId] += GUtil.ToUint((tRarity + 1) * 10);
                    }
                    else
                    {
                        tTheAnswerD4M.Add(tMosaicId, GUtil.ToUint((tRarity + 1) * 10));
                    }
                }
            }
        }

        // Zero totals are dropped, for example a warrior whose rank equals its rarity, so the
        // result lists only debris actually returned.
        foreach (var tItem in tTheAnswerD4M)
        {
            if (tItem.Value != 0)
            {
                string tKeyString = GText.Get(Singleton<GData>.Inst.GetItemType(tItem.Key).Name);
                tTheAnswerAsWell.Add(tKeyString, tItem.Value);
            }
        }

        return tTheAnswerAsWell;
    }

    /// <summary>
    /// For rarity &gt;= Purple - 1 and level &gt;= 10, scans every item type for the first
    /// MATTER_EXP item whose first BaseValueAy UpBound equals the warrior's ID. Rarities one below
    /// Blue and one below Green map to fixed ids instead. Any other case returns false and leaves
    /// debrisID unchanged.
    /// </summary>
    private bool FindCorrespondingDebrisID(sSaveMan theMan, ref ushort debrisID)
    {
        byte tRarity = Singleton<GData>.Inst.GetWarriorData(theMan.ID).Rarity;
        if (tRarity >= (GUtil.ToByte(eColorLv.Purple) - 1))
        {
            if (theMan.Level.Lv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA)
            {
                List<sItemType> tAllItems = Singleton<GData>.Inst.GetAllItemType().Values.ToList<sItemType>();

                for (int i = 0; i < tAllItems.Count; i++)
                {
                    if (tAllItems[i].BaseValueAy[0].UpBound == theMan.ID)
                    {
                        if (tAllItems[i].Kind == (byte)eType.MATTER_EXP)
                        {
                            debrisID = tAllItems[i].ID;
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            if (tRarity == (GUtil.ToByte(eColorLv.Blue) - 1))
            {
                debrisID = 15011;
                return true;
            }
            else if (tRarity == GUtil.ToByte(eColorLv.Green) - 1)
            {
                debrisID = 15010;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only qualifying warriors at exactly rank 7 return anything: 10 each, or 50 with starlight.
    /// For example, qualifying ranks 7, 7 and 5 with starlight give 100.
    /// </summary>
    public uint CalculateReturnedWarriorCoin()
    {
        sSaveMan tMan = new sSaveMan();
        uint theAnswerWC, tReturnValue, tEachEmeraldWarriorCost;
        ushort tLv = 0;
        byte tRarity = 0;

        theAnswerWC = tReturnValue = tEachEmeraldWarriorCost = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tEachEmeraldWarriorCost = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tLv = tMan.Level.Lv;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;

            if (tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA &&
                tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA)
            {
                if (tMan.Rank == 7)
                {
                    tEachEmeraldWarriorCost = 10;

                    if (IsUsingEmeraldStarlight)
                        tEachEmeraldWarriorCost = 50;

                }

                theAnswerWC += tEachEmeraldWarriorCost;
            }
        }

        return theAnswerWC;
    }


    /// <summary>
    /// Rows of the table are chosen by rarity - Purple + 1 and columns by rank - 3, so rank 4 reads
    /// column 1. A row 0 warrior at rank 4 gets 30.
    /// </summary>
    public uint CalculateReturnedTigerCoin()
    {
        // const value row:attribute, column:rank
        uint[,] tConstArray = new uint[,]
        {
            {0, 30, 120, 270, 270},  { 0,0,90,240,240 }, { 0,0,0,150,150 }
        };

        sSaveMan tMan = new sSaveMan();
        uint theAnswerTC, tReturnValue, tEachTigerWarriorCost;
        byte tRank, tRarity;
        ushort tLv = 0;

        theAnswerTC = tReturnValue = tEachTigerWarriorCost = 0;
        tRank = tRarity = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tEachTigerWarriorCost = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tRank = tMan.Rank;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;
            tLv = tMan.Level.Lv;

            if (tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA &&
                tRank > 2 &&
                tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA)
            {
                //Proceed with data check, stop the execution while it's out of sight
                if ((tRarity - GUtil.ToByte(eColorLv.Purple) + 1) * (tRank - 2 - 1 + 1) > tConstArray.Length)
                {
                    D.error("Cannot find proper value of returned tiger coin. Might out of the range.");
                    break;
                }
                tEachTigerWarriorCost = tConstArray[(tRarity - GUtil.ToByte(eColorLv.Purple) + 1), tRank - 2 - 1];
                theAnswerTC += tEachTigerWarriorCost;
            }
        }

        return theAnswerTC;
    }

    
    /// <summary>
    /// For qualifying warriors, office level below 3 gives 0, levels 3 to 6 give 1 + 2 * (level -
    /// 3)^3, which is 1, 3, 17 and 55, and level 7 and above stays at 55.
    /// </summary>
    public uint CalculateReturnedInferiorPack()
    {
        sSaveMan tMan = new sSaveMan();
        uint theAnswerIP, tReturnValue, tEachWarriorConstOfIP;
        ushort tLv = 0;
        byte tOfficerLv, tRarity;

        theAnswerIP = tReturnValue = tEachWarriorConstOfIP = 0;
        tOfficerLv = tRarity = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tEachWarriorConstOfIP = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tLv = tMan.Level.Lv;
            tOfficerLv = Singleton<GData>.Inst.GetRankData(tMan.Officer).OfficeLevel;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;

            if (tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA &&
                tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA)
            {
                if (tOfficerLv < 3)
                {
                    tEachWarriorConstOfIP = 0;
                }
                else if (tOfficerLv >= 3 && tOfficerLv <= 6)
                {
                    tEachWarriorConstOfIP = GUtil.ToUint(1 + Math.Pow((tOfficerLv - 3), 3) * 2);
                }
                else if (tOfficerLv >= 7)
                {
                    tEachWarriorConstOfIP = GUtil.ToUint(1 + Math.Pow(3, 3) * 2);
                }

                theAnswerIP += tEachWarriorConstOfIP;
            }
        }

        return theAnswerIP;
    }

    /// <summary>
    /// Only office level 7 or more returns anything, as 1 + 9 * (level - 7)^3: level 7 gives 1,
    /// level 8 gives 10 and level 9 gives 73.
    /// </summary>
    public uint CalculateReturnedSuperiorPack()
    {
        sSaveMan tMan = new sSaveMan();
        uint theAnswerSP, tReturnValue, tEachWarriorConstOfSP;
        ushort tLv = 0;
        byte tRarity, tOfficerLv;

        theAnswerSP = tReturnValue = tEachWarriorConstOfSP = 0;
        tRarity = tOfficerLv = 0;

        for (int i = 0; i < mSelectedThingsIndex.Count; i++)
        {
            tEachWarriorConstOfSP = 0;
            tMan = GetSaveMan(mSelectedThingsIndex[i]);
            tLv = tMan.Level.Lv;
            tRarity = Singleton<GData>.Inst.GetWarriorData(tMan.ID).Rarity;
            tOfficerLv = Singleton<GData>.Inst.GetRankData(tMan.Officer).OfficeLevel;

            if (tLv >= LOWEST_LEVEL_FOR_APPLYING_FORMULA && 
                tRarity >= LOWEST_RARITY_FOR_APPLYING_FORMULA)
            {
                if (tOfficerLv >= 7)
                {
                    tEachWarriorConstOfSP = GUtil.ToUint(1 + Math.Pow((tOfficerLv - 7), 3) * 9);
                }

                theAnswerSP += tEachWarriorConstOfSP;
            }
        }
        return theAnswerSP;
    }

    //Help function to get specific warrior data
    private sSaveMan GetSaveMan(int index)
    {
        byte tIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(Convert.ToUInt16(index));
        sSaveMan tMan = Singleton<GPlayerData>.Inst.GetWarrior(tIdx);
        return tMan;
    }

    //Help function to calculate sum of all terms in arithmetic progression (or arithmetic series) with common difference of one.
    private uint CalculateSumOfArithmeticProgressionWithCommonDifferenceOfOne(uint firstNumber, uint lastNumber)
    {
        uint NthTerm = lastNumber - firstNumber + 1;

        uint AnswerDigit = NthTerm * (firstNumber + lastNumber) / 2;

        return AnswerDigit;
    }

    /// <summary>
    /// Gives 10 * kind weight * EQUIP_VALUE[rarity - 1] * (start + 1). A rarity outside 1 to 5
    /// returns 0. For example, a helmet (weight 3) at rarity 3 and start 2 gives 10 * 3 * 5 * 3 =
    /// 450.
    /// </summary>
    public uint GetEquipSoldStone(byte kind, int rarity, int start)
    {
        byte tValue = 0;
        int tAnswer = 0;

        if (GUtil.CheckIndex(EQUIP_VALUE, rarity - 1, ref tValue))
            tAnswer = 10 * EquipmentFormula(kind) * tValue * (start + 1);

        return (uint)tAnswer;
    }

    //装备计算比例统一
    private byte EquipmentFormula(byte Kind)
    {
        byte tValue = 0;

        if (Kind == GUtil.ToByte(ItemSys.eEquipKind.Helmet)
            || Kind == GUtil.ToByte(ItemSys.eEquipKind.Armor)
            || Kind == GUtil.ToByte(ItemSys.eEquipKind.Shoe))
        {
            tValue = 3;
        }
        else if (Singleton<ItemSys>.Inst.CheckKindRange(Kind,
                 ItemSys.eItemKindRange.WeaponRangeStart_101,
                 ItemSys.eItemKindRange.WeaponRangeEnd_109))
        {
            tValue = 4;
        }
        else if (Kind == GUtil.ToByte(ItemSys.eEquipKind.InnerArmor)
                 || Kind == GUtil.ToByte(ItemSys.eEquipKind.Mounts))
        {
            tValue = 5;
        }
        else if (Kind == GUtil.ToByte(ItemSys.eEquipKind.Treasure))
        {
            tValue = 6;
        }

        return tValue;
    }
    #endregion REWARDS_CALCULATION

    #region DISMANTLE_OPERATION
    /// <summary>
    /// colorLv is one-based here: colorLv 1 reads the first GrowDataAy entry.
    /// </summary>
    public uint GetDismantleGrowItemValue(byte growLv, byte colorLv)
    {
        uint tTemp = 0;

        tTemp = Singleton<GData>.Inst.GetGrowItem(growLv).GrowDataAy[colorLv - 1].GetValue;

        return tTemp;
    }
    #endregion DISMANTLE_OPERATION

    #region EXTEND_OPERATION
    /// <summary>
    /// Only Equip mode shows anything. Two rewards show a short message with both amounts, three
    /// rewards fill the other text into a one-button box, and any other count shows nothing.
    /// </summary>
    public void PopUpReceivedMessage(sPrizeReward[] returnedItems)
    {
        if (ForgeKind == eKindOfForge.Equip)
        {
            string tStr = String.Empty;
            tStr = returnedItems.Length == 2 ?
                   GText.Get(21389) :
                   GText.Get(21390);

            if (returnedItems.Length == 2)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.HideBg, string.Format(tStr, returnedItems[0].Num, returnedItems[1].Num));
            }
            else if (returnedItems.Length ==3 )
            {
                tStr = string.Format(tStr, returnedItems[0].Num, returnedItems[1].Num, returnedItems[2].Num);

                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21385), tStr,null, 0, null, 0,string.Empty, TextAnchor.MiddleCenter);
            }
        }
    }
    #endregion EXTEND_OPERATION

    #region OUTSIDER_FORGIVENESS
    //Outsiders, try to flip it over.
    public bool TryGetItemData(int Idx, ref ItemInfo itemInfo)
    {
        // The result comes straight from GUtil.CheckIndex over the cached item list, which
        // CheckGrowLv relies on to skip indices outside it.
        return GUtil.CheckIndex(mItemsWhichCanBeMelted, Idx, ref itemInfo);
    }

    /// <summary>
    /// Anchored to the transform ForgeUI supplies, so the melting page component must be registered
    /// when this runs.
    /// </summary>
    public void PlayEffect()
    {
        MonoSingleton<EffectSys>.Inst.Play(EShowParticle.GUI, 57, 0, false, ForgeUI.GetEffectPosTransform());
    }
    #endregion OUTSIDER_FORGIVENESS
    /// <summary>
    /// After this, GetExcangeDataSuccess does nothing until OpenUI runs again.
    /// </summary>
    public void ResetMeltingSysState()
    {
        mDataHasBeenInitialized = false;
    }
}
