/*
 * Keeps the client-side card state: which cards the player owns, which cards each card set still
 * lacks, the experience stored per card, the bag cards picked to be eaten for experience, and
 * which set sits in each of the ten equip slots. Init_Data builds the owned list and the
 * missing-card map from static game data and player flags. OnShow(true) runs Init_Data only while
 * isInit is false, and it queries slot unlock data on every show. ResetShowCard and
 * ResetShowCombin rebuild the filtered, sorted lists that the paged UI getters read by position.
 * Outgoing messages pack the eaten cards or an equip request. Incoming handlers update experience,
 * owned cards and slot contents, then refresh the card UI when it exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 常用靜態資料!玩家動態資料
/// </summary>
public class CardSys : Singleton<CardSys> {
    /// <summary>
    /// Cards per UI row. Get_ShowWarriorCount divides the shown list by this value to get how many
    /// rows to draw.
    /// </summary>
    public const byte RolePic_ONE_ROW_NUM = 4;
    public int MaxRolePic = 0;          //武將卡片數量
    /// <summary>
    /// Highest valid card index. mCardExps has MaxCardNum + 1 entries, so indexes 1..500 all fit
    /// and element 0 is never written by Set_CardExp. CheckCardIndex and Get_TotalSocre also use
    /// the range 1..MaxCardNum.
    /// </summary>
    public const ushort MaxCardNum = 500;
    /// <summary>
    /// Indexes of the owned cards. Add_HaveList sorts them by numeric value and ResetShowCard sorts
    /// them by SortIdx, so the order depends on which of the two ran last.
    /// </summary>
    List<ushort> mHaveList = new List<ushort>();
    /// <summary>
    /// Card indexes that pass the current ResetShowCard filter, sorted by SortIdx. The UI reads
    /// them by position through Get_ShowCardByCardIdx.
    /// </summary>
    List<ushort> mShowCardList = new List<ushort>();
    /// <summary>
    /// Set keys that pass the current ResetShowCombin filter, read by position through
    /// Get_ShowCombinByCombinIdx.
    /// </summary>
    List<byte> mShowCombinList = new List<byte>();
    //初次化時，遍歷一次卡片表，沒有擁有的加入
    Dictionary<byte , List<ushort>> mNoCombinDic = new Dictionary<byte , List<ushort>>();

    /// <summary>
    /// Slot i holds the key of the set equipped there. RecMsg_003 overwrites all ten entries from
    /// the server, and Get_CardEquipsByIdx searches it for a set.
    /// </summary>
    public byte[] CardEquips = new byte[10];//紀錄組合卡位置裝備啥
    public const byte Max_CardEquip = 10;
    /// <summary>
    /// Count of level-up results still expected. SendMsg002 raises it by the number of eaten
    /// entries it sends, and ShowLvUpmMsg lowers it once for each card update that gains
    /// experience. While it is zero, no level-up text is shown.
    /// </summary>
    byte mLvUpFlag = 0;             //Lv提升跳視窗flag1.提升2.
    /// <summary>
    /// Set by UIQueryCallback to 1 (slot 0) plus the number of queried slots that report a nonzero
    /// use kind.
    /// </summary>
    byte mMax_OpenCardEquip = 0;
    public byte Max_OpenCardEquip { get { return mMax_OpenCardEquip; } }


    /// <summary>
    /// Rounds the row count up. Example: 9 shown cards with 4 per row gives 9 / 4 = 2 with
    /// remainder 1, so the result is 3.
    /// </summary>
    public int Get_ShowWarriorCount() {
        //取得排序後是幾頁
        int Page = ShowCardList.Count / RolePic_ONE_ROW_NUM;
        if (ShowCardList.Count % RolePic_ONE_ROW_NUM > 0) {
            Page++;
        }
        return Page;
    }
    //取得未完成組合 =不該部份有做quest由外部做控制
    public List<ushort> Get_NoCombinData(byte aCombin) {
        // A missing key means either that every card of the set is owned (Del_NoCombinDic drops
        // sets it empties) or that the key is not a known set. In both cases the caller gets a
        // fresh empty list, never null.
        if (!mNoCombinDic.ContainsKey(aCombin)) {
            return new List<ushort>();
        }
        // Returns the stored list itself, so any change a caller makes to it changes the
        // missing-card state.
        return mNoCombinDic[aCombin];
    }
    /***
     * @brief 取得卡片UI
     * @return UI127_Card雙重強轉
     */
    public UI127_Card CardUI {
        // Looks the component up again on each read. The as cast yields null when the component is
        // not a UI127_Card, so callers test the result for null before using it.
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIName.UI_CardUI) as UI127_Card; }
    }
    /***
     * @brief 取得卡片目前等級
     * @param[aCardIdx] 卡片編號
     * @return 卡片目前等級，@ref empty
     */
    public string Get_LvText(ushort aCardIdx) {
        byte Lv = 0;;
        // A card the static data doesn't know makes Get_CardLv return false, which gives an empty
        // string. A known card with no experience gives "Lv0".
        if (Get_CardLv(aCardIdx, out Lv)) {
            return "Lv{0}".Replace("{0}", Lv.ToString());
        }
        return string.Empty;
    }
    /// <summary>
    /// Player flags that CheckEquipCombin tests to decide whether slots 1–9 are open. Slot 0 has no
    /// flag and is always open.
    /// </summary>
    public static ushort[] Combinflags = new ushort[Max_CardEquip] {
        0,//not use 
        142,
        143,
        875,
        876,
        877,
        878,
        879,
        880,
        881
    };
    /// <summary>
    /// Static experience table indexed by card Index, shared by every CardSys instance. Clear
    /// zeroes entries 1..MaxCardNum.
    /// </summary>
    public static ushort[] mCardExps = new ushort[MaxCardNum + 1];
    /// <summary>
    /// Static guard that lets OnShow call Init_Data only while it is false. Clear sets it back to
    /// false.
    /// </summary>
    public static bool isInit = false;

    /// <summary>
    /// First fills mNoCombinDic with every nonzero card id of every set, then marks owned cards and
    /// removes them from those sets. The sets must be built first: Del_NoCombinDic returns at once
    /// on an empty map. Entries are appended, so Clear must run before Init_Data is called again.
    /// </summary>
    public void Init_Data() {
        Dictionary<byte, sCardCombin> mCombinDic = Singleton<GData>.Inst.GetCardCombin();
        foreach (var tmCom in mCombinDic.Keys.ToArray()) {
            // The map is keyed by the set's Index field, not by the outer dictionary key. A
            // repeated Index merges its cards into one list.
            if (!mNoCombinDic.ContainsKey(mCombinDic[tmCom].Index)) {
                mNoCombinDic.Add(mCombinDic[tmCom].Index, new List<ushort>());
            }
            for (int j = 0; j < mCombinDic[tmCom].IDs.Length; j++) {
                // An id of zero marks an empty card position in the set and is skipped.
                if (mCombinDic[tmCom].IDs[j] > 0) {
                    mNoCombinDic[mCombinDic[tmCom].Index].Add(mCombinDic[tmCom].IDs[j]);
                }
            }
        }

        Dictionary<ushort , sCardType> mCardDic = Singleton<GData>.Inst.GetCardData();
        foreach (var tmCard in mCardDic.Keys.ToArray()) {
            // Ownership comes from the player flag linked to each card, not from any list kept
            // here.
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(mCardDic[tmCard].Flag)) {
                mHaveList.Add(mCardDic[tmCard].Index);
                // After this pass each set lists only the cards still missing, and sets the player
                // already completed are gone from the map.
                Del_NoCombinDic(mCardDic[tmCard].Index);
            }
        }
        isInit = true;
    }
    /// <summary>
    /// Empties the owned list, the missing-card map, the eat list and the experience table, and
    /// clears isInit so the next OnShow(true) rebuilds everything. The show lists, CardEquips and
    /// EquipLvs are left as they are.
    /// </summary>
    public void Clear() {
        if (HaveList != null) {
            mHaveList.Clear();
        }
        if (NoCombinDic != null) {
            mNoCombinDic.Clear();
        }
        if (eatCardList != null) {
            mEatCardList.Clear();
        }
        // Array.Clear with start 1 and length MaxCardNum zeroes elements 1..500 and leaves element
        // 0 untouched.
        System.Array.Clear(mCardExps, 1, MaxCardNum);
        isInit = false;
    }
    /// <summary>
    /// Removes the first occurrence of the card from every set, then drops any set left empty.
    /// Example: set 3 lists {12, 40}. Removing 12 leaves {40}; removing 40 then deletes key 3, so
    /// IsFinishCombin(3) becomes true.
    /// </summary>
    public void Del_NoCombinDic(ushort aCardIdx) {
        if (mNoCombinDic.Count == 0) { return; }
        // The keys are copied with ToArray first because removing a dictionary entry while
        // enumerating Keys directly throws InvalidOperationException.
        foreach (var nDk in mNoCombinDic.Keys.ToArray()) {
            for (int i = 0; i < mNoCombinDic[nDk].Count; i++) {
                if (mNoCombinDic[nDk][i] == aCardIdx) {
                    mNoCombinDic[nDk].RemoveAt(i);
                    break;
                }
            }
            if (mNoCombinDic[nDk].Count == 0) {
                mNoCombinDic.Remove(nDk);
            }
        }
    }
    /// <summary>
    /// Country 255 selects every card; any other value keeps only cards whose Country matches. Both
    /// the shown list and the owned list are then re-sorted by SortIdx.
    /// </summary>
    public void ResetShowCard(byte Country) {
        if (mShowCardList != null) { mShowCardList.Clear(); }
        Dictionary<ushort, sCardType> tmDataDic = Singleton<GData>.Inst.GetCardData();
        if (Country != 255) {
            foreach (var nmData in tmDataDic.Keys.ToArray()) {
                if (tmDataDic[nmData].Country == Country) {
                    mShowCardList.Add(tmDataDic[nmData].Index);
                }
            }
        }
        else {
            // Builds a new list from the dictionary keys, so a reference taken earlier from
            // ShowCardList no longer sees later changes.
            mShowCardList = tmDataDic.Keys.ToList<ushort>();
        }
        // List.Sort is not stable, so cards with equal SortIdx may come out in any order.
        mShowCardList.Sort(CardSort);
        mHaveList.Sort(CardSort);
    }
    /// <summary>
    /// Tag 0 lists all sets, tag 1 lists only completed sets (no entry in the missing-card map) and
    /// tag 2 lists only incomplete ones. Any other tag leaves the list empty.
    /// </summary>
    public void ResetShowCombin(byte tag) {
        if (mShowCombinList != null) { mShowCombinList.Clear(); }
        Dictionary<byte, sCardCombin> tmDataDic = Singleton<GData>.Inst.GetCardCombin();
        switch (tag) {
            // Replaces the list with a new one built from the keys, in the dictionary's own order,
            // with no sort.
            case 0: mShowCombinList = tmDataDic.Keys.ToList<byte>(); break;
            case 1:
                byte[] CardKey = tmDataDic.Keys.ToArray<byte>();
                for (int i = 0; i < CardKey.Length; i++) {
                    if (!mNoCombinDic.ContainsKey(CardKey[i])) {
                        mShowCombinList.Add(CardKey[i]);
                    }
                }
                break;
            case 2:
                CardKey = tmDataDic.Keys.ToArray<byte>();
                for (int i = 0; i < CardKey.Length; i++) {
                    if (mNoCombinDic.ContainsKey(CardKey[i])) {
                        mShowCombinList.Add(CardKey[i]);
                    }
                }
                break;

        }
    }
    /// <summary>
    /// 資源全部LOAD完後觸發的事件
    /// </summary>
    public void OnLoadComplete() {
        
    }
    /// <summary>
    /// The slot unlock query goes out on every show, while the data build runs only the first time
    /// after a Clear. Hiding does nothing.
    /// </summary>
    public void OnShow(bool isShow) {
        if (isShow) {
            SnedUIQueryInfo();
        }
        if (!isInit && isShow) {
            Init_Data();
        }
    }
    #region 玩家動態資料
    public int HaveListCount() {
        if (mHaveList != null) {
            return mHaveList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Rejects indexes outside 1..MaxCardNum, cards unknown to the static data and cards already
    /// owned. Afterwards it sorts by numeric value, not SortIdx, so the order differs from the one
    /// ResetShowCard leaves until the next reset.
    /// </summary>
    public void Add_HaveList(ushort aCardIdx) {
        if (!CheckCardIndex(aCardIdx)) { return; }
        if (Get_HaveListByIdx(aCardIdx) != -1) { return; }

        mHaveList.Add(aCardIdx);
        mHaveList.Sort();
    }
    /// <summary>
    /// Reads by list position. Past the end it returns 0, which CheckCardIndex never accepts as a
    /// card index.
    /// </summary>
    public ushort Get_HaveListByCardIdx(ushort aIndex) {
        if (aIndex < mHaveList.Count) {
            return mHaveList[aIndex];
        }
        return 0;
    }
    /// <summary>
    /// Returns -1 when the card is not in the owned list.
    /// </summary>
    public int Get_HaveListByIdx(ushort aCardIdx) {
        return mHaveList.IndexOf(aCardIdx);
    }

    /// <summary>
    /// Returns the first slot whose stored set key equals aCombin, or -1 when no slot holds it.
    /// </summary>
    public int Get_CardEquipsByIdx(byte aCombin) {
        for (int index = 0; index < CardEquips.Length; index++) {
            if (CardEquips[index] == aCombin) {
                return (byte)index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Only items of the warrior-card kind can match. The linked card index is read from
    /// BaseValueAy[1].DnBound, the same field ItemDataToEatList stores as CardIdx. Every other kind
    /// returns false.
    /// </summary>
    public bool Check_HaveCrad(ushort ItemID) {
        sItemType mType = Singleton<GData>.Inst.GetItemType(ItemID);
        if (mType.Kind == ItemSys.eItemKind.WarriorCard_154.ToByte() ) {
            ushort CardIdx = mType.BaseValueAy[1].DnBound;
            return mHaveList.Contains(CardIdx);
        }
        return false;
    }
    /// <summary>
    ///  取得卡牌積分總數
    /// </summary>
    /// <returns></returns>
    public ushort Get_TotalSocre() {
        // Adds the Socre of each level the card has reached. Example: a card at Lv2 whose first
        // two effects score 5 and 8 adds 13. The total is a ushort, so sums above 65535 wrap
        // around in C#'s default unchecked context.
        ushort totalScore = 0;
        // Walks every possible index rather than mHaveList, and asks the player flags directly
        // through IsHaveCard.
        for (ushort wCardIdx = 1; wCardIdx <= MaxCardNum; wCardIdx++) {
            sCardType c = Singleton<GData>.Inst.GetCardData(wCardIdx);
            if (IsHaveCard(c.Index)) {
                byte bLv = 0;
                if (Get_CardLv(c.Index, out bLv)) {
                    // Levels run 1..bLv, and Get_CardLv caps bLv at 4, so only Effects[0] through
                    // Effects[3] are read.
                    for (int x = 1; x <= bLv; x++) {
                        totalScore += c.Effects[x - 1].Socre;
                    }
                }
            }
        }
        return totalScore;
    }
    #endregion

    #region 動態資料取得
    public int Get_ShowCardCount() {
        return mShowCardList.Count;
    }
    public int Get_ShowCombinCount() {
        return mShowCombinList.Count;
    }
    public int Get_EatListCount() {
        return mEatCardList.Count;
    }
    
    /// <summary>
    /// Reads by position in the shown list. Past the end it returns 0.
    /// </summary>
    public ushort Get_ShowCardByCardIdx(ushort aIndex) {
        if (aIndex < mShowCardList.Count) {
            return mShowCardList[aIndex];
        }
        return 0;
    }
    /// <summary>
    /// Reads by position in the shown set list. Past the end it returns 0.
    /// </summary>
    public byte Get_ShowCombinByCombinIdx(byte aIndex) {
        if (aIndex < mShowCombinList.Count) {
            return mShowCombinList[aIndex];
        }
        return 0;
    }
    /// <summary>
    /// 已有卡片清單
    /// </summary>
    public List<ushort> HaveList {
        // Returns the stored list itself, not a copy.
        get { return mHaveList; }
    }
    /// <summary>
    /// 顯示卡片清單
    /// </summary>
    public List<ushort> ShowCardList {
        get { return mShowCardList; }
    }
    /// <summary>
    /// 卡片集合清單
    /// </summary>
    public List<byte> ShowCombinList {
        get { return mShowCombinList; }
    }
    /// <summary>
    /// 未完成卡片集合清單
    /// </summary>
    public Dictionary<byte, List<ushort>> NoCombinDic {
        get { return mNoCombinDic; }
    }
    /// <summary>
    /// Eat entries built by ItemDataToEatList. The UI fills each entry's Now count through
    /// SetEatCard, and GetEatExp and SendMsg002 read those counts.
    /// </summary>
    List<sEatCard> mEatCardList = new List<sEatCard>();
    /// <summary>
    /// 卡片經驗吃卡列表
    /// </summary>
    public List<sEatCard> eatCardList {
        get { return mEatCardList; }
    }
    #endregion
    #region 動態資料檢查
    /***
     * @brief 檢查擁有卡片
     * @param[aCardIdx] 卡片編號
     * @return true 擁有的卡片
     */
    public bool IsHaveCard(ushort aCardIdx) {
        // Asks the player flags rather than mHaveList, so the answer holds even before Init_Data
        // has run.
        return GPlayerData.Inst.CheckFlagAy(GData.Inst.GetCardData(aCardIdx).Flag);
    }
    /// <summary>
    /// 集合是否已經完成
    /// </summary>
    /// <param name="aCombinIdx"></param>
    /// <returns></returns>
    public bool IsFinishCombin(byte aCombinIdx) {
        // Also returns true for a key that is not a set at all, because only the absence of a map
        // entry is tested.
        return !mNoCombinDic.ContainsKey(aCombinIdx);
    }
    //檢查傳入編號是否有此卡片引用前還要是否為已持有
    public bool CheckCardIndex(ushort aCardIdx) {
        // Valid means in 1..MaxCardNum and present in the static card data (Index above zero).
        if (aCardIdx > 0 && aCardIdx <= MaxCardNum) {
            if (Singleton<GData>.Inst.GetCardData(aCardIdx).Index > 0) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Slot 0 is always open, slots 1–9 depend on their flag in Combinflags, and any other value
    /// returns false.
    /// </summary>
    public bool CheckEquipCombin(int aEquipIdx) {
        switch (aEquipIdx) {
            case 0: return true;
            case 1: return GPlayerData.Inst.CheckFlagAy(Combinflags[1]);
            case 2: return GPlayerData.Inst.CheckFlagAy(Combinflags[2]);
            case 3: return GPlayerData.Inst.CheckFlagAy(Combinflags[3]);
            case 4: return GPlayerData.Inst.CheckFlagAy(Combinflags[4]);
            case 5: return GPlayerData.Inst.CheckFlagAy(Combinflags[5]);
            case 6: return GPlayerData.Inst.CheckFlagAy(Combinflags[6]);
            case 7: return GPlayerData.Inst.CheckFlagAy(Combinflags[7]);
            case 8: return GPlayerData.Inst.CheckFlagAy(Combinflags[8]);
            case 9: return GPlayerData.Inst.CheckFlagAy(Combinflags[9]);
        }
        return false;
    }
    #endregion
    #region 卡片Lv動態資料
    /// <summary>
    /// 卡片動態資料取得 - 卡片總經驗
    /// </summary>
    /// <param name="aCardIdx">卡片編號</param>
    /// <returns>卡片身上的經驗</returns>
    public ushort Get_CardExp(ushort aCardIdx) {
        // Indexes the table by the static data's Index field. A card the static data doesn't know
        // returns 0.
        sCardType Cardtype = Singleton<GData>.Inst.GetCardData(aCardIdx);
        if (Cardtype.Index > 0) {
            return mCardExps[Cardtype.Index];
        }
        return 0;
    }
    /// <summary>
    /// 卡片動態資料設置 - 卡片經驗
    /// </summary>
    /// <param name="aCardIdx">卡片編號</param>
    /// <param name="aExp">卡片經驗</param>
    public void Set_CardExp(ushort aCardIdx, ushort aExp) {
        // Writes nothing for a card the static data doesn't know.
        sCardType Cardtype = Singleton<GData>.Inst.GetCardData(aCardIdx);
        if (Cardtype.Index > 0) {
            mCardExps[Cardtype.Index] = aExp;
        }
    }
    /***
     * @brief 透過編號取得卡片尚未升級的經驗
     * @param[aCardIdx] 卡片編號
     * @param[out aLv] 卡片前面幾個Lv共吃了
     */
    public bool Get_CardLv(ushort aCardIdx, out byte aLv) {
        // Runs the full overload on the stored total experience and discards its progress outputs.
        ushort MaxExp = 0;
        ushort NowExp = 0;
        ushort CardExps = Get_CardExp(aCardIdx);
        return Get_CardLv(aCardIdx, CardExps, out aLv, out NowExp, out MaxExp);
    }
    /***
     * @brief 透過編號與總經驗吃卡計算當時的Lv
     * @param[aCardIdx] 卡片編號
     * @param[aTotalExp] 卡片總經驗
     * @param[aLv] 前面幾個Lv共吃了
     * @param[aExp] Lv上限
     * @param[aMaxExp] Lv最大值
     */
    public bool Get_CardLv(ushort aCardIdx, ushort aTotalExp, out byte aLv, out ushort aExp, out ushort aMaxExp) {
        // Walks the four levels, subtracting each NeedExp while the remaining experience covers
        // it. At the first level it can't pay, it reports that level, the leftover experience and
        // that level's requirement. Example: needs 10, 20, 30, 40 and a total of 35 gives 35 − 10
        // = 25, 25 − 20 = 5, then 5 < 30, so Lv2 with aExp 5 and aMaxExp 30. An unknown card
        // returns false with all three outputs zero.
        aLv = 0;
        aExp = 0;
        aMaxExp = 0;

        sCardType Cardtype = Singleton<GData>.Inst.GetCardData(aCardIdx);

        if (Cardtype.Index > 0) {
            aExp = aTotalExp;
            // Reads Effects[0..3] unconditionally, so every card in the data needs at least four
            // effects.
            for (byte i = 0; i < 4; i++) {
                if (aExp >= Cardtype.Effects[i].NeedExp) {
                    aExp -= Cardtype.Effects[i].NeedExp;
                } else {
                    aMaxExp = Cardtype.Effects[i].NeedExp;
                    aLv = i;
                    return true;
                }
            }
            //為超出升級最大值而離開迴圈給等級
            aLv = 4;
            // At the top level the progress is reported as a full bar: aExp and aMaxExp both equal
            // the last requirement. With the example needs, a total of 100 or more gives Lv4 with
            // 40/40.
            aExp = Cardtype.Effects[3].NeedExp;
            aMaxExp = aExp;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 進離開時清空列表
    /// </summary>
    public void ClearEatCard() {
        eatCardList.Clear();
    }
    /// <summary>
    /// 依ListIdx刪除
    /// </summary>
    /// <param name="ListIdx"></param>
    public void ClearEatCard(byte ListIdx) {
        // Out-of-range indexes are ignored.
        if (ListIdx >= 0 && ListIdx < eatCardList.Count) {
            eatCardList.RemoveAt(ListIdx);
        }
    }
    /// <summary>
    /// 從背包資料取得卡牌吃卡經驗
    /// </summary>
    public void ItemDataToEatList() {
        // Rebuilds the list from scratch: one entry per bag item of the warrior-card kind. Each
        // entry records the bag slot, item id and stack size as the upper limit.
        ClearEatCard();
        ItemInfo[] itemAy = GFunction.GetBagItemKindkAy(ItemSys.eItemKind.WarriorCard_154.ToByte());
        if (itemAy.Length == 0) { return; }
        for (int i = 0; i < itemAy.Length; i++) {
            var mEat = new sEatCard();
            mEat.ItemIdx = itemAy[i].RealIdx;
            mEat.ItemID = itemAy[i].ID;
            mEat.Max = itemAy[i].NumStack;
            sItemType mItemType;
            // When the item type isn't found, the entry keeps only ItemIdx, ItemID and Max, and
            // every other field stays at its default.
            if (Singleton<GData>.Inst.TryGetItemType(itemAy[i].ID, out mItemType)) {
                mEat.WarriorID = mItemType.BaseValueAy[0].UpBound;
                mEat.Exp = mItemType.BaseValueAy[0].DnBound;
                mEat.CardIdx = mItemType.BaseValueAy[1].DnBound;
                // Entries linked to a card take that card's Genre. Entries with no linked card use
                // the item's color level, so both kinds sort together in EatSort.
                if (mEat.CardIdx > 0) {
                    mEat.Genre = Singleton<GData>.Inst.GetCardData(mEat.CardIdx).Genre;
                }
                else {
                    mEat.Genre = (byte)mItemType.ColorLv;
                }
                mEat.AddRate = mItemType.BaseValueAy[1].UpBound;
                // The bonus rate is raised to at least 100, so in GetEatExp a matching card never
                // gets less than its base experience.
                if (mEat.AddRate < 100) {
                    mEat.AddRate = 100;
                }
            }
            mEatCardList.Add(mEat);
        }
        // Orders the entries by ascending Genre.
        mEatCardList.Sort(EatSort);
    }
    /// <summary>
    /// 將吃卡的數量歸零
    /// </summary>
    public void Init_EatListZeor() {
        // Copies each entry out, sets Now to zero and stores it back. This is the pattern needed
        // when the list elements are value types.
        for (int i = 0; i < mEatCardList.Count; i++) {
            sEatCard m = mEatCardList[i];
            m.Now = 0;
            mEatCardList[i] = m;
        }
    }
    public void AddEatCard(sEatCard aEat) {
        // Entries with ItemIdx 0 are ignored.
        if (aEat.ItemIdx > 0) {
            mEatCardList.Add(aEat);
        }
    }
    /// <summary>
    /// Out-of-range positions are ignored.
    /// </summary>
    public void SetEatCard(byte ListIdx, sEatCard aEat) {
        if (ListIdx >= 0 && ListIdx < mEatCardList.Count) {
            mEatCardList[ListIdx] = aEat;
        }
    }
    /// <summary>
    /// Out of range, it returns a default-constructed entry instead of throwing.
    /// </summary>
    public sEatCard GetEatCard(int ListIdx) {
        if (ListIdx >= 0 && ListIdx < mEatCardList.Count) {
            return mEatCardList[ListIdx];
        }
        return new sEatCard();
    }
    /// <summary>
    /// Each selected entry gives Now × Exp. An entry whose CardIdx matches the target card is
    /// scaled by AddRate percent. Example: 3 cards of Exp 50 with AddRate 150 give 150 × 150 / 100
    /// = 225 for the matching card and 150 for any other. The casts to ushort drop the bits above
    /// 16.
    /// </summary>
    public ushort GetEatExp(ushort CardIdx) {
        ushort TotleExp = 0;
        ushort ExpS;
        for (int i = 0; i < mEatCardList.Count; i++) {
            ExpS = (ushort)(mEatCardList[i].Now * mEatCardList[i].Exp);
            // Entries with nothing selected, or with zero experience, add nothing.
            if (ExpS == 0) { continue; }
            if (CardIdx == mEatCardList[i].CardIdx) {
                TotleExp += (ushort)(ExpS * mEatCardList[i].AddRate / 100);
            } else {
                TotleExp += ExpS;
            }
        }
        return TotleExp;
    }
    /// <summary>
    /// Adds NeedExp over every effect of the card, which is the total needed to reach the top
    /// level. Example: 10 + 20 + 30 + 40 = 100. An unknown card gives 0.
    /// </summary>
    public ushort GetMaxExp(ushort CardIdx) {
        sCardType cardType = Singleton<GData>.Inst.GetCardData(CardIdx);
        ushort TotleExp = 0;
        if (cardType.Index == 0) { return TotleExp; }
        for (int i = 0; i < cardType.Effects.Length; i++) {
            TotleExp += cardType.Effects[i].NeedExp;
        }
        return TotleExp;
    }
    /// <summary>
    /// 取的指定ListIdx的花費
    /// </summary>
    /// <param name="EquipIdx"></param>
    /// <returns></returns>
    public uint GetCombinCost(int EquipIdx) {
        // Gives the next purchase price for slots 1–9. Slot 0 and any other value return 0.
        switch (EquipIdx) {
            case 1: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin1);
            case 2: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin2);
            case 3: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin3);
            case 4: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin4);
            case 5: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin5);
            case 6: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin6);
            case 7: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin7);
            case 8: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin8);
            case 9: return Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CardCombin9);
        }
        return 0;
    }
    #endregion

    #region UI相關資料
    /***
     * @brief 更新UIQueryInfo陣列
     * @param[success] true成功
     * @param[id] 打開過的陣列
     */
    public byte[] EquipLvs = new byte[Max_CardEquip] { 1, 20, 50, 70, 90, 100, 100, 100, 100, 100 };
    /// <summary>
    /// id[x] belongs to slot x + 1, matching the array built in SnedUIQueryInfo. The count starts
    /// at 1 because slot 0 is always open, and it adds one for each id whose use kind is nonzero.
    /// Example: three of the nine ids in use gives 4. EquipLvs is updated only for those slots.
    /// </summary>
    public void UIQueryCallback(bool success, EUISell[] id) {
        if (success) {
            byte i = 1;//第二個開始
            for (int x = 0; x < id.Length; x++) {
                if(Singleton<UIConsumeSys>.Inst.GetUIConsumerUsekind(id[x])  == 0){
                    continue;
                }
                i++;
                // Guards x + 1 against the ten-entry EquipLvs array.
                if (GUtil.CheckIndex(EquipLvs, x + 1)) {
                    EquipLvs[x + 1] = (byte)Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(id[x]);
                }
            }
            mMax_OpenCardEquip = i;
        } else {
            // On failure the open count and EquipLvs keep their previous values.
            D.error("On CardSys UIQueryCallback Error");
        }
    }

    /// <summary>
    /// Builds "effect:value " for each attribute whose Kind is nonzero. An invalid set (Index 0)
    /// returns an empty string.
    /// </summary>
    public string Get_CombinAttrString(sCardCombin aCardCombin, int BrakeLine = -1) {
        if (aCardCombin.Index > 0) {
            string str = string.Empty;
            byte count = 0;
            for (int i = 0; i < aCardCombin.Attrs.Length; i++) {
                if (aCardCombin.Attrs[i].Kind > 0) {
                    byte Kind = aCardCombin.Attrs[i].Kind;
                    ushort Value = aCardCombin.Attrs[i].Value;
                    count++;
                    str += GFunction.ItemEffect(Kind) + ":" + GFunction.GetItemEffectValueStr(Kind, Value) + " ";
                }
                // A BrakeLine of zero or less disables line breaks. Otherwise a newline follows each
                // group of BrakeLine listed attributes.
                if (BrakeLine > 0 && count % BrakeLine == 0) {
                    str += "\n";
                }
            }
            return str;
        }
        return string.Empty;
    }

    /// <summary>
    /// Joins the text of each condition in order. A comma follows a condition only when the next
    /// one is also nonzero. Example: conditions {a, b, 0} give "a," then "b", and the 0 adds
    /// nothing, since no CardEquipCondition member can equal 0 alongside the separate case 0 in
    /// CheckWarriorCondition.
    /// </summary>
    public string Get_CombinCountry(byte aCombinIdx) {
        sCardCombin aCardconmbin = Singleton<GData>.Inst.GetCardCombin(aCombinIdx);
        string Contrys = string.Empty;
        if (aCardconmbin.Index > 0) {
            for (int i = 0; i < aCardconmbin.Condition.Length; i++) {
                bool isShoeComm = false;
                // CheckIndex guards i + 1 on the last condition, which therefore never gets a
                // comma.
                if (GUtil.CheckIndex(aCardconmbin.Condition, i + 1) && aCardconmbin.Condition[i + 1] > 0) {
                    isShoeComm = true;
                }
                if (aCardconmbin.Condition[i] > 0 && isShoeComm) {
                    Contrys += GetConditionText(aCardconmbin.Condition[i],true);
                } else {
                    Contrys += GetConditionText(aCardconmbin.Condition[i],false);
                }
            }
        }
        return Contrys;
    }
    /// <summary>
    /// Maps each condition code to its localized label. An unknown code returns an empty string
    /// with no comma, even when one is asked for.
    /// </summary>
    public string GetConditionText(byte Condition,bool isShowDot) {
        string str = string.Empty;
        switch (Condition) {
            case (byte)CardEquipCondition.WarNation0: str = GText.Get((uint)eTextCode.eText_Nation01); break;
            case (byte)CardEquipCondition.WarNation1: str = GText.Get((uint)eTextCode.eText_Nation02); break;
            case (byte)CardEquipCondition.WarNation2: str = GText.Get((uint)eTextCode.eText_Nation03); break;
            case (byte)CardEquipCondition.WarNation3: str = GText.Get((uint)eTextCode.eText_WarriorNation04); break;
            case (byte)CardEquipCondition.WarSex0: str = GText.Get((uint)eTextCode.eText_WarriorSex01); break;
            case (byte)CardEquipCondition.WarSex1: str = GText.Get((uint)eTextCode.eText_WarriorSex02); break;
            case (byte)CardEquipCondition.WarJobKind0: str = GText.Get((uint)eTextCode.eText_GroupJob_01); break;
            case (byte)CardEquipCondition.WarJobKind1: str = GText.Get((uint)eTextCode.eText_GroupJob_02); break;
            case (byte)CardEquipCondition.WarArms0: str = GText.Get((uint)eTextCode.eText_WarriorArms01); break;
            case (byte)CardEquipCondition.WarArms1: str = GText.Get((uint)eTextCode.eText_WarriorArms02); break;
            case (byte)CardEquipCondition.WarArms2: str = GText.Get((uint)eTextCode.eText_WarriorArms03); break;
            case (byte)CardEquipCondition.WarArms3: str = GText.Get((uint)eTextCode.eText_WarriorArms04); break;
            case (byte)CardEquipCondition.WarArms4: str = GText.Get((uint)eTextCode.eText_WarriorArms05); break;
            case (byte)CardEquipCondition.WarJob1: str = GText.Get((uint)eTextCode.eText_WarriorJob00); break;
            case (byte)CardEquipCondition.WarJob2: str = GText.Get((uint)eTextCode.eText_WarriorJob01); break;
            case (byte)CardEquipCondition.WarJob3: str = GText.Get((uint)eTextCode.eText_WarriorJob02); break;
            case (byte)CardEquipCondition.WarJob4: str = GText.Get((uint)eTextCode.eText_WarriorJob03); break;
            case (byte)CardEquipCondition.WarJob5: str = GText.Get((uint)eTextCode.eText_WarriorJob04); break;
            case (byte)CardEquipCondition.WarJob6: str = GText.Get((uint)eTextCode.eText_WarriorJob05); break;
            case (byte)CardEquipCondition.WarJob7: str = GText.Get((uint)eTextCode.eText_WarriorJob06); break;
            case (byte)CardEquipCondition.WarJob8: str = GText.Get((uint)eTextCode.eText_WarriorJob07); break;
            default: return string.Empty;
        }
        if (isShowDot) {
            str = str + ",";
        }
        return str;
    }
    /// <summary>
    /// Every condition must pass. Code 0 always passes, any code outside the known groups fails,
    /// and the first failure returns false. An empty Condition array returns false, because
    /// isCondition starts false and the loop never runs.
    /// </summary>
    public bool CheckWarriorCondition(sCardCombin cardEquipData, sWarriorType war) {
        bool isCondition = false;
        for (int x = 0; x < cardEquipData.Condition.Length; x++) {
            switch (cardEquipData.Condition[x]) {
                case 0: //無條件
                    isCondition = true;
                    break;
                case (byte)CardEquipCondition.WarNation0: //0
                case (byte)CardEquipCondition.WarNation1: //1
                case (byte)CardEquipCondition.WarNation2: //2
                case (byte)CardEquipCondition.WarNation3: //3
                    isCondition = CheckWarNation(cardEquipData.Condition[x], war.Nation);
                    break;
                case (byte)CardEquipCondition.WarSex0: //0
                case (byte)CardEquipCondition.WarSex1: //1
                    isCondition = CheckWarSex(cardEquipData.Condition[x], war.Sex);
                    break;
                case (byte)CardEquipCondition.WarJobKind0: //0
                case (byte)CardEquipCondition.WarJobKind1: //1
                    isCondition = CheckWarJobKind(cardEquipData.Condition[x], war.JobKind);
                    break;
                case (byte)CardEquipCondition.WarArms0: //0
                case (byte)CardEquipCondition.WarArms1: //1
                case (byte)CardEquipCondition.WarArms2: //2
                case (byte)CardEquipCondition.WarArms3: //3
                case (byte)CardEquipCondition.WarArms4: //4
                    isCondition = CheckWarArms(cardEquipData.Condition[x], war.Arms);
                    break;
                case (byte)CardEquipCondition.WarJob1: //1
                case (byte)CardEquipCondition.WarJob2: //2
                case (byte)CardEquipCondition.WarJob3: //3
                case (byte)CardEquipCondition.WarJob4: //4
                case (byte)CardEquipCondition.WarJob5: //5
                case (byte)CardEquipCondition.WarJob6: //6
                case (byte)CardEquipCondition.WarJob7: //7
                case (byte)CardEquipCondition.WarJob8: //8
                    isCondition = CheckWarJob(cardEquipData.Condition[x], war.Job);
                    break;
                default:
                    isCondition = false;
                    break;
            }
            if (!isCondition) {
                return false;
            }
        }
        return isCondition;
    }
    /// <summary>
    /// Each check helper returns true only when the warrior's value equals the one its condition
    /// code names. A code from another group returns false.
    /// </summary>
    bool CheckWarNation(byte Condition, byte Nation) {
        switch (Condition) {
            case (byte)CardEquipCondition.WarNation0: return Nation == 0;
            case (byte)CardEquipCondition.WarNation1: return Nation == 1;
            case (byte)CardEquipCondition.WarNation2: return Nation == 2;
            case (byte)CardEquipCondition.WarNation3: return Nation == 3;
        }
        return false;
    }
    bool CheckWarSex(byte Condition, byte Sex) {
        switch (Condition) {
            case (byte)CardEquipCondition.WarSex0: return Sex == 0;
            case (byte)CardEquipCondition.WarSex1: return Sex == 1;
        }
        return false;
    }
    bool CheckWarJobKind(byte Condition, byte JobKind) {
        switch (Condition) {
            case (byte)CardEquipCondition.WarJobKind0: return JobKind == 0;
            case (byte)CardEquipCondition.WarJobKind1: return JobKind == 1;
        }
        return false;
    }
    bool CheckWarArms(byte Condition, byte Arms) {
        switch (Condition) {
            case (byte)CardEquipCondition.WarArms0: return Arms == 0;
            case (byte)CardEquipCondition.WarArms1: return Arms == 1;
            case (byte)CardEquipCondition.WarArms2: return Arms == 2;
            case (byte)CardEquipCondition.WarArms3: return Arms == 3;
            case (byte)CardEquipCondition.WarArms4: return Arms == 4;
        }
        return false;
    }
    /// <summary>
    /// Job conditions start at 1, so a Job of 0 never matches.
    /// </summary>
    bool CheckWarJob(byte Condition, byte Job) {
        switch (Condition) {
            case (byte)CardEquipCondition.WarJob1: return Job == 1;
            case (byte)CardEquipCondition.WarJob2: return Job == 2;
            case (byte)CardEquipCondition.WarJob3: return Job == 3;
            case (byte)CardEquipCondition.WarJob4: return Job == 4;
            case (byte)CardEquipCondition.WarJob5: return Job == 5;
            case (byte)CardEquipCondition.WarJob6: return Job == 6;
            case (byte)CardEquipCondition.WarJob7: return Job == 7;
            case (byte)CardEquipCondition.WarJob8: return Job == 8;
        }
        return false;
    }
    //增加經驗值時要顯示的文字
    public void ShowLvUpmMsg(ushort CardIdx, ushort aExp, ref bool IsPlayAni) {
        // Acts only while a level-up result is pending and the new total is above the stored one.
        // It must run before Set_CardExp, because it takes the old level and the gained amount
        // from the experience still stored. Without a level change it shows the experience gained;
        // with one it asks the caller to play the animation.
        if (mLvUpFlag > 0) {
            sCardType cardType = Singleton<GData>.Inst.GetCardData(CardIdx);
            if (cardType.Index > 0 && aExp > mCardExps[CardIdx]) {
                byte OldLv = 0;
                Get_CardLv(cardType.Index, out OldLv);
                byte NewLv;
                ushort TotolyExp;
                ushort MaxExp;
                Get_CardLv(cardType.Index, aExp, out NewLv, out TotolyExp, out MaxExp);
                if (NewLv <= OldLv) {
                    // The gain is computed in int, so it is the positive difference between the
                    // new and the stored totals.
                    string tmStr = string.Format(GText.Get((uint)eTextCode.eText_Card_UpLv), aExp - mCardExps[CardIdx]);
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error_Message, tmStr);
                } else {
                    IsPlayAni = true;
                }
                mLvUpFlag--;
            }
        }
    }
    #endregion
    #region 發送訊息
    /***
     * @brief 傳送通知卡片升級
     * @param[CardIdx] 卡片編號
     */
    public void SendMsg002(ushort CardIdx) {
        // Builds the packet in two passes. Entries with a nonzero Now are pushed first as word
        // ItemIdx, word ItemID, byte Now, then moved to the temp buffer. The header is pushed next
        // and the temp buffer appended, so the header goes out ahead of the entries even though
        // their count is known only after the scan.
        if (eatCardList.Count == 0) { return; }
        if (Singleton<GData>.Inst.GetCardData(CardIdx).Index == 0) { return; } //找不到此卡片;
        byte EatCount = 0;
        for (int x = 0; x < eatCardList.Count; x++) {
            sEatCard m = eatCardList[x];
            if (m.Now > 0) {
                EatCount++;
                TPacket.PushWord(m.ItemIdx);
                TPacket.PushWord(m.ItemID);
                TPacket.PushByte(m.Now);
            }
        }
        TPacket.SendBufToTemp();
        // With nothing selected it stops after moving the entry data to the temp buffer, and no
        // message is sent.
        if (EatCount == 0) { return; } //沒有要吃的卡片

        // Raised by the number of eaten entries sent, which can differ from the number of cards
        // the reply updates.
        mLvUpFlag += EatCount;
        TPacket.PushByte((sbyte)(byte)ENUM_GCCard_Cli.GCCardmsg_LevelUp);
        TPacket.PushByte(EatCount);//吃了幾次
        TPacket.PushWord(CardIdx);//請求激勵的卡片編號
        TPacket.PushBuf(TPacket.TempBuf);//吃卡再前面已加好
        // Sent with the same socket arguments as SendMsg003.
        GSocket.SendMsg(3, 70, true);
    }
    /***
     * @brief 傳送通知集合卡片
     * @param[CombinIdx] 集合編號
     * @param[pos] 卡片編號
     */
    public void SendMsg003(byte CombinIdx, byte pos) {
        // Packet layout: command byte, set key, slot position.
        TPacket.PushByte((sbyte)(byte)ENUM_GCCard_Cli.GCCardmsg_Equip);
        TPacket.PushByte(CombinIdx);
        TPacket.PushByte(pos);
        GSocket.SendMsg(3, 70, true);
    }
    /***
     * @brief 傳送通知打開卡扣TG 
     */
    public void SnedUIQueryInfo() {
        // Holds the ids for slots 1–9, so the array has Max_CardEquip − 1 = 9 entries. The order
        // matters, because UIQueryCallback maps id[x] to slot x + 1.
        EUISell[] IDs = new EUISell[(byte)Max_CardEquip - 1] {
            EUISell.CardCombin1,
            EUISell.CardCombin2,
            EUISell.CardCombin3,
            EUISell.CardCombin4,
            EUISell.CardCombin5,
            EUISell.CardCombin6,
            EUISell.CardCombin7,
            EUISell.CardCombin8,
            EUISell.CardCombin9
        };
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(IDs, UIQueryCallback,false);
    }
    #endregion
    #region 接收訊息 
    /***
     * @brief 取得一張新的卡片
     * @param[Msg] 卡片編號
     */
    public void RecMsg_001(ref TNetMsg Msg) {
        // Reads one card index. An index unknown to the static data is ignored. Otherwise it shows
        // the new-card message, removes the card from the sets still missing it, and adds it to
        // the owned list.
        ushort CardIdx = TPacket.GetBufToWord(ref Msg.Value);
        sCardType cardType = Singleton<GData>.Inst.GetCardData(CardIdx);
        if (cardType.Index == 0) { return; }
        string tmpStr = string.Format(GText.Get((uint)eTextCode.eText_Card_GetNew), GFunction.GetWarName(cardType.WarriorID));
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error_Message, tmpStr);
        Del_NoCombinDic(CardIdx);
        Add_HaveList(CardIdx);
    }
    /***
     * @brief 卡片升級
     * @param[Msg] CardCliMsg_LevelUp
     */
    public void RecMsg_002(ref TNetMsg Msg) {
        // Layout: a count byte, then one pair per card of word card index and word total
        // experience. The UI refresh runs after all pairs are applied, so the animation flag
        // reflects every card in the message.
        byte count = TPacket.GetBufToByte(ref Msg.Value); //發送幾張卡片
        bool IsPlayAni = false;
        for (int i = 0; i < count; i++) { //把卡片資訊更新
            ushort CardIdx = TPacket.GetBufToWord(ref Msg.Value);
            ushort aExp = TPacket.GetBufToWord(ref Msg.Value);
            ShowLvUpmMsg(CardIdx, aExp, ref IsPlayAni);
            // Updates the stored total only after ShowLvUpmMsg has compared it with the new value.
            Singleton<CardSys>.Inst.Set_CardExp(CardIdx, aExp);
        }

        UI127_Card cardUI = CardUI; //將UI資訊更新
        if (cardUI != null) {
            cardUI.ResetLvUp();
            if (IsPlayAni) {
                cardUI.PlayLvUpAni();
            }
        }
    }
    /***
     * @brief 卡片裝備
     * @param[Msg] CardCliMsg_Equip
     */
    public void RecMsg_003(ref TNetMsg Msg) {
        // Layout: a set index byte, then all ten slot bytes, which always replace CardEquips
        // completely. The name message is shown only for a set index of 1..3, and it names the set
        // now held in slot combinIdx − 1.
        byte combinIdx = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < Max_CardEquip; i++) {
            CardEquips[i] = TPacket.GetBufToByte(ref Msg.Value);
        }
        if (combinIdx > 0 && combinIdx <= 3) {
            sCardCombin cardCombinType = Singleton<GData>.Inst.GetCardCombin(CardEquips[combinIdx - 1]);
            if (cardCombinType.Index > 0) {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error_Message, string.Format(GText.Get((uint)eTextCode.eText_Mes_CardMsg), GText.Get(cardCombinType.Name)));
            }
        }

        UI127_Card cardUI = CardUI; //將UI資訊更新
        // The set view is redrawn only while the card UI is active.
        if (cardUI != null && cardUI.isActiveAndEnabled) {
            cardUI.OpenCombineUI();
        }
    }
    /***
     * @brief 卡片解除裝備
     * @param[Msg] CardCliMsg_UnEquip
     */
    public void RecMsg_004(ref TNetMsg Msg) {
        byte combinIdx = TPacket.GetBufToByte(ref Msg.Value);

        // Redraws the set view only while the card UI is active, then always shows the unequip
        // message.
        UI127_Card cardUI = CardUI; //將UI資訊更新
        if (cardUI != null && cardUI.isActiveAndEnabled) {
            cardUI.OpenCombineUI();
        }
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error_Message, GText.Get((uint)eTextCode.eText_Mes_CardEquip));
    }
    /***
     * @brief 錯誤訊息 GCCardmsg_Error
     * @param[Msg] GCCardmsg_Error
     */
    public void RcsMsg_255(ref TNetMsg Msg) {
        // Maps the error byte to a log warning. A code not listed logs nothing.
        var eErrorID = (ENUM_GCCard_Err)TPacket.GetBufToByte(ref Msg.Value);
        switch (eErrorID) {
            case ENUM_GCCard_Err.GCCardErr_Pid: D.warn("無此玩家"); break;              //! 找不到玩家  
            case ENUM_GCCard_Err.GCCardErr_CardIdx: D.warn("無此卡片"); break;          //! card Idx 錯誤
            case ENUM_GCCard_Err.GCCardErr_ThisCard: D.warn("無此卡片"); break;         // 已無此卡片
            case ENUM_GCCard_Err.GCCardErr_Item: D.warn("物品錯誤"); break;         // 物品錯誤
            case ENUM_GCCard_Err.GCCardErr_MaxExp: D.warn("卡片經驗以滿"); break;
            case ENUM_GCCard_Err.GCCardErr_Num: D.warn("數量不足"); break;
            case ENUM_GCCard_Err.GCCardErr_Lv: D.warn("等級以滿"); break;
            case ENUM_GCCard_Err.GCCardErr_DelItem: D.warn("刪物品失敗"); break;

            case ENUM_GCCard_Err.GCCardErr_Combin: D.warn("組合卡片錯誤"); break;
            case ENUM_GCCard_Err.GCCardErr_CombinLv: D.warn("組合卡片等級不足"); break;
            case ENUM_GCCard_Err.GCCardErr_Equiped: D.warn("組合卡片裝備過"); break;
        }
    }
    #endregion

    #region Helper
    /// <summary>
    /// Orders cards by ascending SortIdx from the static data. Equal SortIdx values compare as 0.
    /// </summary>
    private int CardSort(ushort CardIdx1, ushort CardIdx2) {
        sCardType type1 = Singleton<GData>.Inst.GetCardData(CardIdx1);
        sCardType type2 = Singleton<GData>.Inst.GetCardData(CardIdx2);
        if (type1.SortIdx > type2.SortIdx) {
            return 1;
        } else if (type1.SortIdx < type2.SortIdx) {
            return -1;
        }
        return 0;
    }
    /// <summary>
    /// Orders eat entries by ascending Genre. Equal Genre values compare as 0.
    /// </summary>
    private int EatSort(sEatCard aEat1, sEatCard aEat2) {
        if (aEat1.Genre > aEat2.Genre ) {
            return 1;
        } else if (aEat1.Genre < aEat2.Genre ) {
            return -1;
        }
        return 0;
    }
    #endregion
}
