using System.Collections.Generic;

/// <summary>
/// One item as the bag, store and equipment screens show it: its design-table data joined with
/// the owned copy (bag slot, stack, growth, rank, use and lock state).
/// </summary>
public class ItemInfo
{
    /// <summary>
    /// Weapon kinds 101 to 109 and equipment kinds 110 to 115 (ItemSys.eItemKindRange).
    /// </summary>
    public enum eWeaponKind
    {
        None,
        WeaponGroup,
        EquipGroup,
    }

    public ushort ID;
    public byte Kind;
    public eWeaponKind WeaponKind;
    public byte ColorLv;
    public ushort LimitLv;
    public byte MosaicNum;
    public uint SellMoney;
    public ushort SetOfEquip;
    public string Name = string.Empty;
    public string KindName = string.Empty;
    public string SimpleExlpainStr = string.Empty;
    public string DetailInfoStr = string.Empty;
    public string ExplainStr = string.Empty;
    /// <summary>
    /// The item type may be sold at the auction (bit 3 of the type's BitAy).
    /// </summary>
    public bool IsAuction;

    /// <summary>Bag slot of the owned copy.</summary>
    public ushort RealIdx;
    public byte NumStack;
    public byte GrowLv;
    public byte Rank;
    /// <summary>The wearing warrior's index; byte.MaxValue (and byte.MaxValue - 1) when no one wears it.</summary>
    public byte UseIdx = byte.MaxValue;
    /// <summary>The owned copy is locked (bit 1 of its State), as while it is on auction.</summary>
    public bool NowIsAuction;
    /// <summary>How many of the stack are picked for selling.</summary>
    public byte SoldNum;
    /// <summary>The owned copy's base values (attack, defence) added up.</summary>
    public int BaseValue;
    /// <summary>BaseValue plus the copy's added attributes.</summary>
    public int BattlePoint;

    private bool mNewTip;

    public ItemInfo()
    {
    }

    public ItemInfo(ushort itemID) : this(itemID, 1u)
    {
    }

    public ItemInfo(ushort itemID, uint Num)
    {
        SetType(itemID);
        NumStack = (byte)System.Math.Min(Num, byte.MaxValue);
    }

    public ItemInfo(sSaveItem saveItem, ushort realIdx)
    {
        SetType(saveItem.ID);
        RealIdx = realIdx;
        NumStack = saveItem.NumStack;
        GrowLv = saveItem.GrowLv;
        Rank = saveItem.Rank;
        UseIdx = saveItem.UseIdx;
        NowIsAuction = saveItem.State.GetFlag(1);
        if (saveItem.AttrAy != null)
        {
            for (int i = 0; i < saveItem.AttrAy.Length; i++)
                BaseValue += saveItem.AttrAy[i];
        }
        BattlePoint = BaseValue;
        if (saveItem.EffectAy != null)
        {
            for (int i = 0; i < saveItem.EffectAy.Length; i++)
                BattlePoint += saveItem.EffectAy[i].Value;
        }
    }

    public bool IsUsing { get { return UseIdx < byte.MaxValue - 1; } }

    public bool NewTip { get { return mNewTip; } }

    public void SetNewTip(bool flag)
    {
        mNewTip = flag;
    }

    /// <summary>
    /// The next growth level has no row in the grow table.
    /// </summary>
    public bool IsGrowUpMax
    {
        get
        {
            List<sGrowItem> growAy = Singleton<GData>.Inst.GetGrowItemAy();
            return growAy == null || GrowLv + 1 >= growAy.Count;
        }
    }

    /// <summary>
    /// The stack count as shown on the icon; a single item shows none.
    /// </summary>
    public string StackStr { get { return NumStack > 1 ? NumStack.ToString() : string.Empty; } }

    private void SetType(ushort itemID)
    {
        sItemType type = Singleton<GData>.Inst.GetItemType(itemID);
        ID = itemID;
        Kind = type.Kind;
        ColorLv = type.ColorLv;
        LimitLv = type.LimitLV;
        MosaicNum = type.MosaicNum;
        SellMoney = type.SellMoney;
        SetOfEquip = type.SetOfEquip;
        IsAuction = type.BitAy.GetFlag(3);
        if (Kind >= (byte)ItemSys.eItemKindRange.WeaponRangeStart_101 && Kind <= (byte)ItemSys.eItemKindRange.WeaponRangeEnd_109)
            WeaponKind = eWeaponKind.WeaponGroup;
        else if (Kind >= (byte)ItemSys.eItemKindRange.EquipRangeStart_110 && Kind <= (byte)ItemSys.eItemKindRange.EquipRangeEnd_115)
            WeaponKind = eWeaponKind.EquipGroup;
        else
            WeaponKind = eWeaponKind.None;
        Name = GText.Get(type.Name);
        KindName = type.KindNo == 0 ? string.Empty : GText.Get(type.KindNo);
        SimpleExlpainStr = type.SimpleExlpainNo == 0 ? string.Empty : GText.Get(type.SimpleExlpainNo);
        DetailInfoStr = SimpleExlpainStr;
        ExplainStr = type.ExplainNo == 0 ? string.Empty : GText.Get(type.ExplainNo);
    }
}
