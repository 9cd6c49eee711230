using System.Collections.Generic;

/// <summary>
/// Equipment growth beyond the grow screen: enhancing (open light) and evolving an item, on the
/// equipment grow screen (EUI_NUM). An item qualifies when it is equipment whose kind the grow
/// table does not exclude, and for evolution, when its rank is below the top.
/// </summary>
public class EquipGrowSys : Singleton<EquipGrowSys>
{
    public enum eUIKind
    {
        OpenLight,
        Evolution,
    }

    /// <summary>
    /// The equipment grow screen's number.
    /// </summary>
    public const int EUI_NUM = 145;

    public UI145_EquipGrow EquipGrowUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUI_NUM) as UI145_EquipGrow; }
    }

    public void OpenUI(eUIKind kind, ushort realIdx)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUI_NUM, (int)kind, realIdx);
    }

    private static bool IsEquip(ItemInfo info)
    {
        return info != null && info.ID != 0 && Singleton<ItemSys>.Inst.CheckIsEquip(info.Kind);
    }

    /// <summary>
    /// Kinds the grow table excludes: unGrowKind for enhancing, unEvolutionKind for evolving.
    /// </summary>
    private static bool IsExcluded(byte kind, bool evolution)
    {
        List<sGrowItem> growAy = Singleton<GData>.Inst.GetGrowItemAy();
        if (growAy == null)
        {
            return false;
        }
        byte equipKind = (byte)Singleton<ItemSys>.Inst.ConverToEquipKind(kind);
        for (int i = 0; i < growAy.Count; i++)
        {
            if ((evolution ? growAy[i].unEvolutionKind : growAy[i].unGrowKind) == equipKind)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckOpenLightBool(ushort realIdx)
    {
        ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData(realIdx);
        return IsEquip(info) && !IsExcluded(info.Kind, false);
    }

    public bool CheckEvolutionBool(ushort realIdx)
    {
        ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData(realIdx);
        return IsEquip(info) && info.Rank < GConst.MAX_RANK_LV && !IsExcluded(info.Kind, true);
    }
}
