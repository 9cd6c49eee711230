/*
 * Holds one compound recipe. The id constructor loads its sCompoundItem from game data and builds
 * the result item's ItemInfo from the player's current bag count, while the parameterless
 * constructor leaves id 0 and no item info.
 */
using System;
using UnityEngine;

public class CompoundItemInfo
{
    private ushort mID;
    private sCompoundItem mCompoundItem = new sCompoundItem();
    private ItemInfo mMixItemInfo;

    public CompoundItemInfo()
    {
        mID = 0;
        mCompoundItem = new sCompoundItem();
        mMixItemInfo = null;
    }
    public CompoundItemInfo(UInt16 id)
    {
        mID = id;
        mCompoundItem = Singleton<GData>.Inst.GetCompoundItemData(id);
        uint num = GFunction.GetBagItemTotalNum(mCompoundItem.ItemID);
        GFunction.TryGetItemInfo(mCompoundItem.ItemID, num, out mMixItemInfo);
    }
    public UInt16 ID
    {
        get { return mID; }
    }
    public sCompoundItem CompoundItem
    {
        get { return mCompoundItem; }
    }
    public ItemInfo MixItemInfo
    {
        get { return mMixItemInfo; }
    }
}
