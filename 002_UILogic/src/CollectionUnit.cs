using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One entry of the collection screen's list (UI059, CollectionSys's entries by list index): its
/// text, the items it takes (held/needed) and its prize button (CollectionSys.Click_GetPrize).
/// </summary>
public class CollectionUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    Text mMsg;

    [SerializeField]
    Text mCount;

    private int mIdx;

    public GameObject Unit { get { return gameObject; } }

    public void UpdateUnit(int count)
    {
        mIdx = count;
        sCollection info = Singleton<CollectionSys>.Inst.GetInfo(count);
        mMsg.text = GText.Get(info.Msg);
        mCount.text = string.Format("{0}/{1}", GFunction.GetBagItemTotalNum(info.ItemNo), info.ItemNum);
    }

    public void Click_GetPrize()
    {
        Singleton<CollectionSys>.Inst.Click_GetPrize(mIdx);
    }
}
