/*
 * Opens the item detail window for one item. OpenUI first checks the item and its equipment set,
 * then stores the item for the window to read through ItemInfoData, and finally records how the
 * window was opened.
 */
using UnityEngine;

public class DetailInfoSys : Singleton<DetailInfoSys>{
    private ItemInfo mItemInfoData = null;
    public eOpenKind NowOpenKind;

    public UI072_DetailInfo UI {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.DetailInfo) as UI072_DetailInfo; }
    }

    public ItemInfo ItemInfoData {
        get { return this.mItemInfoData; }
    }

    public void OpenUI(eOpenKind openKind, ItemInfo itemInfo) {
        // A null item or one with id zero is logged and rejected, and the stored item is left
        // unchanged.
        if (itemInfo == null || itemInfo.ID == 0) { D.error("DetailInfoSys OpenUI Data  Error");return; }

        this.mItemInfoData = itemInfo;

        sEquipmentSet tempEquipmentSet = new sEquipmentSet(true);
        // The item is stored before this check runs. If the equipment set lookup fails or the
        // detail button is disabled for the item, a message is shown and the window is not opened.
        if (!Singleton<GData>.Inst.GetEquipmentSet(this.ItemInfoData.SetOfEquip, ref tempEquipmentSet) || !GFunction.GetItemBtnActiveFlag(itemInfo.ID, BagSys.eBtnFlag.Detail)) {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Message, GText.Get(320566u));
            D.warn(GText.Get(320566u));
            return;
        }

        switch (openKind){
            case eOpenKind.NextPage: MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.DetailInfo); break;
            case eOpenKind.OpenUI:
            default: MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.DetailInfo); break;
        }

        // Recorded only after the window has opened; values outside the enum are stored as given.
        this.NowOpenKind = openKind;
    }

    public enum eOpenKind{
        NextPage = 0,
        OpenUI = 1
    }
}
