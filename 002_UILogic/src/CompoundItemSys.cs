/*
 * Builds the lists of compound recipes that the compound screen shows, and checks whether the
 * player holds enough materials for a recipe. InitData fills m_OriginalDic from the game data's
 * compound entries tagged for the compound UI. The page filters sort that dictionary, filter it by
 * item kind into m_ResultList, and ServerReturnUpdateUI stores the result as m_ItemDataList for
 * index lookups. Material checks count usable bag stacks through GetBagItemTotalNum and
 * GetBagItemInfo. SendCompoundInfo writes a compound request into TPacket and sends it. InitData
 * has to run before any page filter, because the filters read only the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class CompoundItemSys : Singleton<CompoundItemSys>
{
    /// <summary>
    /// Dispatch table from ePageKind to its filter method; Init lists one filter per enum member,
    /// with the enum value noted beside each entry.
    /// </summary>
    EnumerateDelegate<ePageKind, System.Action> m_CompoundFun;
    /// <summary>
    /// Dispatch table from eEquipKind to its filter; the enum values are not contiguous (0, 110 to
    /// 114, 255), and Init lists the filters in the enum's member order.
    /// </summary>
    EnumerateDelegate<eEquipKind, Action> m_CompoundEquipFun;

    /// <summary>
    /// Output of the most recent filter; each filter assigns a freshly built list instead of
    /// changing the old one.
    /// </summary>
    List<CompoundItemInfo> m_ResultList = new List<CompoundItemInfo>();
    /// <summary>
    /// Every compound entry for this UI, keyed by compound ID; InitData clears and rebuilds it.
    /// </summary>
    Dictionary<ushort, CompoundItemInfo> m_OriginalDic = new Dictionary<ushort, CompoundItemInfo>();
    /// <summary>
    /// The list the screen indexes into, as set through ItemDataList; index lookups and
    /// ItemDataCount read this list, not m_ResultList.
    /// </summary>
    List<CompoundItemInfo> m_ItemDataList = new List<CompoundItemInfo>();

    protected override void Init()
    {
        m_CompoundFun = new EnumerateDelegate<ePageKind, System.Action>(new System.Action[]
        {
            CompoundPageKindAll,              //  (0)
            CompoundPageKindEquip,            //  (1)
            CompoundPageKindProductionMaterials,  //  (2)
            CompoundPageKindConsumables,      //  (3)
            CompoundPageKindFormationBook,    //  (4)
        });

        m_CompoundEquipFun = new EnumerateDelegate<eEquipKind, Action>(new Action[]
        {
            CompoundPageKindWeapon,           //0
            CompoundPageKindHelmet,           //110
            CompoundPageKindArmor,            //111
            CompoundPageKindInnerArmor,       //112
            CompoundPageKindShoe,             //113
            CompoundPageKindTreasure,         //114
            CompoundPageKindNone              //255
        });
    }

    public List<CompoundItemInfo> GetCompoundItemResult(ePageKind pageKind)
    {
        SetCompoundPageResult(pageKind);
        return m_ResultList;
    }

    /// <summary>
    /// For eEquipKind.ALL the mapped filter does nothing, so this returns whatever m_ResultList the
    /// previous filter call left.
    /// </summary>
    public List<CompoundItemInfo> GetCompoundItemEquipResult(eEquipKind pageKind)
    {
        SetCompoundEquipPageResult(pageKind);
        return m_ResultList;
    }

    void SetCompoundPageResult(ePageKind pageKind)
    {
        m_CompoundFun.Action(pageKind).Invoke();
    }

    void CompoundPageKindAll()
    {
        m_ResultList = GetCompoundItemListData();
    }

    void CompoundPageKindEquip()
    {
        // Keeps every kind from the weapon range start through the equip range end inclusive,
        // which covers weapons and all the single-kind equipment filters below.
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101))
            .Where(X => X.MixItemInfo.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.EquipRangeEnd_115)).ToList();
    }

    void CompoundPageKindProductionMaterials()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.ProductionMaterials_158)).ToList();
    }

    void CompoundPageKindConsumables()
    {
        // Keeps kinds in the consumables range but drops formation books and production materials,
        // since each of those has its own page.
        m_ResultList = GetCompoundItemListData()
             .Where(X => X.MixItemInfo.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeStart_151))
             .Where(X => X.MixItemInfo.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeEnd_254))
             .Where(X => X.MixItemInfo.Kind != GUtil.ToByte(ItemSys.eItemKind.FormationBook_151) && X.MixItemInfo.Kind != GUtil.ToByte(ItemSys.eItemKind.ProductionMaterials_158)).ToList();
    }

    void CompoundPageKindFormationBook()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151)).ToList();
    }


    void SetCompoundEquipPageResult(eEquipKind pageKind)
    {
        m_CompoundEquipFun.Action(pageKind).Invoke();
    }

    void CompoundPageKindWeapon()
    {
        // Weapon page: kinds from WeaponRangeStart_101 through WeaponRangeEnd_109 inclusive.
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101))
            .Where(X => X.MixItemInfo.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeEnd_109)).ToList();
    }

    void CompoundPageKindHelmet()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eEquipKind.Helmet)).ToList();
    }

    void CompoundPageKindArmor()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eEquipKind.Armor)).ToList();
    }

    void CompoundPageKindInnerArmor()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eEquipKind.InnerArmor)).ToList();
    }

    void CompoundPageKindShoe()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eEquipKind.Shoe)).ToList();
    }

    void CompoundPageKindTreasure()
    {
        m_ResultList = GetCompoundItemListData()
            .Where(X => X.MixItemInfo.Kind == GUtil.ToByte(ItemSys.eEquipKind.Treasure)).ToList();

    }

    /// <summary>
    /// Leaves m_ResultList untouched, so the ALL equip tab shows the list from the previous filter,
    /// such as the full Equip page.
    /// </summary>
    void CompoundPageKindNone()
    {
    }

    /// <summary>
    /// ＊順番は重要＊
    /// 表示用データリストゲッター
    /// </summary>
    /// <returns></returns>
    List<CompoundItemInfo> GetCompoundItemListData()
    {
        List<CompoundItemInfo> ResultList = new List<CompoundItemInfo>();
        try
        {
            // LINQ sorting is stable and each OrderBy re-sorts the whole sequence, so the last
            // call, Kind ascending, is the primary key. ColorLv descending orders items within a
            // kind, and UI_Sort ascending breaks any remaining ties. Example: two kind-105 items
            // with ColorLv 3 and 5 list the 5 first, and two with equal ColorLv fall back to
            // UI_Sort order. Reordering these calls changes the screen order.
            ResultList = m_OriginalDic.Values.OrderBy(X => X.CompoundItem.UI_Sort).
                OrderByDescending(X => X.MixItemInfo.ColorLv).
                OrderBy(X => X.MixItemInfo.Kind).ToList();
        }
        catch
        {
            //陣形書が無い、配布品を配布した合成品が無いサーバーなどUI_Sortの値が0以下の場合に通る場合があります
            D.error("GetCompoundItemListData Error Use Defatul Data");
            // If sorting throws, the screen still gets every entry, in dictionary enumeration
            // order and unsorted.
            ResultList = m_OriginalDic.Values.ToList();
        }

        return ResultList;
    }

    /// <summary>
    /// UI Getter
    /// </summary>
    public UI091_CompoundItem mUI { get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.CompoundItem) as UI091_CompoundItem; } }

    /// <summary>
    /// Count of the list last stored through ItemDataList.
    /// </summary>
    public int ItemDataCount { get { return m_ItemDataList.Count; } }

    public List<CompoundItemInfo> ItemDataList { set { m_ItemDataList = value; } }

    //合成開放UI別
    public enum eUIKind : int
    {
        Compound = 0,
        /// <summary>
        /// The screen's own name for the one way in: OpenUI opens it as Compound, and UI091's
        /// InitUI lays it out as Default.
        /// </summary>
        Default = Compound,
    }

    //素材UIを表示するクラス
    public enum ePageKind : int
    {
        All = 0,
        Equip = 1,
        ProductionMaterials = 2,
        Consumables = 3,
        FormationBook = 4
    }

    //装備別クラス
    public enum eEquipKind : int
    {
        Weapon = 0,
        Helmet = 110,
        Armor = 111,
        InnerArmor = 112,
        Shoe = 113,
        Treasure = 114,
        ALL = 255
    }

    public eUIKind NowUIKind;              //UI開いている場所
    /// <summary>
    /// OpenUI resets this to false before opening the compound screen.
    /// </summary>
    public bool KeepUIDataReturn;
    public const byte ONE_ROW_NUM = 3;     //一行数

    public void ServerReturnUpdateUI()
    {
        // Skips all work while the compound screen is hidden, so the data is not rebuilt for a
        // closed screen.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.CompoundItem) == false) return;  //合成UI閉じていたら処理を飛ばす

        InitData();
        // Reloads recipes and reapplies the screen's current page filter so that counts and sort
        // order reflect the server's reply.
        ItemDataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemResult(mUI.mNowPageKind);

        // On the Equip page the equip sub-filter replaces the page result; when mEquipKind is ALL,
        // that filter does nothing and the full Equip page list is kept.
        if (mUI.mNowPageKind == ePageKind.Equip)
        {
            ItemDataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(mUI.mEquipKind);
        }

        // Refreshes in this order: the selection box, then the bag indices for the selected
        // compound item, then the main info panel.
        Singleton<CompoundItemSys>.Inst.mUI.SelectBoxUpDate();
        Singleton<CompoundItemSys>.Inst.mUI.SetBagIdxDic(mUI.NowCompoundItemId);
        Singleton<CompoundItemSys>.Inst.mUI.ToggleMainInfo(1);
    }

    //合成UIの出し方
    public void OpenUI(eUIKind SetKind)
    {
        // Only eUIKind.Compound is handled here; Default shares its value, so it takes the same
        // case.
        switch (SetKind)
        {
            //完成品合成 合成
            case eUIKind.Compound:
                Singleton<CompoundItemSys>.Inst.KeepUIDataReturn = false;
                // Passes the kind as an int argument to the page that opens.
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.CompoundItem, (int)SetKind);
                break;
        }
    }

    //珠とか装備とかを管理してるアイテムのデータを取得
    public void InitData()
    {
        //合成対象アイテム群を取得
        List<sCompoundItem> ListData =
                   Singleton<GData>.Inst.GetCompoundItemList().Where
                   (
                   X => X.UI == GUtil.ToByte(EUINum.CompoundItem)
                   ).ToList();

        //クリア
        m_OriginalDic.Clear();

        //ディクショナリに登録
        foreach (sCompoundItem Item in ListData)
        {
            CompoundItemInfo IngInfo = new CompoundItemInfo(Item.ID);
            // Dictionary.Add throws on a duplicate ID, which would stop the rebuild with the
            // dictionary only partly filled.
            m_OriginalDic.Add(Item.ID, IngInfo);
        }
    }

    /// <summary>
    /// 表示する合成アイテムが合成を行う素材を所持しているか
    /// </summary>
    /// <returns></returns>
    public bool CheckCanFamouspay(ushort compoundID)
    {
        // Checks every material slot with a non-zero ID through CheckCompoundNum and skips slots
        // with ID 0. A shortage does not stop the loop; all slots are checked and the method
        // returns false if any fails.
        sCompoundItem item = Singleton<GData>.Inst.GetCompoundItemData(compoundID);
        bool isOk = true;
        for (int j = 0; j < item.CompoundItemAy.Length; j++)
        {
            if (item.CompoundItemAy[j].ID > 0)
            {
                if (!CheckCompoundNum(item.CompoundItemAy[j].ID, item.CompoundItemAy[j].Num))
                {
                    isOk = false;
                }
            }
        }

        // Entries whose UI field is 88 also require ValueNum of ValueID, checked the same way as a
        // material.
        if (item.UI == 88 && item.ValueID > 0)
        {
            if (!CheckCompoundNum(item.ValueID, (uint)item.ValueNum))
            {
                isOk = false;
            }
        }
        

        return isOk;
    }

    /// <summary>
    /// ItemリストのインデックスからItemを取得
    /// </summary>
    /// <param name="Idx"></param>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public bool TryCompoundItemData(int Idx, ref CompoundItemInfo itemData)
    {
        // Idx is a position in m_ItemDataList, the currently displayed filtered order, not in the
        // dictionary.
        return m_ItemDataList.CheckIndex(Idx, ref itemData);
    }

    /// <summary>
    /// ItemListのCompondItemIdからインデックスを取得
    /// </summary>
    /// <param name="CompoundItemId"></param>
    /// <returns></returns>
    public int TryCompoundItemDataIdx(ushort CompoundItemId)
    {
        // Returns -1 when the compound ID is not in the displayed list, as List.FindIndex does.
        return m_ItemDataList.FindIndex(X => X.ID == CompoundItemId);
    }

    /// <summary>
    /// 合成アイテムのアイテムIDから
    /// </summary>
    /// <param name="mixItemId"></param>
    /// <returns></returns>
    public bool TyrCompoundItemDataCheckItemID(ushort mixItemId, ref CompoundItemInfo itemData)
    {
        //ベースアイテムIDが入致するItemデータを取得
        List<CompoundItemInfo> BaseList = new List<CompoundItemInfo>(m_OriginalDic.Values.Where(X => X.MixItemInfo.ID == mixItemId).ToList());

        // When several recipes produce the same item, the first match in dictionary enumeration
        // order is returned.
        if(BaseList.CheckIndex(0 , ref itemData ))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 合成素材が十分であるか
    /// </summary>
    /// <param name="ItemId"></param>
    /// <param name="Num"></param>
    /// <returns></returns>
    public bool CheckCompoundNum(ushort ItemID, uint Num)
    {
        bool isCheckSuccess = false;
        // An item ID of 0 counts as not enough.
        if (ItemID == 0 || ItemID > ushort.MaxValue)
        {
            return isCheckSuccess;
        }

        ItemInfo checkItem = null;
        // An ID with no ItemInfo also yields false.
        if (GFunction.TryGetItemInfo(ItemID, out checkItem))
        {
            // Items with Kind above 100 are counted from bag stacks; all other items are compared
            // against GFunction.GetItemValueByID.
            if (checkItem.Kind > 100)
            {
                isCheckSuccess = Num <= GetBagItemTotalNum(ItemID);
            }
            else
            {
                isCheckSuccess = Num <= GFunction.GetItemValueByID(ItemID);
            }
        }

        return isCheckSuccess;
    }

    /// <summary>
    /// バッグの中に含まれるItemIDのアイテム全ての数
    /// </summary>
    /// <param name="itemInfo"></param>
    /// <returns>System.UInt16</returns>
    public ushort GetBagItemTotalNum(ushort itemID)
    {
        if (itemID < ushort.MinValue || itemID > ushort.MaxValue)
        {
            D.error("ItemInfo ItemID Error"); return ushort.MinValue;
        }

        // num is a ushort, so a stack total above 65535 wraps around unless checked arithmetic is
        // enabled.
        ushort num = 0;

        // The list already excludes items that are in use, grown, ranked, or assigned to a
        // formation.
        ItemInfo[] itemAy = GetBagItemInfo(itemID).ToArray();

        for (int j = 0; j < itemAy.Length; j++)
        {
            if (itemAy[j].ID == itemID)
            {
                // Equipment and formation books count one per unused entry, and other items add
                // their stack size. Example: stacks of 20 and 15 give 35, and three unequipped
                // swords give 3.
                if (Singleton<ItemSys>.Inst.CheckKindRange(itemAy[j].Kind, ItemSys.eItemKindRange.WeaponRangeStart_101 , ItemSys.eItemKindRange.EquipRangeEnd_115))
                {
                    if(!itemAy[j].IsUsing)
                    {
                        num++;
                    }
                }
                else if (itemAy[j].Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151))
                {
                    if (!itemAy[j].IsUsing)
                    {
                        num++;
                    }
                }
                else
                {
                    num += itemAy[j].NumStack;
                }

               
            }
        }
        return num;
    }

    /// <summary>
    /// バッグの中にあるItemIDのアイテムのリスト
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public List<ItemInfo> GetBagItemInfo(ushort itemID)
    {
        List<ItemInfo> ResultList = new List<ItemInfo>();

        if (itemID < ushort.MinValue || itemID > ushort.MaxValue)
        {
            D.error("ItemInfo ItemID Error");
            return ResultList;
        }

        // Keeps only stacks that are unused, with GrowLv 0 and Rank 0, ordered with the highest
        // BattlePoint first.
        ResultList =
        GFunction.GetBagItemStackAy(itemID).Where
        (
        X => X.IsUsing == false &&
        X.GrowLv == 0 &&
        X.Rank == 0
        ).OrderByDescending(X => X.BattlePoint).ToList();

        // 既に陣形書で設定されているアイテムは除外する
        for (int j = 0; j < Singleton<FormationSys>.Inst.mFormaLvUpAy.Length; j ++)
        {
            for (int k = 0; k < ResultList.Count; k++)
            {
                // Removes a formation book whose bag index is bound to a formation level-up slot
                // whose WIdx is not byte.MaxValue.
                if (ResultList[k].Kind == GUtil.ToByte(ItemSys.eItemKind.FormationBook_151) && 
                    Singleton<FormationSys>.Inst.mFormaLvUpAy[j].WIdx != byte.MaxValue &&
                    ResultList[k].RealIdx == Singleton<FormationSys>.Inst.mFormaLvUpAy[j].BagIdx)
                {
                    ResultList.Remove(ResultList[k]);
                }
            }
        }

        return ResultList;
    }

    public void SendCompoundInfo( byte uiNum , ushort compoundID , byte compoundNum , Dictionary<int , List<CompoundStuff>> datalist)
    {
        // Nothing is sent when the UI number or the compound ID is 0.
        if (uiNum == 0) return;
        if (compoundID == 0) return;

        TPacket.PushByte(uiNum);                              // UI番号
        TPacket.PushWord(compoundID);                         // 合成対象アイテムID
        TPacket.PushByte(compoundNum);                        // 合成回数

        // Packet layout after the header: a material count taken from datalist[0], then for each
        // round j from 0 up to compoundNum that has an entry in datalist, each material's
        // StuffIndex byte, ItemId word and BagIndex word.
        if(datalist.Count > 0)
        {
            //合成素材の数を入れる
            List<CompoundStuff> list = new List<CompoundStuff>(datalist[0]);
            if (list.Count > 0)
            {
                // The count byte is written only when the first round has materials.
                TPacket.PushByte((byte)list.Count);          // 合成素材の数
            }

            for (int j = 0; j < compoundNum; j++)
            {
               
                // Rounds missing from datalist add no bytes, so the receiver gets fewer material
                // records for that round.
                if (datalist.ContainsKey(j))
                {
                    list = new List<CompoundStuff>(datalist[j]);

                    for (int i = 0; i < list.Count; i++)
                    {
                        TPacket.PushByte(list[i].StuffIndex);           // どの素材か
                        TPacket.PushWord(list[i].ItemId);               // 素材に使うItemID
                        TPacket.PushWord(list[i].BagIndex);             // バッグの中の位置
                    }
                }
            }
        }

        // パケットを送る
        GSocket.SendMsg(
                         3,
                         26,
                         true,
                         null
                        );
    }
}
