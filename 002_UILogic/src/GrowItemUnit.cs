/*
 * A slot in a grid of growable items. UpdateUnit asks the GrowItemSys singleton for the item at
 * the slot index. When an item exists, the slot shows its icon, quality frame, selection
 * highlight, equipped mark, grow level and rank star. Otherwise it clears these to an empty look.
 * Every refresh rebinds the button so that a click selects this item's real index in GrowItemSys
 * and refreshes the selection display.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GrowItemUnit : UIBehaviour,IUnitSetup
{
    //当前物品信息
    private ItemInfo mInfo;
    [Serializable]
    public struct sGrowItemUnit
    {//UI方面信息存储
        public Image Select;
        public Image ColorLv;
        public Image Icon;
        public Image StarLv;
        public GameObject Wearing;
        public Button Btn;
        public Text GrowLv;
        /// <summary>
        /// Sets every reference to null. The values serialized from the inspector then replace
        /// these.
        /// </summary>
        public sGrowItemUnit(bool Flag)
        {
            Select = null;
            ColorLv = null;
            Icon = null;
            StarLv = null;
            Wearing = null;
            Btn = null;
            GrowLv = null;
        }
    }
    [SerializeField]
    private sGrowItemUnit mGrowItemUnit = new sGrowItemUnit(true);

    #region 接口
    public GameObject Unit
    {
        get
        {
            return this.gameObject;
        }
    }
    public void UpdateUnit(int count)
    {
        // TryGetData writes the item into mInfo by ref when the index has data.
        if (Singleton<GrowItemSys>.Inst.TryGetData(count, ref mInfo))
        {
            mGrowItemUnit.Icon.gameObject.SetActive(true);//设置icon显示
            mGrowItemUnit.Icon.overrideSprite = GFunction.GetItemIcon(mInfo.ID);//设置icon图片
            mGrowItemUnit.ColorLv.overrideSprite = GFunction.GetColorLvIcon(mInfo.ColorLv);//设置品质图片
            // The highlight compares the item's real index, not the slot index, with the current
            // selection held in GrowItemSys.
            mGrowItemUnit.Select.gameObject.SetActive(mInfo.RealIdx == Singleton<GrowItemSys>.Inst.NowSelectItemRealIdx);//是否选中
            mGrowItemUnit.Wearing.gameObject.SetActive(mInfo.IsUsing);//是否装备
            if (mInfo.GrowLv == 0)
                mGrowItemUnit.GrowLv.gameObject.SetActive(false);
            else
            {
                mGrowItemUnit.GrowLv.gameObject.SetActive(true);
                // For example, a grow level of 3 is shown as "+3". A level of 0 hides the label.
                mGrowItemUnit.GrowLv.text = string.Format("+{0}", mInfo.GrowLv);//设置成长等级
            }
            if(mInfo.Rank == 0)
                mGrowItemUnit.StarLv.gameObject.SetActive(false);
            else
            {
                mGrowItemUnit.StarLv.gameObject.SetActive(true);
                mGrowItemUnit.StarLv.overrideSprite = GFunction.GetRankStarIcon(mInfo.Rank);//设置阶级
            }
            SetItemInfoDisplay(ref mGrowItemUnit.Btn, count, mInfo.RealIdx);//设置点击事件选择当前物品
        }
        else
        {
            mGrowItemUnit.Icon.gameObject.SetActive(false);//隐藏icon
            mGrowItemUnit.ColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
            mGrowItemUnit.Select.gameObject.SetActive(false);
            mGrowItemUnit.Wearing.gameObject.SetActive(false);
            mGrowItemUnit.GrowLv.gameObject.SetActive(false);
            mGrowItemUnit.StarLv.gameObject.SetActive(false);
            // Empty slots still get a listener. The count check inside it rejects clicks when the
            // index is at or beyond the data count.
            SetItemInfoDisplay(ref mGrowItemUnit.Btn, count, 65535);
        }
    }
    #endregion

    //设置点击事件用来切换装备
    private void SetItemInfoDisplay(ref Button Btn,int itemIdx, ushort realIdx)
    {
        // Listeners are cleared first so that repeated refreshes of a reused slot do not stack
        // handlers. itemIdx and realIdx are captured when the listener is bound.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(()=>
        {
            if (itemIdx >= Singleton<GrowItemSys>.Inst.ItemDataCount) return;//大于当前总数
            //连续划线中 再次点击取消
            if (Singleton<GrowItemSys>.Inst.ContinuousFlag)
                Singleton<GrowItemSys>.Inst.ContinuousFlag = false;
            // Any running effect and the continuous mode are cancelled before the new selection is
            // stored, and the display is then refreshed to show that selection.
            Singleton<GrowItemSys>.Inst.CancelEffect();
            Singleton<GrowItemSys>.Inst.UI.CancelContinuous();
            Singleton<GrowItemSys>.Inst.NowSelectItemRealIdx = realIdx;
            Singleton<GrowItemSys>.Inst.UI.RefreshSelect();
        });
    }
}
