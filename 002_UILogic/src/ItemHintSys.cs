/*
 * Keeps the item whose hint window is shown and opens that window through the UI manager with a
 * hint kind; SetHintItemInfo must come before OpenBagUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHintSys : Singleton<ItemHintSys>
{
    public enum eItemHintKind
    {
        Normal,
        BtnFunction,
        Fragment,
    }

    public eItemHintKind ItemHintKInd;
    private ItemInfo mItemInfoData;

    public UI084_ItemHint UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.ItemHint) as UI084_ItemHint; }
    }

    public void OpenBagUI(eItemHintKind itemHintKind)
    {
        // Without a stored item, or with ID 0, only an error is logged and no window opens.
        if (mItemInfoData == null || mItemInfoData.ID == 0)
        {
            D.error("ItemHint ItemInfoData Is Not Data!");
            return;
        }

        // The hint kind is passed as an int.
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.ItemHint, GUtil.ToInt(itemHintKind));
    }

    public void SetHintItemInfo(ItemInfo itemInfo)
    {
        mItemInfoData = itemInfo;
    }

    public ItemInfo GetHintIemInfoData()
    {
        return mItemInfoData;
    }
}
