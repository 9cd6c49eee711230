/*
 * One slot of the auction launch list, showing the item AuctionSys holds at the row index. A
 * filled slot shows the bag item's icon, highlighted when the row equals LaunchSelectIdx, and its
 * level requirement. It also shows the stack count, except for kinds in the weapon-to-equipment
 * range. Pressing the slot selects that row and refreshes the launch scroll; pressing the icon
 * shows the item hint. A row with no data is cleared.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AuctionLaunchUnit : UIBehaviour, IUnitSetup {
    [SerializeField]
    private sLaunchUnit mLauchUnit;
    ItemInfo info;

    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int count) {
        // info is a field reused between calls and is filled by TryGetItemData only when the row
        // has data.
        if (Singleton<AuctionSys>.Inst.TryGetItemData(count, ref info)) {
            ItemIconManager.ProcessAuction(ref mLauchUnit.ItemIcon, Singleton<GPlayerData>.Inst.GetBagItem(info.RealIdx), count == Singleton<AuctionSys>.Inst.LaunchSelectIdx);
            mLauchUnit.Lv.text = string.Format(GText.Get(20008), info.LimitLv);
            mLauchUnit.MosaicNum.text = "---";
            SetItemInfoDisplay(ref mLauchUnit.Btn, count);
            SetItemHint(ref mLauchUnit.ItemIcon.Button, count);
            if(Singleton<ItemSys>.Inst.CheckKindRange(info.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115)) {
                mLauchUnit.Num.gameObject.SetActive(false);
            } else {
                mLauchUnit.Num.gameObject.SetActive(true);
                mLauchUnit.Num.text = info.NumStack.ToString();
            }
        } else {
            ItemIconManager.ProcessClose(ref mLauchUnit.ItemIcon);
            mLauchUnit.Lv.text = string.Empty;
            mLauchUnit.Num.gameObject.SetActive(false);
            mLauchUnit.Btn.onClick.RemoveAllListeners();
        }
    }

    private void SetItemInfoDisplay(ref Button Btn, int itemIdx) {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => {
            Singleton<AuctionSys>.Inst.LaunchSelectIdx = itemIdx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.LaunchScroll);
        });
    }

    private void SetItemHint(ref Button Btn, int ListIdx) {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => {
            // A local info keeps the click from overwriting the field, and the row is read again
            // when clicked; if it no longer has data nothing happens.
            ItemInfo info = null;
            if (!Singleton<AuctionSys>.Inst.TryGetItemData(ListIdx, ref info)) { return; }
            GFunction.ItemHint( info );
        });
    }

    #region STRUCT
    [Serializable]
    private struct sLaunchUnit {
        public Button Btn;
        public Text Num;
        public Text Lv;
        public Text MosaicNum;
        public sItemIcon ItemIcon;
    }

    #endregion

}
