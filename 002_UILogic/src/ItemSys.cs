/*
 * Keeps the player's bag as dictionaries keyed by bag slot index and builds sorted, filtered item
 * lists for the bag, upgrade, melting, warrior-equip, shop and auction screens. InitData copies
 * the bag array from GPlayerData, clears all state, and puts each filled slot into mOriginalDic
 * and into exactly one of three partitions by kind: weapons (101–109), equipment (110–115) or
 * everything else. UpdateItemData and RemoveItemData keep the master dictionary and the partitions
 * in step after that. Page requests go through enum-keyed handler tables built in Init, and each
 * handler writes the shared mResultList, which most getters return directly, so each request
 * replaces the previous view. Count, capacity and red-dot helpers scan mOriginalDic and compare it
 * with the bag sizes held by GPlayerData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
/// <summary>
/// 道具系統
/// </summary>
public partial class ItemSys : Singleton<ItemSys>
{
    /// <summary>
    /// 裝備種類
    /// </summary>
    public enum eEquipKind
    {
        /// <summary>
        /// Weapon is 0, not a kind byte. GetEquipKind and ConverToEquipKind map every weapon kind
        /// from 101 to 109 onto it, while every other member equals its item kind byte, so it
        /// converts directly.
        /// </summary>
        Weapon = 0,  //武器
        /// <summary>
        /// Helmet through Mounts use the kind bytes 110–115, which are the same bounds as
        /// EquipRangeStart_110 and EquipRangeEnd_115.
        /// </summary>
        Helmet = 110,   //頭盔
        Armor = 111,  //盔甲
        InnerArmor = 112,  //內甲
        Shoe = 113,  //靴子
        Treasure = 114,  //寶物
        /// <summary>
        /// Mounts is the last equipment kind. All three melting filters drop it, so mounts never
        /// show up as melting candidates.
        /// </summary>
        Mounts = 115,  //坐騎
    }

    /// <summary>
    /// Item grade; Normal is the default a new record starts with.
    /// </summary>
    public enum eItemGrade
    {
        /// <summary>
        /// The only grade defined here.
        /// </summary>
        Normal,
    }

    /// <summary>
    /// Each value is a weapon item kind byte inside WeaponRangeStart_101..WeaponRangeEnd_109.
    /// GetKindRangeData&lt;T&gt; compares them with record kinds through Convert.ToByte.
    /// </summary>
    public enum eWeaponKind
    {
        Knife = 101,
        Sword = 102,
        Pike = 103,
        BigAx = 105,
        Bow = 106,
        Fist = 107,
        Fan = 108,
        Staff = 109,
    }

    /// <summary>道具種類 </summary>
    public enum eItemKind
    {
        /// <summary>未歸隊武將  </summary>
        Warrior_15 = 15,
        /// <summary>寵物 </summary>
        Pet_54 = 54,
        /// <summary>碎片   </summary>
        Fragment_116 = 116,
        /// <summary>武功秘笈    </summary>
        MartialSort_117 = 117,
        /// <summary>陣法秘笈 </summary>
        FormationBook_151 = 151,
        /// <summary>武將卡       </summary>
        WarriorCard_154 = 154,
        /// <summary>隨身道具 (可合併)      </summary>
        PortableItem_155 = 155,
        /// <summary>官職道具        </summary>
        OfficialRank_156 = 156,
        /// <summary>百工秘笈        </summary>
        ProductionBook_157 = 157,
        /// <summary>百工素材        </summary>
        ProductionMaterials_158 = 158,
        /// <summary>珠寶     </summary>
        Orb_159 = 159,
        /// <summary>符石        </summary>
        RuneStone_160 = 160,
        /// <summary>特產      </summary>
        Specialty_161 = 161,
        /// <summary>好感年禮      </summary>
        FavorabilityGift_162 = 162,
        /// <summary>英雄卡         </summary>
        HeroCard_163 = 163,
        /// <summary>英雄榜投票       </summary>
        Solicitation_164 = 164,
        /// <summary>遺跡探險    </summary>
        Ruins_165 = 165,
        /// <summary>附加數值道具(可合併)    </summary>
        AddValueItem_166 = 166,
        /// <summary>坐騎轉換卡   </summary>
        MountConversion_167 = 167,
        /// <summary>成長道具   </summary>
        GrowItem_168 = 168,
        /// <summary>馬賽克    </summary>
        Mosaic_169 = 169,
        /// <summary>挖掘工具    </summary>
        ExcavatorsTool_170 = 170,
        /// <summary>鏟子   </summary>
        Shovel_171 = 171,
        /// <summary>裝備重鑄  (可合併)    </summary>
        Recasting_172 = 172,
        /// <summary>增加PK挑戰次數   </summary>
        AddPKCount_173 = 173,
        /// <summary>武將技能強化道具  </summary>
        SkillUpgrade_174 = 174,
        /// <summary>比武場跳過時間 </summary>
        PracticeRefresh_175 = 175,
        /// <summary>修練場時間加倍 </summary>
        PracticeDouble_176 = 176,
        /// <summary>通緝令  </summary>  
        Wanted_177 = 177,
        /// <summary>解除通緝  </summary>
        CanceWanted_178 = 178,
        /// <summary>增加武將忠誠度   </summary>
        LoyaltyBodycare_179 = 179,
        /// <summary>武將召喚   </summary>
        Summon_180 = 180,
        /// <summary>昇級武將技能</summary>
        SkillUpgradingNotExplosion_181 = 181,
        /// <summary>和好武將     </summary>
        Friendly_182 = 182,
        /// <summary>任務作為道具    </summary>
        CollectedByItem_183 = 183,
        /// <summary>鍊化卡    </summary>
        AgingItem_184 = 184,
        /// <summary>慶功麵包     </summary>
        Bun_185 = 185,
        /// <summary>紀律值增加道具</summary>
        DisciplineValue_186 = 186,
        /// <summary>境界洗練  </summary>
        Realm_187 = 187,
        /// <summary>人參果</summary>
        GinsengFruit_188 = 188,
        /// <summary>永生碎片</summary>
        PermanentImmortality_189 = 189,
        /// <summary>夥伴卡</summary>
        LegionMaterial_190 = 190,
        /// <summary>chocolate</summary>
        Bouquet_191 = 191,
        /// <summary>援軍令使用道具</summary>
        ReinforcementsOrder_192 = 192,
        /// <summary>鑰匙</summary>
        Key_193 = 193,
        /// <summary>寶箱    </summary>
        TreasureBox_194 = 194,
        /// <summary>聯盟改名  </summary>
        ChangeLegionName_196 = 196,
        /// <summary>寵物蛋    </summary>
        PetEgg_197 = 197,
        /// <summary>體力提升道具</summary>
        PetStamina_198 = 198,
        /// <summary>寵物技能增加</summary>
        PetSkill_199 = 199,
        /// <summary>翡翠星光</summary>
        EmeraldStarlight_200 = 200,
       
        //=================Support=================
        /// <summary>查詢裝備武器道具 </summary>
        WeaponALL_256 = 256,
        /// <summary>查詢裝備武器道具 </summary>
        EquipALL_257 = 257,

        /// <summary>
        /// Coin_116 has the same value as Fragment_116, so the two names compare equal as kind
        /// bytes, and any check for Fragment_116 also matches this value.
        /// </summary>
        Coin_116 = 116,
    }

    /// <summary>
    /// Several members are compared directly against item kind bytes (Flag_29, DynamicFlag_30,
    /// JailWarrior_50 in the stack checks), so these numbers share the kind byte space as well as
    /// naming value types.
    /// </summary>
    public enum eItemValueKind
    {
        /// <summary>無</summary>
        None = 0,
        /// <summary>金币_1 </summary>
        GoldMoney_1 = 1,
        /// <summary>金币_2 </summary>
        GoldMoney_2 = 2,
        /// <summary>銀幣_3 </summary>
        Money_3 =3,
        /// <summary>聖瞻章  </summary>
        Bouns_4 =4,
        /// <summary>活動代幣(冲值乘10 )</summary>
        ActivityCoin_5 =5,
        /// <summary>經歷   </summary>
        Exp_6 =6,
        /// <summary>點劵(能出售出去的)  </summary>
        LimitedGoldMoney_7 =7,
        /// <summary>聲望_1   </summary>
        Prestige_8 =8,
        /// <summary>聲望_2   </summary>
        Prestige_9 =9,
        /// <summary>聲望_3   </summary>
        Prestige_10 =10,
        /// <summary>銀幣 = (Number-Mend(X*Number,Y))*Z 三參數g_CommVariableTab</summary>
        MoneyFormula_11 =11,
        /// <summary>武將經歷= (Number-Mend(X*Number,Y))*Z 三參數g_CommVariableTab</summary>
        EXPFormula_12 =12,
        /// <summary>兌換戰功碼</summary>
        SaveMilitaryMedals_16 =16,
        /// <summary>戰功碼 = (Number-Mend(X*Number,Y))*Z 三參數g_CommVariableTab</summary>
        SaveMilitaryMedalsFormula_17 =17,
        /// <summary>武將忠誠度</summary>
        PersonalLoyalty_18 =18,
        /// <summary>武將恩愛度</summary>
        Intimate_19 =19,
        /// <summary>陣營值   </summary>
        Camp_21 =21,
        /// <summary>商力值   </summary>
        Commerce_22 =22,
        /// <summary>武器科技研發</summary>
        ArmsTechnologyPoint_23 =23,
        /// <summary>解鎖研發武器科技</summary>
        ArmsUnlock_24 =24,
        /// <summary>聯盟貨幣</summary>
        CampCurrency_25 =25,
        /// <summary>兌換武功秘笈</summary>
        SkillBook_26 =26,
        /// <summary>榮譽值</summary>
        Honor_27 =27,
        /// <summary>PK值 </summary>
        PKCoin_28 =28,
        /// <summary>旗標   </summary>
        Flag_29 =29,
        /// <summary>動態旗標</summary>
        DynamicFlag_30 =30,
        /// <summary>背包數量</summary>
        BagSapce_38 =38,
        /// <summary>打書         </summary>
        GrowValue_42 =42,
        /// <summary>武將薪水 = Number </summary>
        Salaries_43 =43,
        /// <summary>武將好友欄 </summary>
        FriendSpace_44 =44,
        /// <summary>武將武力</summary>
        Power_45 =45,
        /// <summary>武將體力</summary>
        Vitality_46 =46,
        /// <summary>武將資質</summary>
        RD_47 =47,
        /// <summary>武將資質AVD</summary>
        AdvancedRD_48 =48,
        /// <summary>武將強化道具</summary>
        SoulStone_49 =49,
        /// <summary>以實體道具招收武將，套用重複武將邏輯，再回傳優先陣容 </summary>
        JailWarrior_50 =50,
        /// <summary>
        /// Stamina_1, TitleChest_29 and AttackBuffChest_30 reuse the values of GoldMoney_1, Flag_29
        /// and DynamicFlag_30. C# allows this, so each pair compares equal, and converting one of
        /// these values to its name may give either member.
        /// </summary>
        Stamina_1 = 1,
        WarriorCard_15 = 15,
        TitleChest_29 = 29,
        AttackBuffChest_30 = 30,
    }


    /// <summary>用來定義道具種類的大類型</summary>
    public enum eItemKindRange
    {
        /// <summary>空格範圍_起始  </summary>
        SpaceKindSart_31 = 31,
        /// <summary>空格範圍_結束 </summary>
        SpaceKindEnd_41 = 41,
        /// <summary>武器範圍_起始  </summary>
        WeaponRangeStart_101 = 101,
        /// <summary>武器範圍_結束 </summary>
        WeaponRangeEnd_109 = 109,
        /// <summary>裝備範圍_起始  </summary>
        EquipRangeStart_110 = 110,
        /// <summary>裝備範圍_結束  </summary>
        EquipRangeEnd_115 = 115,
        /// <summary>消耗品範圍_開始 </summary>
        ConsumablesRangeStart_151 = 151,
        /// <summary>消耗品範圍_結束 </summary>
        ConsumablesRangeEnd_254 = 254,

    }

    /// <summary>目前初始化完成狀態</summary>
    public bool InitFlag = false;
    /// <summary>
    /// Handler table for bag pages. Init fills it, and SetBagSortItemResult calls Action(kind) to
    /// get the handler for a page; that handler then rebuilds mResultList.
    /// </summary>
    private EnumerateDelegate<BagSys.eBagPageKind, PageKind> mBagSortFun;
    /// <summary>
    /// Handler table for melting pages, used by SetMeltingPageResult the same way.
    /// </summary>
    private EnumerateDelegate<MeltingSys.eMeltingPageKind, PageKind> mMeltingSortFun;
    /// <summary>
    /// Handler table for upgrade-item pages, keyed by equipment kind and used by
    /// SetGrowItemPageResult.
    /// </summary>
    private EnumerateDelegate<ItemSys.eEquipKind, PageKind> mGrowItemSortFun;
    /// <summary>
    /// Handler table for auction launch pages, used by AuctionLaunchSort.
    /// </summary>
    private EnumerateDelegate<AuctionSys.ePageKind, PageKind> mAuctionPopSortFun;
    /// <summary>
    /// Shared output buffer. Handlers either Clear it or replace it with a new list, and most
    /// public getters return it directly. A list a caller got earlier can therefore be emptied by
    /// the next bag "all" request, or stop being the current view once another handler assigns a
    /// new one.
    /// </summary>
    private List<ItemInfo> mResultList = new List<ItemInfo>();
    /// <summary>沒使用過的新道具  </summary>
    private List<ushort> mNewItem = new List<ushort>();

    /// <summary>道具表  </summary>
    private Dictionary<ushort, ItemInfo> mOriginalDic = new Dictionary<ushort, ItemInfo>();


    /// <summary>
    /// Partition for kinds 101–109, filled by DicFilter and UpdateDic.
    /// </summary>
    private Dictionary<ushort, ItemInfo> mWeaponDic = new Dictionary<ushort, ItemInfo>();
    /// <summary>
    /// Partition for kinds 110–115.
    /// </summary>
    private Dictionary<ushort, ItemInfo> mEquipDic = new Dictionary<ushort, ItemInfo>();
    /// <summary>
    /// Partition for every kind outside 101–115, including fragments (116), warriors (15) and kinds
    /// 151–254.
    /// </summary>
    private Dictionary<ushort, ItemInfo> mConsumablesDic = new Dictionary<ushort, ItemInfo>();

    /// <summary>
    /// Runs as the Singleton initialisation hook and only builds the four handler tables. No bag
    /// data is loaded until InitData runs.
    /// </summary>
    protected override void Init()
    {
        // Eight bag handlers: all items, equipment, fragments, consumables, three placeholders
        // that only log a warning, and an empty one. The last four leave mResultList unchanged, so
        // GetBagItemResult returns the previous view for those pages.
        this.mBagSortFun = new EnumerateDelegate<BagSys.eBagPageKind, PageKind>(
        new PageKind[]{
                new PageKind(this.BagPageKindAll),
                new PageKind(this.BagPageKindEquip),
                new PageKind(this.BagPageKindFragment),
                new PageKind(this.BagPageKindConsumables),
                new PageKind(this.BagPageKindTemp1),
                new PageKind(this.BagPageKindTemp2),
                new PageKind(this.BagPageKindTemp3),
                new PageKind(this.BagNone)
         });

        // Melting handlers: all equipment, weapon range, the five single equipment kinds other
        // than mounts, and an empty one.
        this.mMeltingSortFun = new EnumerateDelegate<MeltingSys.eMeltingPageKind, PageKind>(
        new PageKind[]{
                new PageKind(this.MeltingPageKindAll),
                new PageKind(this.MeltingPageKindWeapon),
                new PageKind(this.MeltingPageKindHelmet),
                new PageKind(this.MeltingPageKindArmor),
                new PageKind(this.MeltingPageKindInnerArmor),
                new PageKind(this.MeltingPageKindShoe),
                new PageKind(this.MeltingPageKindTreasure),
                new PageKind(this.MeltingNone)
         });

        // Upgrade handlers for weapons and the five equipment kinds; Mounts has no dedicated
        // handler in this table.
        this.mGrowItemSortFun = new EnumerateDelegate<ItemSys.eEquipKind, PageKind>(
        new PageKind[]{
                new PageKind(this.GrowItemPageKindWeapon),
                new PageKind(this.GrowItemPageKindHelmet),
                new PageKind(this.GrowItemPageKindArmor),
                new PageKind(this.GrowItemPageKindInnerArmor),
                new PageKind(this.GrowItemPageKindShoe),
                new PageKind(this.GrowItemPageKindTreasure),
                new PageKind(this.GrowItemNone)
         });

        // Auction handlers. Only the equipment and other-item handlers rebuild mResultList; the
        // warrior and none handlers have empty bodies.
        this.mAuctionPopSortFun = new EnumerateDelegate<AuctionSys.ePageKind, PageKind>(
        new PageKind[]{
                new PageKind(this.AuctionEquipLaunchSort),
                new PageKind(this.AuctionOtherLaunchSort),
                new PageKind(this.AuctionWarriorLaunchSort),
                new PageKind(this.AuctionNone)
         });
    }

    /// <summary>
    /// 初始化玩家道具(進入遊戲時或再進入遊戲時)        
    /// </summary>
    public void InitData()
    {
        // Holds the record produced by TryGetItemInfo for the current slot; it is reassigned on
        // each loop pass.
        ItemInfo itemInfo = null;

        // The loop works on a copy of the bag array taken before any state is reset. The loop
        // index i is the bag slot and becomes the record's RealIdx through TryGetItemInfo.
        sSaveItem[] bagSaveItems = new sSaveItem[Singleton<GPlayerData>.Inst.GetBagItemAy.Length];

        Singleton<GPlayerData>.Inst.GetBagItemAy.CopyTo(bagSaveItems, 0);

        // Clear empties all four dictionaries, the result list and mNewItem, and sets InitFlag to
        // false. InitFlag is not set back to true in this method.
        Clear();

        // The slot counter is a ushort because slot indexes are stored as ushort keys throughout
        // this class.
        for (ushort i = 0; i < bagSaveItems.Length; i++)
        {
            // An ID of 0 marks an empty slot. It gets no record, so bag counts below only see
            // filled slots.
            if (bagSaveItems[i].ID == 0)
            {
                continue;
            }

            // Slots that GFunction cannot turn into an ItemInfo are skipped silently and never
            // appear in any dictionary.
            if (GFunction.TryGetItemInfo(bagSaveItems[i], i, out itemInfo) == false)
            {
                continue;
            }

            SetNewTip(itemInfo);

            // The record goes into the master table first and then into its partition. A duplicate
            // RealIdx is logged and the first record is kept in each table.
            SetDicData(ref mOriginalDic, itemInfo);
            DicFilter(itemInfo);
        }
        ShowError();

    }

    /// <summary>
    /// 無損求換裝備道具背包索引取得
    /// </summary>
    public void SetEquip()
    {
        // Scratch buffer that GUtil.CheckIndex fills through ref for each bag index looked up
        // below.
        sSaveItem bagSaveItem = new sSaveItem(true);

        ushort itemIdx = 0;
        // Each entry pairs a warrior's current equip slot (NowEquip) with the items leaving that
        // slot (RemoveData).
        List<sWarriorEquip> wearData = Singleton<BagSys>.Inst.GetChangeWearEquipData();

        // With no change entries, nothing is updated.
        if (wearData.Count > 0)
        {
            //先處理解除裝備
            for (int j = 0; j < wearData.Count; j++)
            {
                // EquipIdx 255 marks an entry with no equip slot; both passes skip it.
                if (wearData[j].NowEquip.EquipIdx == 255)
                {
                    continue;
                }

                // Unequip pass, done first. A removed item whose replacement index is 65535
                // (nothing put in its place) gets UseIdx 255. Because the equip pass runs
                // afterwards, an item that moved straight into another slot ends up with its new
                // warrior index rather than 255.
                for (int i = 0; i < wearData[j].RemoveData.Count; i++)
                {
                    if (wearData[j].RemoveData[i].EquipRealIdx == 65535)
                    {
                        itemIdx = wearData[j].RemoveData[i].OldEquipRealIdx;

                        // CheckIndex copies the bag entry into bagSaveItem only when itemIdx is a
                        // valid index into the bag array; otherwise the entry is skipped.
                        if (GUtil.CheckIndex(Singleton<GPlayerData>.Inst.GetBagItemAy, itemIdx, ref bagSaveItem))
                        {
                            // UseIdx 255 marks the item as no longer worn. UpdateItemData rebuilds
                            // its record so IsUsing-based filters see the change.
                            bagSaveItem.UseIdx = 255;
                            UpdateItemData(bagSaveItem, itemIdx);
                        }
                    }
                }

            }

            //再處理穿戴裝備 

            for (int j = 0; j < wearData.Count; j++)
            {
                // Equip pass: same skip rule as the unequip pass.
                if (wearData[j].NowEquip.EquipIdx == 255)
                {
                    continue;
                }

                // EquipRealIdx 65535 means the slot is now empty, so no bag item needs a new
                // owner.
                if (wearData[j].NowEquip.EquipRealIdx != 65535)
                {
                    itemIdx = wearData[j].NowEquip.EquipRealIdx;
                    if (GUtil.CheckIndex(Singleton<GPlayerData>.Inst.GetBagItemAy, itemIdx, ref bagSaveItem))
                    {
                        // Stores the wearing warrior's index in the item's UseIdx, then rebuilds
                        // the cached record from it.
                        bagSaveItem.UseIdx = wearData[j].NowEquip.WarriorIdx;
                        UpdateItemData(bagSaveItem, itemIdx);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 變更道具表中改變道具內容的道具
    /// </summary>
    /// <param name="saveItem">背包裏的道具狀態</param>
    /// <param name="realIdx">背包索引</param>
    public void UpdateItemData(sSaveItem saveItem, ushort realIdx)
    {
        // When conversion fails, nothing is touched, so the old record for realIdx stays in the
        // tables.
        if (GFunction.TryGetItemInfo(saveItem, realIdx, out ItemInfo infoData))
        {


            // The freshly built record does not carry the new-item mark yet, so it is applied
            // again from mNewItem before storing.
            SetNewTip(infoData);

            // Replaces the master entry first, then the partition entry that matches the new
            // record's Kind.
            UpdateData(ref mOriginalDic, infoData);

            UpdateDic(infoData);

        }

    }

    /// <summary>
    /// 變更道具表中改變道具內容的道具
    /// </summary>
    /// <param name="infoData"> 道具內容</param>
    public void UpdateItemData(ItemInfo infoData)
    {
        // Stores a record the caller has already changed, such as one with its NewTip cleared.
        // SetNewTip is not called here, so the caller's mark stays as given.
        UpdateData(ref mOriginalDic, infoData);

        UpdateDic(infoData);
    }

    /// <summary>
    /// 更新Dic
    /// </summary>
    /// <param name="infoData"></param>
    private void UpdateDic(ItemInfo infoData)
    {
        // Uses the same three-way kind routing as DicFilter, so an updated record lands in the
        // same partition an initial load would choose.
        if (CheckKindRange(infoData.Kind, eItemKindRange.WeaponRangeStart_101,
          eItemKindRange.WeaponRangeEnd_109))
        {
            UpdateData(ref mWeaponDic, infoData);
        }
        else if (CheckKindRange(infoData.Kind, eItemKindRange.EquipRangeStart_110,
             eItemKindRange.EquipRangeEnd_115))
        {
            UpdateData(ref mEquipDic, infoData);
        }
        else
        {
            UpdateData(ref mConsumablesDic, infoData);
        }
    }

    /// <summary>
    /// 變更道具表中改變道具內容的道具 (GetItemType 1 0)
    /// </summary>
    /// <param name="Dic">道具表</param>
    /// <param name="infoData">道具內容</param>
    private void UpdateData(ref Dictionary<ushort, ItemInfo> Dic, ItemInfo infoData)
    {
        // Insert-or-replace keyed by RealIdx. Removing first means Add never meets an existing key
        // and cannot throw.
        if (Dic.ContainsKey(infoData.RealIdx))
        {
            Dic.Remove(infoData.RealIdx);
            Dic.Add(infoData.RealIdx, infoData);
        }
        else
        {
            Dic.Add(infoData.RealIdx, infoData);
        }
    }

    /// <summary>初始化過濾</summary>
    private void DicFilter(ItemInfo infoData)
    {
        // Routes a record by Kind into exactly one partition: 101–109 weapons, 110–115 equipment,
        // anything else consumables.
        if (CheckKindRange(infoData.Kind, eItemKindRange.WeaponRangeStart_101,
          eItemKindRange.WeaponRangeEnd_109))
        {
            SetDicData(ref mWeaponDic, infoData);
        }
        else if (CheckKindRange(infoData.Kind, eItemKindRange.EquipRangeStart_110,
             eItemKindRange.EquipRangeEnd_115))
        {
            SetDicData(ref mEquipDic, infoData);
        }
        else
        {
            SetDicData(ref mConsumablesDic, infoData);
        }
    }


    /// <summary>初始化將表加入依照類型區分的List表中 
    /// 預設執行(GetItemType 1 0)</summary>
    private void SetDicData(ref Dictionary<ushort, ItemInfo> Dic, ItemInfo infoData)
    {
        // Add-only insert used while loading. A repeated RealIdx is reported through D.error and
        // the first record is kept.
        if (!Dic.ContainsKey(infoData.RealIdx))
        {
            Dic.Add(infoData.RealIdx, infoData);
        }
        else
        {
            D.error(string.Format("SetDicData Error : {0} {1}", infoData.RealIdx, infoData.Name));
        }
    }

    /// <summary>移除道具表中已被丟棄或省棄的道具 GetItemType</summary>
    public void RemoveItemData(ushort realIdx)
    {
        // Removes the slot from all four tables, because the caller only knows the index and not
        // the kind. Tables without the key are left as they are.
        RemoveData(ref mOriginalDic, realIdx);
        RemoveData(ref mWeaponDic, realIdx);
        RemoveData(ref mEquipDic, realIdx);
        RemoveData(ref mConsumablesDic, realIdx);

    }

    /// <summary>移除道具表內指定的道具</summary>
    private void RemoveData(ref Dictionary<ushort, ItemInfo> Dic, ushort realIdx)
    {
        // Only removes when the key exists, so removing an unknown slot is a no-op.
        if (Dic.ContainsKey(realIdx))
        {
            Dic.Remove(realIdx);
        }
    }


    /// <summary>設置新道具打勾 </summary>
    private void SetNewTip(ItemInfo infoData)
    {
        // Only ever sets the mark to true. Clearing is done by ChangeNewTip's caller or by
        // ResetAllNewTip.
        if (mNewItem.Contains(infoData.RealIdx))
        {
            infoData.SetNewTip(true);
        }
    }

    /// <summary>取得背包物品資料</summary>
    public List<ItemInfo> GetBagItemResult(BagSys.eBagPageKind kind)
    {
        // The handler for kind rebuilds or keeps mResultList, and that same list object is
        // returned.
        SetBagSortItemResult(kind);
        return mResultList;
    }



    /// <summary>一種道具(備售區用)</summary>
    public List<ItemInfo> GetBagItemOneKindResult(ItemSys.eEquipKind equipKind)
    {
        // Replaces mResultList with the sorted items of one equipment kind; for Weapon it covers
        // all kinds 101–109.
        mResultList = SortBagOneKindOfEquip(equipKind);
        return mResultList;
    }

    /// <summary>取得升級道具歸類資料</summary>
    public List<ItemInfo> GetGrowItemResult(ItemSys.eEquipKind kind)
    {
        // Runs the upgrade-page handler for the kind and returns the shared buffer.
        SetGrowItemPageResult( kind);
        return mResultList;
    }

    /// <summary>一種道具(備售區用)</summary>
    public List<ItemInfo> GetBagItemOneItemKindResult(ItemSys.eItemKind kind)
    {
        // Replaces mResultList with the common-sorted items whose Kind equals this item kind.
        mResultList = SortBagOneKindOfItem(kind);
        return mResultList;
    }


    /// <summary>取得武將轉換資料</summary>
    public List<ItemInfo> GetMeltingResult(MeltingSys.eMeltingPageKind Kind)
    {
        // Runs the melting-page handler and returns the shared buffer.
        SetMeltingPageResult(Kind);
        return mResultList;
    }


    /// <summary>取得背包武將裝備物品資料</summary>
    public List<ItemInfo> GetWarriorItemResult(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Builds the candidate list for one warrior equip slot, with items above warriorLevel
        // sorted last, and returns it through mResultList.
        WarriorSetSortItemResult(weaponlist, equipKind, equipRealIdx, warriorLevel);
        return mResultList;
    }

    /// <summary>取得(依照戰力)背包武將裝備物品資料</summary>
    public List<ItemInfo> GetWarriorItemByBattlePointResult(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Same slot candidates as GetWarriorItemResult, but items above warriorLevel are removed
        // instead of sorted last.
        WarriorSetSortItemByBattlePointResult(weaponlist, equipKind, equipRealIdx, warriorLevel);
        return mResultList;
    }

    /// <summary>取得投標拍賣UI用的資料</summary>
    public List<ItemInfo> GetAuctionLaunchResult(AuctionSys.ePageKind pageKind)
    {
        // The handler may rebuild mResultList. The warrior and none pages leave it unchanged, so
        // the filter below then runs over whatever view was built last.
        AuctionLaunchSort(pageKind);

        // Keeps auction-allowed records with a non-zero stack and returns a new list, so this
        // result is not the shared buffer.
        return mResultList.Where(X =>
        {
            bool flag = true;
            return X.IsAuction == flag;
        }).Where(X => { return X.NumStack > 0; }).ToList();
    }

    /// <summary>
    /// Resets InitFlag and empties every cache. The handler tables built in Init are kept.
    /// </summary>
    public void Clear()
    {
        InitFlag = false;
        if (mOriginalDic != null)
        {
            mOriginalDic.Clear();
        }
        if (mWeaponDic != null)
        {
            mWeaponDic.Clear();
        }
        if (mWeaponDic != null)
        {
            mEquipDic.Clear();
        }
        if (mConsumablesDic != null)
        {
            mConsumablesDic.Clear();
        }
        if (mResultList != null)
        {
            mResultList.Clear();
        }
        if (mNewItem != null)
        {
            mNewItem.Clear();
        }

    }

    /// <summary>道具種類轉換為裝備種類</summary>
    public eEquipKind ConverToEquipKind(Byte Kind)
    {
        // Every weapon kind (101–109) becomes eEquipKind.Weapon; other bytes convert by value. For
        // example 103 gives Weapon, and 111 gives Armor.
        eEquipKind QryEquipKind;
        if (CheckKindRange(Kind, eItemKindRange.WeaponRangeStart_101,
          eItemKindRange.WeaponRangeEnd_109))
        {
            QryEquipKind = eEquipKind.Weapon;
        }
        else
        {
            //這個直接略過警告
            QryEquipKind = EnumUtil.ToEnum<ItemSys.eEquipKind>(Kind);
        }
        return QryEquipKind;
    }

    /// <summary>將道具從新道具表刪除</summary>
    public void ChangeNewTip(ItemInfo info)
    {
        // Drops the slot from the new-item list and stores the record again. The record's own
        // NewTip flag is not changed here.
        mNewItem.Remove(info.RealIdx);
        UpdateItemData(info);
    }

    /// <summary>新增一個新道具</summary>
    public void AddNewItem(ushort realIdx)
    {
        // Records a slot as new, so the next record built for it through UpdateItemData(sSaveItem,
        // ushort) or InitData gets the new-item mark.
        mNewItem.Add(realIdx);
    }

    /// <summary>重設所有新道具打勾狀態，並且清空新道具表 </summary>
    public void ResetAllNewTip()
    {

        // Copies the values to a list first, because UpdateItemData removes and re-adds entries in
        // mOriginalDic. Doing that while enumerating Values directly would throw
        // InvalidOperationException.
        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].NewTip == true)
            {
                dataList[i].SetNewTip(false);
                UpdateItemData(dataList[i]);
            }
        }
        // Emptied after the loop so that later rebuilt records are not marked as new again.
        mNewItem.Clear();
    }

    //===================================================

    /// <summary>取得指定背包索引的道具資料</summary>
    public ItemInfo GetBagItemInfoData(ushort readIdx)
    {
        // Unknown slots and the failure branch both return the shared GConst.ITEMINFO_EMPTY record
        // rather than null.
        if (readIdx < 0 || readIdx > UInt16.MaxValue)
        {
            D.error("ItemInfo ReadIdx Error");
            return GConst.ITEMINFO_EMPTY;
        }

        ItemInfo infoData = null;

        // Looks up by bag slot index, which is the key of mOriginalDic.
        if (mOriginalDic.TryGetValue(readIdx, out infoData))
        {
            return infoData;

        }
        return GConst.ITEMINFO_EMPTY;
    }

    /// <summary>取得背包物品總數量</summary>
    public ushort GetBagItemTotalNum(ushort itemID)
    {
        // Counts units of one item ID: each equipment record counts as 1, and stackable records
        // add their NumStack. The total is capped at 65535.
        if (itemID < 0 || itemID > UInt16.MaxValue)
        {
            D.error("ItemInfo ItemID Error");
            return 0;
        }
        ushort resultValue = 0;

        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == itemID)
            {
                // Equipment records do not stack, so each record is one unit whatever its
                // NumStack.
                if (CheckKindRange(dataList[i].Kind, eItemKindRange.WeaponRangeStart_101,
                eItemKindRange.EquipRangeEnd_115) == true)
                {
                    if (resultValue + 1 > UInt16.MaxValue)
                    {
                        break;
                    }
                    resultValue += 1;
                }
                else
                {
                    // Stops at the cap instead of wrapping. For example, a running total of 65500
                    // plus a stack of 100 gives 65535 and ends the scan.
                    if (resultValue + dataList[i].NumStack > UInt16.MaxValue)
                    {
                        resultValue = UInt16.MaxValue;
                        break;
                    }
                    else
                    {
                        resultValue += dataList[i].NumStack;
                    }
                }

            }
        }

        return resultValue;
    }

    /// <summary>取得背包物品已賣數量 </summary>
    public int GetBagItemTotalStackSoldNum(ushort itemID)
    {
        // Sums the SoldNum values that GetBagItemSoldStackAy last wrote onto this item's records.
        if (itemID < 0 || itemID > UInt16.MaxValue)
        {
            D.error("ItemInfo ItemID Error");
            return 0;
        }
        int resultValue = 0;

        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == itemID)
            {
                resultValue += dataList[i].SoldNum;
            }
        }

        return resultValue;
    }

    /// <summary>取得背包物品總數量</summary>
    public ushort GetBagItemTotalNum(byte Kind)
    {
        // Sums NumStack for every record of the kind, equipment included, without the
        // one-per-record rule of the ID overload.
        if (Kind < 0 || Kind > Byte.MaxValue)
        {
            D.error("ItemInfo Kind Error");
            return 0;
        }
        ushort resultValue = 0;

        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].Kind == Kind)
            {
                resultValue += dataList[i].NumStack;
            }
        }

        return resultValue;
    }

    /// <summary>取得道具陣列(依照道具ID道具未使用的道具)</summary>
    public ItemInfo[] GetBagItemSoldStackAy(ushort itemID, int soldNum)
    {
        // Spreads soldNum over the records of one ID and writes each record's share into SoldNum.
        // Because ItemInfo records are shared objects, GetBagItemTotalStackSoldNum sees these
        // values.
        if (itemID < 0 || itemID > UInt16.MaxValue)
        {
            D.error("ItemInfo ItemID Error");
            return null;
        }


        // Sorted from largest to smallest stack; the loop below walks the array backwards, so the
        // smallest stacks are used up first.
        var DataList = mOriginalDic.Values.ToList().Where(item =>
        {
            return itemID == item.ID;
        }).OrderByDescending(item => item.NumStack);

        ItemInfo[] ary = DataList.ToArray();

        // Example: stacks 50, 30, 10 with soldNum 35. Slot [2] gets 10 (25 left), slot [1] gets
        // 25, and slot [0] gets 0.
        for (int i = ary.Length - 1; i >= 0; i--)
        {
            if (soldNum > 0)
            {
                if (soldNum > ary[i].NumStack)
                {
                    // The whole stack is taken and the rest carries on to the next larger stack.
                    ary[i].SoldNum = ary[i].NumStack;
                    soldNum -= ary[i].NumStack;
                }
                else
                {
                    // The cast fits, because this branch only runs when soldNum is no larger than
                    // the byte NumStack.
                    ary[i].SoldNum = (byte)soldNum;
                    soldNum = 0;
                }
            }
            else
            {
                // Stacks beyond the requested amount get SoldNum reset to 0, clearing any value
                // left from an earlier call.
                ary[i].SoldNum = 0;
            }
        }
        return ary;
    }

    /// <summary>取得道具陣列(依照道具ID道具未使用的道具)</summary>
    public ItemInfo[] GetBagItemStackAy(ushort itemID)
    {
        // Returns every record of one item ID, smallest stack first.
        if (itemID < 0 || itemID > UInt16.MaxValue)
        {
            D.error("ItemInfo ItemID Error");
            return null;
        }

        List<ItemInfo> infoList = new List<ItemInfo>();
        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == itemID)
            {
                infoList.Add(dataList[i]);
            }
        }

        var DataList = infoList.OrderBy(X => X.NumStack);
        return DataList.ToArray();
    }

    /// <summary>取得道具陣列(依照道具類型道具未使用的道具)</summary>
    public ItemInfo[] GetBagItemKindkAy(byte kind)
    {
        // Returns every record of one kind, smallest stack first.
        if (kind < 0 || kind > Byte.MaxValue)
        {
            D.error("ItemInfo Kind Error");
            return null;
        }

        List<ItemInfo> infoList = new List<ItemInfo>();
        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].Kind == kind)
            {
                infoList.Add(dataList[i]);
            }
        }

        var DataList = infoList.OrderBy(X => X.NumStack);
        return DataList.ToArray();
    }

    /// <summary>取得道具陣列(依照道具類型道具未使用的道具)</summary>
    public ItemInfo[] GetBagItemKindkAy(byte startKind, byte endKind)
    {
        // Both bounds are inclusive; records with startKind <= Kind <= endKind are returned,
        // smallest stack first.
        if (startKind < 0 || startKind > Byte.MaxValue ||
        endKind < 0 || endKind > Byte.MaxValue)
        {
            D.error("ItemInfo Kind Error");
            return null;
        }

        List<ItemInfo> infoList = new List<ItemInfo>();
        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].Kind >= startKind && dataList[i].Kind <= endKind)
            {
                infoList.Add(dataList[i]);
            }
        }

        var DataList = infoList.OrderBy(X => X.NumStack);
        return DataList.ToArray();
    }

    /// <summary>取得是否顯示背包紅點</summary>
    public bool GetBagDot()
    {
        // Any treasure box in the bag is enough to show the dot.
        List<ItemInfo> dataList = mOriginalDic.Values.ToList().Where(X => X.Kind == GUtil.ToByte(ItemSys.eItemKind.TreasureBox_194)).ToList();

        if (dataList.Count > 0)
        {
            return true;
        }

        // Fragments come in common sort order, so the scan below visits them in that order.
        List<ItemInfo> fragmentData = SortBagFragmentPage();

        for (int i = 0; i < fragmentData.Count; i++)
        {
            // A fragment whose MosaicNum is 0 ends the scan with false; this also keeps the
            // division below from dividing by zero.
            if (fragmentData[i].MosaicNum == 0)
            {
                return false;
            }

            // Integer division: a stack holds at least one full set when NumStack / MosaicNum is 1
            // or more. For example 7/5 = 1 gives true, while 4/5 = 0 moves on.
            if (fragmentData[i].NumStack / fragmentData[i].MosaicNum > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>取得裝備演進是否顯示紅點</summary>
    public bool GetEquipEvolutionDot(ushort itemID, byte Kind)
    {
        // A locked evolution feature never shows the dot.
        if (GFunction.CheckFunctionLock(EFunctionNum.EquipEvolution, false) == true)
        {
            return false;
        }

        // Only weapon and equipment kinds (101–115) can evolve.
        if (!CheckKindRange(Kind, eItemKindRange.WeaponRangeStart_101,
            eItemKindRange.EquipRangeEnd_115))
        {
            return false;
        }

        // At least two records of the same ID are needed before the dot can show.
        ItemInfo[] dataAy = GetBagItemStackAy(itemID);
        if (dataAy.Length < 2)
        {
            return false;
        }

        return CheckEquipEvolutionDot(dataAy);
    }

    /// <summary>檢核裝備演進是否顯示紅點</summary>
    private bool CheckEquipEvolutionDot(ItemInfo[] itemInfoAy)
    {
        // An entry is true when that copy is at max rank or currently worn. The dot shows as soon
        // as any copy is neither.
        List<bool> dotValueList = new List<bool>();

        for (int i = 0; i < itemInfoAy.Length; i++)
        {
            dotValueList.Add(itemInfoAy[i].Rank == GConst.MAX_RANK_LV || itemInfoAy[i].IsUsing);
        }

        for (int i = 0; i < dotValueList.Count; i++)
        {
            if (dotValueList[i] == false)
            {
                return true;
            }
        }

        return false;
    }

    //=======================================================

    /// <summary>回傳背包內資料筆數</summary>
    public int GetBagDataCount()
    {
        // Number of filled bag slots, since InitData skips empty ones.
        return mOriginalDic.Count;
    }

    /// <summary>取得背包剩餘空間</summary>
    public int GetBagSurplusSpace()
    {

        // Free slots measured against BagNowNum. When that result is not positive, BagMaxNum is
        // used instead. For example, BagNowNum 100, BagMaxNum 150 and 100 records give 0 first and
        // then 50.
        int calculation = 0;
        calculation = Singleton<GPlayerData>.Inst.BagNowNum - mOriginalDic.Count;
        if (calculation > 0)
        {
            return calculation;
        }
        calculation = Singleton<GPlayerData>.Inst.BagMaxNum - mOriginalDic.Count;

        if (calculation > 0)
        {
            return calculation;
        }

        return 0;
    }

    /// <summary> 檢核背包是否為已滿 </summary>
    public bool CheckBagIsFull()
    {
        // The bag counts as full once the records fill BagNowNum slots, and also when there are
        // more records than that.
        return Singleton<GPlayerData>.Inst.BagNowNum <= mOriginalDic.Count;
    }

    /// <summary>試算是否已超出背包上限 
    /// true  為 已超出上限
    /// false 為 還可增加 
    /// </summary>
    public bool CheckBagAddOverLimit(ushort itemID, int addCount)
    {
        // Returns true, meaning it would not fit, when the item type cannot be found in GData.
        sItemType itemType;
        if (Singleton<GData>.Inst.TryGetItemType(itemID, out itemType))
        {
            // Each equipment unit needs its own slot, so adding addCount units needs addCount free
            // slots up to BagNowNum.
            if (CheckKindRange(itemType.Kind, eItemKindRange.WeaponRangeStart_101,
              eItemKindRange.EquipRangeEnd_115))
            {
                return !(Singleton<GPlayerData>.Inst.BagNowNum >= mOriginalDic.Count + addCount);
            }
            else
            {
                // Stackable item: check the existing stacks of this ID.
                ItemInfo[] dataAy = GetBagItemStackAy(itemID);

                // When GUtil.CheckIndex rejects the last index, as for an ID with no stack in the
                // bag, the item needs one new slot.
                if (!GUtil.CheckIndex(dataAy, (dataAy.Length - 1)))
                {
                    return !(Singleton<GPlayerData>.Inst.BagNowNum >= mOriginalDic.Count + 1);
                }
                byte[] data = new byte[dataAy.Length];
                for (int i = 0; i < dataAy.Length; i++)
                {
                    data[i] = dataAy[i].NumStack;
                }

                // Only the smallest existing stack is considered as the place for the added units.
                byte min = data.Min();
                // Fits without a new slot when the smallest stack stays below 255. For example,
                // min 200 plus 50 gives 250, so the result is false.
                if (min + addCount < 255)
                {
                    return false;
                }
                // The sum is divided as integers before CeilToInt. For example, min 200 plus 100
                // gives 300, and 300 / 255 is 1, so one more slot must be free.
                int newAdd = Mathf.CeilToInt((min + addCount) / 255);


                if (Singleton<GPlayerData>.Inst.BagNowNum >= mOriginalDic.Count + newAdd)
                {
                    return false;
                }
            }
        }
        // Reached for unknown item types and when the extra slots are not available.
        return true;
    }


    /// <summary>是否有檢核道具 </summary>
    public bool CheckBagItem(ushort itemID)
    {

        // Linear scan of the master table for any record with this ID.
        List<ItemInfo> dataList = mOriginalDic.Values.ToList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == itemID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>取得指定階級升級道具數量(強化+2 以下)</summary>
    public UInt16 GetAssignGrowLvItemCount(byte growLv)
    {
        // Counts weapon and equipment records at exactly this grow level; consumables are not
        // counted.
        int count1 = mEquipDic.Values.ToArray().Where(X => { return X.GrowLv == growLv; }).ToArray().Length;
        int count2 = mWeaponDic.Values.ToArray().Where(X => { return X.GrowLv == growLv; }).ToArray().Length;
        // Convert.ToUInt16 throws OverflowException if the total exceeds 65535.
        return Convert.ToUInt16(count1 + count2);
    }
    /// <summary>取得指定階級升級道具數量(強化+12 以上)</summary>
    public UInt16 GetAboveGrowLvItemCount(byte growLv)
    {
        // Same as GetAssignGrowLvItemCount, but counts records at or above the level.
        int count1 = mEquipDic.Values.ToArray().Where(X => { return X.GrowLv >= growLv; }).ToArray().Length;
        int count2 = mWeaponDic.Values.ToArray().Where(X => { return X.GrowLv >= growLv; }).ToArray().Length;
        return Convert.ToUInt16(count1 + count2);
    }

    /// <summary>取得指定顏色道具數量</summary>
    public UInt16 GetAssignColorLvItemCount(byte colorLv)
    {
        // Counts weapon and equipment records of exactly this color level.
        int count1 = mEquipDic.Values.ToArray().Where(X => { return X.ColorLv == colorLv; }).ToArray().Length;
        int count2 = mWeaponDic.Values.ToArray().Where(X => { return X.ColorLv == colorLv; }).ToArray().Length;
        return Convert.ToUInt16(count1 + count2);
    }

    /// <summary>達成條件的裝備道具數量</summary>
    public UInt16 GetAllItemEnoughCount(sAchievement condition)
    {
        // Counts bag units that meet an achievement: r1 is the color level, r2 the comparison
        // code, r3 the kind group and r4 the minimum grow level.
        ushort number = 0;
        byte colorLv = (byte)condition.r1;
        byte conOpt = (byte)condition.r2;
        byte kind = (byte)condition.r3;
        byte growLv = (byte)condition.r4;
        // Group 0 or an unknown group gives a single 0 entry, which CheckInKindGrop treats as
        // matching every kind.
        byte[] equipKinds = GetAchievementKindGroup(kind);

        foreach (var item in mOriginalDic.Values)
        {
            if (CheckInKindGrop(equipKinds, item.Kind) == false)
            {
                continue;
            }

            if (CheckAchievementOperator(item.ColorLv, colorLv, conOpt) == false)
            {
                continue;
            }

            if (item.GrowLv < growLv)
            {
                continue;
            }


            // Stackable kinds count their whole stack; equipment and the other non-stacking kinds
            // count 1 per record.
            if (CheckItemCanStack(item.Kind) == true)
            {
                number += item.NumStack;
            }
            else
            {
                number += 1;
            }

        }

        return number;
    }

    /// <summary>將成就類型 轉換 道具類型陣列</summary>
    private byte[] GetAchievementKindGroup(byte conditionKind)
    {
        // Codes 1–7 select predefined kind lists from GConst; code 0 and any other value mean all
        // kinds.
        switch (conditionKind)
        {
            case 0:
                return new byte[1];
            case 1:
                return GConst.EQUIP_KIND_1;
            case 2:
                return GConst.EQUIP_KIND_2;
            case 3:
                return GConst.EQUIP_KIND_3;
            case 4:
                return GConst.EQUIP_KIND_4;
            case 5:
                return GConst.EQUIP_KIND_5;
            case 6:
                return GConst.EQUIP_KIND_6;
            case 7:
                return GConst.EQUIP_KIND_7;
            default:
                return new byte[1];
        }
    }

    /// <summary>檢核道具類型是否再成就類型內</summary>
    private bool CheckInKindGrop(byte[] groupKind, byte itemKind)
    {
        // A 0 entry matches any kind once the scan reaches it. For example, {0} accepts
        // everything, and {110, 0} accepts 110 first and then any other kind.
        for (int i = 0; i < groupKind.Length; i++)
        {
            if (groupKind[i] != 0)
            {
                if (itemKind == groupKind[i])
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>通過檢核運算符號 </summary>
    private bool CheckAchievementOperator(byte ItemColorLv, byte conditionColorLv, byte condition)
    {
        // Codes: 0 equal, 1 less, 2 greater, 3 less or equal, 4 greater or equal, 5 not equal. Any
        // other code leaves flag false, so no item passes.
        bool flag = false;
        switch (condition)
        {
            case 0://等於
                flag = ItemColorLv == conditionColorLv;
                break;
            case 1://小於
                flag = ItemColorLv < conditionColorLv;
                break;
            case 2://大於
                flag = ItemColorLv > conditionColorLv;
                break;
            case 3://小於等於
                flag = ItemColorLv <= conditionColorLv;
                break;
            case 4://大於等於
                flag = ItemColorLv >= conditionColorLv;
                break;
            case 5://不等於
                flag = ItemColorLv != conditionColorLv;
                break;
        }

        return flag;
    }

    /// <summary> 取得指定武將階級裝備道具數量
    /// 強化+2為底限
    /// </summary>
    public UInt16 GetAssignRankItemCount(byte rank)
    {
        // Counts weapon and equipment records whose Rank is at least the given value.
        int count1 = mEquipDic.Values.ToArray().Where(X => { return X.Rank >= rank; }).ToArray().Length;
        int count2 = mWeaponDic.Values.ToArray().Where(X => { return X.Rank >= rank; }).ToArray().Length;
        return Convert.ToUInt16(count1 + count2);
    }

    /// <summary>取得背包中已被使用過的此道具數量</summary>
    public byte GetBagCanAddItemNum(ushort itemID)
    {
        // 255 is returned when a full 255 units would still fit.
        byte maxCnt = 255;
        if (CheckBagAddOverLimit(itemID, 255) == true)
        {
            // With no stack of this ID yet and no free slot, nothing can be added.
            if (CheckBagItem(itemID) == false)
            {
                // The item would not fit and has no stack to top up, so nothing can be added.
                return 0;
            }

            ItemInfo[] dataAy = GetBagItemStackAy(itemID);

            if (!GUtil.CheckIndex(dataAy, (dataAy.Length - 1)))
            {
                return 0;
            }
            byte[] data = new byte[dataAy.Length];
            for (int i = 0; i < dataAy.Length; i++)
            {
                data[i] = dataAy[i].NumStack;
            }

            // Only the smallest stack of this ID is used for the room that is left.
            byte min = data.Min();

            // Room left in the smallest stack. For example, a smallest stack of 180 gives 75.
            // Because min is a byte, the result is never negative.
            maxCnt = System.Convert.ToByte(255 - min);
        }
        return maxCnt;

    }

    /// <summary>轉換字串換裝備類型</summary>
    public eEquipKind GetEquipKind(byte Kind)
    {
        //武器類型
        if (CheckKindRange(Kind, eItemKindRange.WeaponRangeStart_101,
          eItemKindRange.WeaponRangeEnd_109))
        {
            // Weapon kinds 101–109 all collapse to eEquipKind.Weapon.
            return eEquipKind.Weapon;
        }
        // Other bytes convert by value through EnumUtil. 110–115 give the matching equipment
        // member.
        return EnumUtil.ToEnum<ItemSys.eEquipKind>(Kind);
    }


    /// <summary>回傳是否為碎片類型</summary>
    public bool CheckIsFragment(byte kind)
    {
        // Kind 116 is a fragment. Coin_116 shares the value, so it matches too.
        if (kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116))
        {
            return true;
        }
        return false;
    }

    /// <summary>回傳是否可以被合併的物品</summary>
    public bool CheckItemCanStack(byte kind)
    {
        // Non-stacking kinds: equipment (101–115), Flag_29, DynamicFlag_30, Warrior_15,
        // JailWarrior_50 and FormationBook_151. The checks are the same as in CheckCanStack, so
        // both give the same result for every kind.
        if (CheckIsEquip(kind) ||
           kind == GUtil.ToByte(eItemValueKind.Flag_29) ||
           kind == GUtil.ToByte(eItemValueKind.DynamicFlag_30) ||
           kind == GUtil.ToByte(eItemKind.Warrior_15) ||
           kind == GUtil.ToByte(eItemValueKind.JailWarrior_50) ||
           kind == GUtil.ToByte(eItemKind.FormationBook_151))
        {
            return false;
        }

        return true;
    }

    /// <summary>回傳是否為可合併類型</summary>
    public bool CheckCanStack(byte kind)
    {
        // Same exclusion set as CheckItemCanStack, with the equipment range written inline.
        // GetCommonSortData uses this check to decide whether a record's stack size counts in
        // sorting.
        if (kind == GUtil.ToByte(eItemValueKind.Flag_29) ||
            kind == GUtil.ToByte(eItemValueKind.DynamicFlag_30) ||
            kind == GUtil.ToByte(eItemKind.Warrior_15) ||
            kind == GUtil.ToByte(eItemValueKind.JailWarrior_50) ||
            kind == GUtil.ToByte(eItemKind.FormationBook_151) ||
            CheckKindRange(kind, eItemKindRange.WeaponRangeStart_101,
             eItemKindRange.EquipRangeEnd_115))
        {
            return false;
        }
        return true;
    }

    /// <summary>回傳是否為裝備類型</summary>
    public bool CheckIsEquip(byte kind)
    {
        // Kinds 101 through 115 inclusive, which covers both the weapon and equipment ranges.
        return CheckKindRange(kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
             ItemSys.eItemKindRange.EquipRangeEnd_115);
    }

    /// <summary>檢核是否在指定道具範圍內</summary>
    public bool CheckKindRange(byte Kind, eItemKind rangeStart, eItemKind rangeEnd)
    {
        // Both bounds are inclusive. The three overloads differ only in the enum used for the
        // bounds, and each is converted to a byte through GUtil.ToByte.
        return Kind >= GUtil.ToByte(rangeStart) && Kind <= GUtil.ToByte(rangeEnd);
    }

    /// <summary>檢核是否在指定道具範圍內</summary>
    public bool CheckKindRange(byte Kind, eItemKindRange rangeStart, eItemKindRange rangeEnd)
    {
        // Overload used by the partition routing with eItemKindRange bounds; for example, 105 is
        // inside 101–109.
        return Kind >= GUtil.ToByte(rangeStart) && Kind <= GUtil.ToByte(rangeEnd);
    }

    /// <summary>檢核是否在指定道具範圍內</summary>
    public bool CheckKindRange(byte Kind, eItemValueKind rangeStart, eItemValueKind rangeEnd)
    {
        // Overload taking eItemValueKind bounds; same inclusive test.
        return Kind >= GUtil.ToByte(rangeStart) && Kind <= GUtil.ToByte(rangeEnd);
    }

    /// <summary>將道具強化數字轉字串</summary>
    public string SetGrowLvStr(byte Kind, byte growLv)
    {
        // Formation books show growLv + 1, capped at MAX_FORMATION_BOOK, in text 20008. Other
        // items show "+n", or nothing at level 0. For example, growLv 3 gives "+3".
        string lvStr = string.Empty;
        if (Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151))
        {
            // Math.Min works on int here, and the capped value is converted back to a byte for
            // formatting.
            growLv = System.Convert.ToByte(Math.Min(growLv + 1, GConst.MAX_FORMATION_BOOK));
            lvStr = string.Format(GText.Get(20008u), growLv);
        }
        else
        {
            lvStr = growLv == 0 ? string.Empty : string.Format("+{0}", growLv);
        }

        return lvStr;
    }

    /// <summary>回傳物品ICON資料</summary>
    public string GetNumStack(ItemInfo info)
    {
        //為裝備類型不顯示數字
        if (CheckKindRange(info.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101,
             ItemSys.eItemKindRange.EquipRangeEnd_115) ||
            info.Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151))
        {
            return string.Empty;
        }
        else
        {
            // Stack counts go through GFunction's number shortener for display.
            return GFunction.GetShortenerNumber(info.NumStack, true);
        }
    }


    /// <summary>檢核碎片是否可用</summary>
    public bool CheckFragmentCanUsed()
    {
        // Same set test as GetBagDot, except that fragments with MosaicNum 0 are skipped instead
        // of ending the scan.
        List<ItemInfo> fragmentData = SortBagFragmentPage();

        for (int i = 0; i < fragmentData.Count; i++)
        {
            if (fragmentData[i].MosaicNum == 0)
            {
                continue;
            }

            // True once any fragment stack holds a full set, for example 10 / 5 = 2.
            if (fragmentData[i].NumStack / fragmentData[i].MosaicNum > 0)
            {
                return true;
            }
        }
        return false;
    }

    //==========背包排序準則==========

    /// <summary>初始化背包結果(背包->背包)</summary>
    private void SetBagSortItemResult(BagSys.eBagPageKind Kind)
    {
        // Looks up the handler for the page kind and runs it immediately; the handler writes
        // mResultList.
        mBagSortFun.Action(Kind).Invoke();
    }

    /// <summary>
    /// 背包道具全排
    /// </summary>
    private void BagPageKindAll()
    {
        // Clears the current buffer in place, so a list returned by an earlier getter call that is
        // still this object is emptied too.
        mResultList.Clear();
        //消耗道具
        mResultList.AddRange(SortBagConsumablesPage());

        //裝備排序
        mResultList.AddRange(SortBagAllOfEquip());

        //碎片排序
        mResultList.AddRange(SortBagFragmentPage());

        // OrderBy is stable, so records not in use come first and worn records go last. Within
        // each group the order stays consumables, equipment, fragments. Only kinds 151–254,
        // 101–115 and 116 appear on this page.
        mResultList = mResultList.OrderBy(X =>
        {
            bool flag = true;
            return X.IsUsing == flag;
        }).ToList();
    }

    /// <summary>
    /// 背包裝備道具排序
    /// </summary>
    private void BagPageKindEquip()
    { //裝備道具排序
        // Equipment in eEquipKind order, each kind common-sorted, with worn items moved to the end
        // by a stable sort.
        mResultList = SortBagAllOfEquip().OrderBy(X =>
        {
            bool flag = true;
            return X.IsUsing == flag;
        }).ToList();
    }

    /// <summary>
    /// 背包碎片道具排序
    /// </summary>
    private void BagPageKindFragment()
    {
        // Fragment page: kind 116 only, common-sorted.
        mResultList = SortBagFragmentPage();
    }

    /// <summary>
    /// 背包消耗道具排序
    /// </summary>
    private void BagPageKindConsumables()
    {
        // Consumables page: kinds 151 through 254 inclusive, common-sorted.
        mResultList = SortBagConsumablesPage();
    }
    /// <summary>
    /// Placeholder page: logs a warning and leaves mResultList unchanged.
    /// </summary>
    private void BagPageKindTemp1()
    {
        D.warn("Temp1 Not Set");
    }
    private void BagPageKindTemp2()
    {
        D.warn("Temp2 Not Set");
    }
    private void BagPageKindTemp3()
    {
        D.warn("Temp3 Not Set");
    }

    /// <summary>
    /// Empty handler: the previous mResultList stays in place.
    /// </summary>
    private void BagNone()
    {

    }

    //==========一種道具準則==========

    /// <summary>初始化背包結果(背包->背包)</summary>
    private void SetGrowItemPageResult(ItemSys.eEquipKind Kind)
    {
        // Runs the upgrade handler for the equipment kind; each handler replaces mResultList.
        mGrowItemSortFun.Action(Kind).Invoke();
    }


    /// <summary>
    /// 升級道具_武器
    /// </summary>
    private void GrowItemPageKindWeapon()
    {
        // The weapon page covers the whole 101–109 range rather than a single kind byte.
        mResultList = SortGrowItemData(GUtil.ToByte(eItemKindRange.WeaponRangeStart_101), GUtil.ToByte(eItemKindRange.WeaponRangeEnd_109));
    }

    /// <summary>
    /// 升級道具_頭盔
    /// </summary>
    private void GrowItemPageKindHelmet()
    {
        // Single-kind upgrade page: worn helmets first, then the rest, with auctioned items
        // dropped.
        mResultList = SortGrowItemData(GUtil.ToByte(ItemSys.eEquipKind.Helmet));
    }

    /// <summary>
    /// 升級道具_盔甲
    /// </summary>
    private void GrowItemPageKindArmor()
    {
        mResultList = SortGrowItemData(GUtil.ToByte(ItemSys.eEquipKind.Armor));
    }

    /// <summary>
    /// 升級道具_內甲
    /// </summary>
    private void GrowItemPageKindInnerArmor()
    {
        mResultList = SortGrowItemData(GUtil.ToByte(ItemSys.eEquipKind.InnerArmor));
    }

    /// <summary>
    /// 升級道具_靴子
    /// </summary>
    private void GrowItemPageKindShoe()
    {
        mResultList = SortGrowItemData(GUtil.ToByte(ItemSys.eEquipKind.Shoe));
    }

    /// <summary>
    /// 升級道具_寶物
    /// </summary>
    private void GrowItemPageKindTreasure()
    {
        mResultList = SortGrowItemData(GUtil.ToByte(ItemSys.eEquipKind.Treasure));
    }

    /// <summary>
    /// Empty handler: mResultList stays as it was.
    /// </summary>
    private void GrowItemNone()
    {

    }

    /// <summary>
    /// 取得升級道具歸類資料
    /// </summary>
    ///equipKind == 0 武器
    public void GrowItemSetSortResult(ItemSys.eEquipKind equipKind)
    {
        //先出售與不出售做排序,再裝備過不裝備過做排序
        mResultList = SortGrowItemData(GUtil.ToByte(equipKind));
    }

    /// <summary>移除升級列表的道具，並以新的道具插入</summary>
    public void GrowItemInsert(ushort itemRealIdx)
    {
        // GetBagItemInfoData returns the empty record for unknown slots; only a record with a
        // non-zero ID is moved.
        ItemInfo info = GetBagItemInfoData(itemRealIdx);

        if (info.ID != 0)
        {
            // Remove then Insert at 0 moves the record to the top. If it was not in the list, it
            // is simply added at the top.
            mResultList.Remove(info);
            mResultList.Insert(0, info);
        }

    }
    //==========轉換用準則==========


    /// <summary>初始化背包結果(背包->回收)</summary>
    private void SetMeltingPageResult(MeltingSys.eMeltingPageKind Kind)
    {
        // Runs the melting handler for the page kind, which replaces mResultList.
        mMeltingSortFun.Action(Kind).Invoke();
    }

    /// <summary>
    /// 回收道具_全選
    /// </summary>
    private void MeltingPageKindAll()
    {
        // Reads the master table, so weapons and equipment (101–115) are combined in one ascending
        // sort.
        mResultList = SortOverKindRangeMeltingData(GUtil.ToByte(eItemKindRange.WeaponRangeStart_101), GUtil.ToByte(eItemKindRange.EquipRangeEnd_115));
    }

    /// <summary>
    /// 回收道具_武器
    /// </summary>
    private void MeltingPageKindWeapon()
    {
        // Weapon range read from the weapon partition. Auctioned, worn and mount items are
        // removed.
        mResultList = SortKindRangeMeltingData(GUtil.ToByte(eItemKindRange.WeaponRangeStart_101), GUtil.ToByte(eItemKindRange.WeaponRangeEnd_109));
    }

    /// <summary>
    /// 回收道具_頭盔
    /// </summary>
    private void MeltingPageKindHelmet()
    {
        // Single equipment kind, ascending sort, so the lowest color level comes first.
        mResultList = SortMeltingData(ItemSys.eEquipKind.Helmet);
    }

    /// <summary>
    /// 回收道具_盔甲
    /// </summary>
    private void MeltingPageKindArmor()
    {
        mResultList = SortMeltingData(ItemSys.eEquipKind.Armor);
    }

    /// <summary>
    /// 回收道具_內甲
    /// </summary>
    private void MeltingPageKindInnerArmor()
    {
        mResultList = SortMeltingData(ItemSys.eEquipKind.InnerArmor);
    }

    /// <summary>
    /// 回收道具_靴子
    /// </summary>
    private void MeltingPageKindShoe()
    {
        mResultList = SortMeltingData(ItemSys.eEquipKind.Shoe);
    }

    /// <summary>
    /// 回收道具_寶物
    /// </summary>
    private void MeltingPageKindTreasure()
    {
        mResultList = SortMeltingData(ItemSys.eEquipKind.Treasure);
    }

    /// <summary>
    /// 回收道具_無
    /// </summary>
    private void MeltingNone()
    {

    }

    /// <summary>
    /// 取得回收道具資料
    /// </summary>
    public void MeltingSetSortResult(ItemSys.eEquipKind equipKind, bool isAll)
    {
        // The "all" view spans kinds 101 through 194 from the master table, so consumables up to
        // treasure boxes are included as well as equipment.
        if (isAll == true)
        {
            //武器  -  寶箱
            mResultList = SortOverKindRangeMeltingData(GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101), GUtil.ToByte(eItemKind.TreasureBox_194));
        }
        else
        {
            mResultList = SortMeltingData(equipKind);
        }

    }

    /// <summary>
    /// 取得回收道具資料 
    /// </summary>
    public ItemInfo[] SelectMeltingDataByColor(byte colorLv)
    {
        // Filters whatever mResultList holds now, so a melting view should be built before calling
        // this.
        return mResultList.Where(X => X.ColorLv == colorLv).ToArray();
    }

    //==========添購用準則==========

    /// <summary>取得背包武將裝備物品資料(背包->武將新增屬性)</summary>
    private void WarriorSetSortItemResult(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Stores the slot candidate list as the current result.
        mResultList = SortWarriorOneKindOfEquip(weaponlist, equipKind, equipRealIdx, warriorLevel);
    }
    /// <summary>取得背包武將裝備物品(戰力優先排序)資料
    /// 背包->武將新增屬性 (武力/日出) </summary>
    private void WarriorSetSortItemByBattlePointResult(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Stores the level-filtered candidate list as the current result.
        mResultList = SortWarriorOneKindOfEquipByBattlePoint(weaponlist, equipKind, equipRealIdx, warriorLevel);
    }

    //==========投標拍賣準則==========
    /// <summary>取得背包投標拍賣UI用的資料</summary>
    private void AuctionLaunchSort(AuctionSys.ePageKind pageKind)
    {
        // Runs the auction handler; only the equipment and other-item handlers replace
        // mResultList.
        mAuctionPopSortFun.Action(pageKind).Invoke();
    }
    /// <summary>裝備道具一律不可使用 只會有不能賣的裝備道具 須額外檢核</summary>
    private void AuctionEquipLaunchSort()
    {
        // Equipment that may be auctioned, is not worn and is not already listed, in common sort
        // order.
        mResultList = GetCommonSortData(SortAuctionEquipLaunch());
    }

    /// <summary>列隊沒用 沒有這種按鈕</summary>
    private void AuctionWarriorLaunchSort()
    {

    }

    /// <summary>其他道具 消耗品道具以外 不可使用的道具以外均為可競標道具 一律不可使用 只會有不能賣的裝備道具 須額外檢核 </summary>
    private void AuctionOtherLaunchSort()
    {
        // Kinds 151–254 that may be auctioned, are not worn and are not already listed, in common
        // sort order.
        mResultList = GetCommonSortData(SortAuctionOtherLaunch());
    }
    /// <summary>無設定時重設的 如果只觸發到會選索會被重設成無</summary>
    private void AuctionNone()
    {

    }

    //==========常用功能 開始==========


    /// <summary>取得指定道具類型範圍內的道具資料</summary>
    private List<ItemInfo> GetKindRangeData(byte minRange, byte maxRange)
    {
        // Decrementing the lower bound and testing Kind > minRange keeps the range inclusive. For
        // (101, 109) the test becomes Kind > 100 and Kind <= 109.
        minRange--;
        // The partition is chosen from maxRange alone, so a requested range must lie inside one
        // partition for the result to be complete.
        if (CheckKindRange(maxRange, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.WeaponRangeEnd_109))
        {
            return mWeaponDic.Values.ToList().Where(X => X.Kind > minRange).Where(X => X.Kind <= maxRange).ToList();
        }
        else if (CheckKindRange(maxRange, ItemSys.eItemKindRange.EquipRangeStart_110, ItemSys.eItemKindRange.EquipRangeEnd_115))
        {
            return mEquipDic.Values.ToList().Where(X => X.Kind > minRange).Where(X => X.Kind <= maxRange).ToList();
        }

        return mConsumablesDic.Values.ToList().Where(X => X.Kind > minRange).Where(X => X.Kind <= maxRange).ToList();

    }


    /// <summary>取得指定道具類型範圍內的道具資料</summary>   
    private List<ItemInfo> GetKindOverRangeData(byte minRange, byte maxRange)
    {
        // Same inclusive test, but over the master table, so the range may span partitions.
        minRange--;
        return mOriginalDic.Values.ToList().Where(X => X.Kind > minRange).Where(X => X.Kind <= maxRange).ToList();
    }

    /// <summary>取得顯示道具</summary>
    private List<ItemInfo> GetKindRangeData<T>(List<T> enumList)
    {
        // Result order follows enumList; each enum value is converted to a kind byte and matched
        // exactly against records in the master table.
        List<ItemInfo> resultList = new List<ItemInfo>();
        for (int i = 0; i < enumList.Count; i++)
        {
            resultList.AddRange(mOriginalDic.Values.ToList().Where(X => X.Kind == Convert.ToByte(enumList[i])).ToList());
        }

        return resultList;
    }

    /// <summary>得到指定裝備道具類型的道具</summary>
    private List<ItemInfo> GetOneKindData(byte Kind)
    {
        // Reads only the partition the kind belongs to; a kind outside 101–115 is looked up in the
        // consumables partition.
        if (CheckKindRange(Kind, eItemKindRange.WeaponRangeStart_101, eItemKindRange.WeaponRangeEnd_109))
        {
            return mWeaponDic.Values.ToList().Where(X => X.Kind == Kind).ToList();
        }
        else if (CheckKindRange(Kind, eItemKindRange.EquipRangeStart_110, eItemKindRange.EquipRangeEnd_115))
        {
            return mEquipDic.Values.ToList().Where(X => X.Kind == Kind).ToList();
        }
        return mConsumablesDic.Values.ToList().Where(X => X.Kind == Kind).ToList();
    }
    //==========常用功能 結束==========
    #region 公用排序演算法 
    private List<ItemInfo> GetCommonSortData(List<ItemInfo> dataList)
    {
        //數量多的(可合併)->編號小的->強化等差大的->數值高的->道具類型小的->限制等級高的->色階大到小
        return dataList.OrderByDescending(X =>
        {

            // Each later OrderBy sorts the whole sequence again. Because LINQ ordering is stable,
            // the last key decides first and earlier keys only break ties. The effective order is
            // color desc, then LimitLv desc, Kind asc, BaseValue desc, GrowLv desc, ID asc, and
            // stack size desc. For example, a color 5 item comes before a color 4 item whatever
            // their stacks.
            if (CheckCanStack(X.Kind) == true)
            {
                return X.NumStack;
            }
            return 0;

        }).OrderBy(X => { return X.ID; })
          .OrderByDescending(X => { return X.GrowLv; })
          .OrderByDescending(X => { return X.BaseValue; })
          .OrderBy(X => { return X.Kind; })
          .OrderByDescending(X => { return X.LimitLv; })
          .OrderByDescending(X => { return X.ColorLv; }).ToList();
    }

    private List<ItemInfo> GetOrderBySortData(List<ItemInfo> dataList)
    {
        //裝備已使用那些無視
        return dataList.OrderByDescending(X =>
        {

            // Same key chain as GetCommonSortData, but ascending on every key except stack size.
            // Color ascending decides first, so the lowest color levels lead the melting lists.
            if (CheckCanStack(X.Kind) == true)
            {
                return X.NumStack;
            }
            return 0;

        }).OrderBy(X => { return X.ID; })
          .OrderBy(X => { return X.GrowLv; })
          .OrderBy(X => { return X.BaseValue; })
          .OrderBy(X => { return X.Kind; })
          .OrderBy(X => { return X.LimitLv; })
          .OrderBy(X => { return X.ColorLv; }).ToList();
    }
    #endregion

    /// <summary>背包排序準則-碎片道具</summary>
    private List<ItemInfo> SortBagFragmentPage()
    {
        //取得對應條件的道具_配置數/持有數第一排序
        return GetCommonSortData(GetOneKindData(GUtil.ToByte(ItemSys.eItemKind.Fragment_116)));
    }

    /// <summary>背包排序準則-指定道具種類道具</summary>
    private List<ItemInfo> SortBagOneKindOfItem(ItemSys.eItemKind kind)
    {
        // Exact-kind lookup through the matching partition, in common sort order.
        return GetCommonSortData(GetOneKindData(GUtil.ToByte(kind)));
    }

    /// <summary>背包排序準則-消耗道具</summary>
    private List<ItemInfo> SortBagConsumablesPage()
    {
        //取得對應所有條件的道具
        return GetCommonSortData(GetKindRangeData(
           GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeStart_151),
           GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeEnd_254)));
    }

    /// <summary>背包排序準則-單一類別-裝備道具</summary>
    private List<ItemInfo> SortBagOneKindOfEquip(ItemSys.eEquipKind equipKind)//eEquipKind
    {

        //武器類型
        if (equipKind == ItemSys.eEquipKind.Weapon)
        {
            // Weapons are stored under several kind bytes, so the whole 101–109 range is fetched
            // instead of the value 0.
            return GetCommonSortData(
                GetKindRangeData(
                    GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101),
                    GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeEnd_109)));
        }

        // Other equipment kinds equal their kind byte and are fetched exactly.
        return GetCommonSortData(GetOneKindData(GUtil.ToByte(equipKind)));
    }

    /// <summary>背包排序準則-全部裝備道具</summary>
    private List<ItemInfo> SortBagAllOfEquip()
    {
        List<ItemInfo> result = new List<ItemInfo>();
        // Enum.GetValues yields Weapon (0) and then 110–115, so the result is weapons, helmets,
        // armor, inner armor, shoes, treasures and mounts. Each group is sorted on its own and
        // then appended.
        foreach (ItemSys.eEquipKind item in Enum.GetValues(typeof(ItemSys.eEquipKind)))
        {
            result.AddRange(SortBagOneKindOfEquip(item));
        }
        return result;

    }

    /// <summary> 升級道具歸類排序 </summary>
    private List<ItemInfo> SortGrowItemData(byte equipKind)//eEquipKind
    {
        // Unworn items that are not at auction, common-sorted; they are appended after the worn
        // group.
        List<ItemInfo> otherList = GetCommonSortData(GetOneKindData(equipKind)
                .Where(X =>
            {
                bool flag = true;
                return X.NowIsAuction != flag;
            }).Where(X => { return X.IsUsing == false; }).ToList());
        // Worn items that are not at auction come first in the upgrade list.
        List<ItemInfo> resultList = GetCommonSortData(GetOneKindData(equipKind)
                .Where(X =>
                  {
                      bool flag = true;
                      return X.NowIsAuction != flag;
                  }).Where(X => { return X.IsUsing == true; }).ToList());
        resultList.AddRange(otherList);
        return resultList;
    }

    /// <summary> 升級道具歸類排序 </summary>
    private List<ItemInfo> SortGrowItemData(byte startKind, byte endKind)//eEquipKind
    {
        // Range version for weapons: unworn candidates, which are appended after the worn ones.
        List<ItemInfo> otherList = GetCommonSortData(GetKindRangeData(startKind, endKind)
            .Where(X =>
            {
                bool flag = true;
                return X.NowIsAuction != flag;
            }).Where(X => { return X.IsUsing == false; }).ToList());

        // Worn weapons lead the list, as in the single-kind version.
        List<ItemInfo> resultList = GetCommonSortData(GetKindRangeData(startKind, endKind)
              .Where(X =>
              {
                  bool flag = true;
                  return X.NowIsAuction != flag;
              }).Where(X => { return X.IsUsing == true; }).ToList());
        resultList.AddRange(otherList);
        return resultList;
    }

    /// <summary>回收道具歸類排序 </summary>
    private List<ItemInfo> SortMeltingData(ItemSys.eEquipKind equipKind)
    {
        // Melting candidates exclude records at auction, worn records and mounts.
        return GetOrderBySortData(GetOneKindData(GUtil.ToByte(equipKind))
            .Where(X =>
            {
                bool flag = true;
                return X.NowIsAuction != flag;
            })
            .Where(X =>
            {
                bool flag = true;
                return X.IsUsing != flag;
            })
            .Where(X => { return X.Kind != GUtil.ToByte(ItemSys.eEquipKind.Mounts); })
            .ToList());
    }

    /// <summary>回收道具歸類排序 </summary>
    private List<ItemInfo> SortKindRangeMeltingData(byte startKind, byte endKind)//eEquipKind
    {
        // Range version used for the weapon melting page, with the same three exclusions.
        return GetOrderBySortData(GetKindRangeData(startKind, endKind)
            .Where(X =>
            {
                bool flag = true;
                return X.NowIsAuction != flag;
            })
            .Where(X =>
            {
                bool flag = true;
                return X.IsUsing != flag;
            })
            .Where(X => { return X.Kind != GUtil.ToByte(ItemSys.eEquipKind.Mounts); })
            .ToList());
    }

    /// <summary>回收道具歸類排序 </summary>
    private List<ItemInfo> SortOverKindRangeMeltingData(byte startKind, byte endKind)//eEquipKind
    {
        // Master-table version used by the "all" melting views, with the same three exclusions.
        return GetOrderBySortData(GetKindOverRangeData(startKind, endKind)
          .Where(X =>
          {
              bool flag = true;
              return X.NowIsAuction != flag;
          })
          .Where(X =>
          {
              bool flag = true;
              return X.IsUsing != flag;
          })
          .Where(X => { return X.Kind != GUtil.ToByte(ItemSys.eEquipKind.Mounts); })
          .ToList());
    }

    /// <summary>武將升級WarriorSet 裝備配置排序</summary>
    private List<ItemInfo> SortWarriorOneKindOfEquip(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Builds the equip candidates for one warrior slot. The currently equipped item is placed
        // first when equipRealIdx is given.
        List<ItemInfo> infolist = null;

        //武器類型
        if (equipKind == ItemSys.eEquipKind.Weapon)
        {
            // Weapon slot: only the weapon kinds the warrior may use, and only items not worn by
            // anyone.
            infolist = GetKindRangeData(weaponlist).Where(X => { return X.IsUsing == false; }).ToList();

            // Group 1: items that pass BagSys.CheckFate, ordered by battle point high to low.
            // Common order breaks ties because OrderByDescending is stable.
            List<ItemInfo> datalist1 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID);
            }).ToList()).OrderByDescending(X => { return X.BattlePoint; }).ToList();

            // Group 2: items that fail CheckFate and are not exclusive weapons. Items that fail
            // CheckFate but are exclusive are dropped entirely.
            List<ItemInfo> datalist2 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID) == false;
            }).Where(X => { return Singleton<BagSys>.Inst.CheckExclusiveWeapon(X.ID) == false; }).ToList())
                 .OrderByDescending(X => { return X.BattlePoint; }).ToList();

            infolist.Clear();
            infolist.AddRange(datalist1);
            infolist.AddRange(datalist2);

            // false sorts before true, so items whose LimitLv exceeds warriorLevel move to the
            // end. For example, at level 30 an item with LimitLv 40 goes after every usable item,
            // and the group order is otherwise kept.
            infolist = infolist.OrderBy(X => { return X.LimitLv > warriorLevel; }).ToList();
        }
        else
        {
            // Non-weapon slot: exact equipment kind, unworn items only.
            infolist = GetOneKindData(GUtil.ToByte(equipKind)).Where(X => { return X.IsUsing == false; }).ToList();

            //選出不同套裝寶物
            if (equipKind == ItemSys.eEquipKind.Treasure)
            {
                // RealEquipKind 6 means the other slot to check is ItemAy index 7; otherwise index
                // 6 is checked. An item ID already equipped there is removed from the candidates.
                if (Singleton<BagSys>.Inst.RealEquipKind == 6) //要被替換的是Ring
                {
                    SelectTreasure(ref infolist, 7);
                }
                else
                {
                    SelectTreasure(ref infolist, 6);
                }
            }


            // Same CheckFate grouping and battle point order as the weapon branch.
            List<ItemInfo> datalist1 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID);
            }).ToList()).OrderByDescending(X => { return X.BattlePoint; }).ToList();

            List<ItemInfo> datalist2 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID) == false;
            }).Where(X => { return Singleton<BagSys>.Inst.CheckExclusiveWeapon(X.ID) == false; }).ToList())
                                   .OrderByDescending(X => { return X.BattlePoint; }).ToList();

            infolist.Clear();
            infolist.AddRange(datalist1);
            infolist.AddRange(datalist2);

            // Same stable move of over-level items to the end.
            infolist = infolist.OrderBy(X => { return X.LimitLv > warriorLevel; }).ToList();
        }

        // 65535 means no item is currently equipped; otherwise that item is moved to the top so
        // the current choice is listed first.
        if (equipRealIdx != UInt16.MaxValue)
        {
            ItemInfo info = GetBagItemInfoData(equipRealIdx);
            infolist.Remove(info);
            infolist.Insert(0, info);
        }

        return infolist;
    }
    /// <summary>從infoList搜尋不可重複的寶物</summary>
    private void SelectTreasure(ref List<ItemInfo> infoList, byte itemIdx)
    {
        // Reads the bag index stored in the warrior's item slot itemIdx; 65535 there means the
        // slot is empty and no filtering happens.
        ushort selectI = Singleton<GPlayerData>.Inst.GetManTemp(Singleton<BagSys>.Inst.WarriorIdx).ItemAy[itemIdx];
        if (selectI != UInt16.MaxValue)
        {
            ushort itemid = UInt16.MaxValue;
            // Resolved through GFunction rather than this class's GetBagItemInfoData.
            itemid = GFunction.GetBagItemInfoData(selectI).ID;
            // Drops every candidate with the same item ID, not just the same bag record.
            infoList = infoList.Where(X => X.ID != itemid).ToList();
        }
    }
    /// <summary>
    /// 重複選取裝備的話回傳Ture
    /// </summary>
    /// <param name="itemIdx"></param>
    /// <param name="wearItemID"></param>
    /// <returns></returns>
    private bool CheckSameTreasure(byte itemIdx, ushort wearItemID)
    {
        // True only when slot itemIdx holds an item whose ID equals wearItemID; an empty slot
        // (65535) gives false.
        bool isSame = false;
        ushort selectI = Singleton<GPlayerData>.Inst.GetManTemp(Singleton<BagSys>.Inst.WarriorIdx).ItemAy[itemIdx];
        if (selectI != UInt16.MaxValue)
        {
            ushort itemid = UInt16.MaxValue;
            itemid = GFunction.GetBagItemInfoData(selectI).ID;
            isSame = wearItemID == itemid;
        }

        return isSame;
    }
    /// <summary>將已穿戴裝備移除方便選擇裝備 </summary>
    private void SelectWearEquip(ref List<ItemInfo> infoList, ref List<ItemInfo> tempList)
    {
        // Moves every candidate worn in any of BagSys's warrior equip slots into tempList. The
        // removals happen in a second loop so that infoList is not changed while it is being
        // indexed.
        for (int i = 0; i < Singleton<BagSys>.Inst.WarriorEquipAy.Length; i++)
        {
            for (int j = 0; j < infoList.Count; j++)
            {
                if (Singleton<BagSys>.Inst.WarriorEquipAy[i].NowEquip.EquipRealIdx == infoList[j].RealIdx)
                {
                    tempList.Add(infoList[j]);
                }
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            infoList.Remove(tempList[i]);
        }
    }

    /// <summary>體防(依照戰力)武將升級WarriorSet 裝備配置排序</summary>
    private List<ItemInfo> SortWarriorOneKindOfEquipByBattlePoint(List<eWeaponKind> weaponlist, ItemSys.eEquipKind equipKind, ushort equipRealIdx, ushort warriorLevel)
    {
        // Same grouping as SortWarriorOneKindOfEquip, except that items above warriorLevel are
        // removed here instead of sorted last. There is no step that moves the currently equipped
        // item to the top.
        List<ItemInfo> infolist = null;

        //武器類型
        if (equipKind == ItemSys.eEquipKind.Weapon)
        {
            // The level filter runs before grouping, so no later reordering by LimitLv is needed.
            infolist = GetKindRangeData(weaponlist).Where(X => { return X.IsUsing == false; }).Where(X => { return X.LimitLv <= warriorLevel; }).ToList();

            List<ItemInfo> datalist1 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID);
            }).ToList()).OrderByDescending(X => { return X.BattlePoint; }).ToList();

            List<ItemInfo> datalist2 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID) == false;
            }).Where(X => { return Singleton<BagSys>.Inst.CheckExclusiveWeapon(X.ID) == false; }).ToList())
                .OrderByDescending(X => { return X.BattlePoint; }).ToList();

            infolist.Clear();
            infolist.AddRange(datalist1);
            infolist.AddRange(datalist2);
        }
        else
        {
            // Unworn items of the slot's kind that the warrior's level allows.
            infolist = GetOneKindData(GUtil.ToByte(equipKind)).Where(X => { return X.IsUsing == false; }).Where(X => { return X.LimitLv <= warriorLevel; }).ToList();

            //選出不同套裝寶物
            if (equipKind == ItemSys.eEquipKind.Treasure)
            {
                if (Singleton<BagSys>.Inst.RealEquipKind == 6) //要被替換的是Ring
                {
                    SelectTreasure(ref infolist, 7);
                }
                else
                {
                    SelectTreasure(ref infolist, 6);
                }
            }
            List<ItemInfo> datalist1 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID);
            }).ToList()).OrderByDescending(X => { return X.BattlePoint; }).ToList();

            List<ItemInfo> datalist2 = GetCommonSortData(infolist.Where(X =>
            {
                return Singleton<BagSys>.Inst.CheckFate(X.ID) == false;
            }).Where(X => { return Singleton<BagSys>.Inst.CheckExclusiveWeapon(X.ID) == false; }).ToList())
                .OrderByDescending(X => { return X.BattlePoint; }).ToList();

            infolist.Clear();
            infolist.AddRange(datalist1);
            infolist.AddRange(datalist2);

            // For treasures, the top candidate is checked against the item in the other treasure
            // slot.
            if (infolist.Count > 0 &&
                infolist[0].Kind == GUtil.ToByte(ItemSys.eEquipKind.Treasure))
            {
                bool isSame = false;
                if (Singleton<BagSys>.Inst.RealEquipKind == 6) //要被替換的是Ring
                {
                    isSame = CheckSameTreasure(7, infolist[0].ID);
                }
                else
                {
                    isSame = CheckSameTreasure(6, infolist[0].ID);
                }

                if (isSame)
                {
                    // ToList runs the filter before the assignment, so infolist[0] inside the
                    // lambda still reads the first item of the list as it was before filtering.
                    infolist = infolist.Where(X => X.ID != infolist[0].ID).ToList();
                }
            }
        }

        return infolist;

    }
    /// <summary>供商店搜尋可出售物品 </summary>
    public List<ItemInfo> SortStoreSoldItem()
    {
        // Sellable means a non-zero SellMoney and not worn. Records reserved by formation level-up
        // entries are removed next.
        List<ItemInfo> dataList = mOriginalDic.Values.ToList().Where(X => X.SellMoney != 0).Where(X => { return X.IsUsing == false; }).ToList();

        for (int i = 0; i < Singleton<FormationSys>.Inst.mFormaLvUpAy.Length; i++)
        {
            for (int j = 0; j < dataList.Count; j++)
            {
                // WIdx 255 marks an unused formation level-up entry; otherwise its BagIdx names a
                // bag slot that must not be sold.
                if (Singleton<FormationSys>.Inst.mFormaLvUpAy[i].WIdx != 255 &&
                    dataList[j].RealIdx == Singleton<FormationSys>.Inst.mFormaLvUpAy[i].BagIdx)
                {
                    dataList.Remove(dataList[j]);
                }
            }
        }

        // The sorted result also becomes the current mResultList.
        mResultList = GetCommonSortData(dataList);
        return mResultList;
    }

    /// <summary>供商店搜尋武器色階可出售物品 </summary>
    public ItemInfo[] SortStoreColorKind(byte colorLv)
    {
        // Unworn weapons and equipment (101–115) of one color level. The result is a new array and
        // mResultList is not touched.
        return GetCommonSortData(mOriginalDic.Values.ToList().Where(X => { return X.ColorLv == colorLv; })
        .Where(X => { return X.Kind >= GUtil.ToByte(eItemKindRange.WeaponRangeStart_101); })
        .Where(X => { return X.Kind <= GUtil.ToByte(eItemKindRange.EquipRangeEnd_115); })
        .Where(X => { return X.IsUsing == false; }).ToList()).ToArray();
    }

    /// <summary>供商店搜尋無色階及任務已完成的可出售消耗品 </summary>
    public ItemInfo[] SortStoreDebrisKind()
    {
        // Consumables with color level 0 come first; collected-by-item records whose flag is set
        // are appended after them before sorting.
        List<ItemInfo> dataList = mConsumablesDic.Values.ToList().Where(X => { return X.ColorLv == 0; }).ToList();
        // GetItemType(X.ID).BaseValueAy[0] is read for every consumable, before CheckMissionItem
        // checks the kind, so each consumable's type needs at least one base value entry.
        dataList.AddRange(mConsumablesDic.Values.ToList().Where(X => { return CheckMissionItem(X.Kind, Singleton<GData>.Inst.GetItemType(X.ID).BaseValueAy[0].UpBound); }).ToList());

        return GetCommonSortData(dataList).ToArray();
    }

    /// <summary> 玩家道具數量是否動態旗標是否已達標 </summary>
    private bool CheckMissionItem(byte Kind, ushort Flag)
    {
        // Only kind 183 can pass; its dynamic flag must be set in GPlayerData.
        bool flag = false;
        if (Kind == GUtil.ToByte(eItemKind.CollectedByItem_183))
        {
            flag = Singleton<GPlayerData>.Inst.CheckFlagAy(Flag);
        }
        return flag;
    }

    /// <summary>裝備道具一律不可使用 只會有不能賣的裝備道具 須額外檢核 </summary>
    private List<ItemInfo> SortAuctionEquipLaunch()
    {
        // Auction-eligible equipment: kinds 101–115, not worn, IsAuction set, and not already
        // listed (NowIsAuction false).
        return mOriginalDic.Values.ToList()
            .Where(X => X.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101))
        .Where(X => { return X.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.EquipRangeEnd_115); })
        .Where(X => { return X.IsUsing == false; })
        .Where(X =>
        {
            bool flag = true;
            return X.IsAuction == flag;
        })
        .Where(X =>
        {
            return X.NowIsAuction == false;
        }).ToList();
    }

    /// <summary>其他道具 消耗品道具以外 不可使用的道具以外均為可競標道具 一律不可使用 只會有不能賣的裝備道具 須額外檢核 </summary>
    private List<ItemInfo> SortAuctionOtherLaunch()
    {
        // Auction-eligible other items: kinds 151–254 with the same worn, allowed and
        // already-listed filters as the equipment version.
        return mOriginalDic.Values.ToList()
        .Where(X => X.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeStart_151))
        .Where(X => { return X.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeEnd_254); })
        .Where(X => { return X.IsUsing == false; })
        .Where(X =>
        {
            bool flag = true;
            return X.IsAuction == flag;
        })
        .Where(X =>
        {
            return X.NowIsAuction == false;
        }).ToList();
    }
    /// <summary>檢核總表和分表的List數量</summary>
    public void ShowError()
    {
    }
}
