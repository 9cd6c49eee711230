/*
 * Renders one prize slot of the magic box list. UpdateUnit hides slots outside the system's
 * show-item count; otherwise it fills the item icon from the prize's item type and amount and
 * binds a click that shows that bag item's hint.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MagicBoxUnit : UIBehaviour, IUnitSetup
{
    [System.Serializable]
	public struct sMagicBoxUnit
	{
		public ushort BagIdx;
		public sItemIcon Item;
	}

    private MagicBoxPrize mMagicBoxPrize;

    [SerializeField]
    private sMagicBoxUnit mItem = new sMagicBoxUnit();
   
    #region IUnitSetup implementation
    
    public GameObject Unit
    {
        get { return this.gameObject; }
    }



    public void UpdateUnit(int count)
    {
        // For example, with 6 items to show, indices 0–5 are drawn and any index of 6 or above is
        // hidden.
        if (count < 0  || count >= Singleton<MagicBoxSys>.Inst.GetShowItemCount())
        {
            mItem.Item.Self.SetActive (false);
            return;
        }

        mMagicBoxPrize = Singleton<MagicBoxSys>.Inst.GetShowItem(count);

        mItem.Item.Self.SetActive(true);
        mItem.BagIdx = mMagicBoxPrize.Idx;
        ItemIconManager.ProcessNormal(ref mItem.Item,Singleton<GData>.Inst.GetItemType(mMagicBoxPrize.ID),mMagicBoxPrize.Num,false);

        // Copied to a local so the click uses this binding's bag index even after mMagicBoxPrize
        // is reassigned.
        ushort bagidx = mMagicBoxPrize.Idx;
        mItem.Item.Button.onClick.RemoveAllListeners();
        mItem.Item.Button.onClick.AddListener(delegate()
        {                        
            ItemInfo iteminfo = GFunction.GetBagItemInfoData(bagidx);
            GFunction.ItemHint(iteminfo);
                 
        });
    }
    #endregion

}
