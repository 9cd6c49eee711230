using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The equipment grow screen: the item to enhance (page 0) or evolve (page 1), chosen from the
/// bag; for evolving, the bag in evolution mode gives the item back through SetSelectEquipRealIdx.
/// </summary>
public class UI145_EquipGrow : BaseUGUI
{
    [SerializeField]
    private Text mTitle;
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Image mColorLv;
    [SerializeField]
    private Text mName;
    [SerializeField]
    private Button mCloseBtn;

    private EquipGrowSys.eUIKind mKind;
    private int mSelectRealIdx = -1;

    public override string ResName
    {
        get { return "UI145_EquipGrow"; }
    }

    protected override void InitBtnFunc()
    {
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(() => { MonoSingleton<UGUIManager>.Inst.LastPage(); });
    }

    /// <summary>
    /// pageAy[0] the kind (EquipGrowSys.eUIKind), pageAy[1] the item's real index.
    /// </summary>
    protected override void OnShow(params int[] pageAy)
    {
        if (pageAy == null || pageAy.Length < 2)
        {
            return;
        }
        mKind = (EquipGrowSys.eUIKind)pageAy[0];
        SetSelectEquipRealIdx(pageAy[1]);
    }

    public void SetSelectEquipRealIdx(int realIdx)
    {
        mSelectRealIdx = realIdx;
        if (realIdx < 0)
        {
            mIcon.gameObject.SetActive(false);
            mName.text = string.Empty;
            return;
        }
        ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData((ushort)realIdx);
        sItemType itemType = Singleton<GData>.Inst.GetItemType(info.ID);
        mIcon.gameObject.SetActive(true);
        mIcon.overrideSprite = GFunction.GetItemIcon(info.ID);
        mColorLv.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);
        mName.text = GText.Get(itemType.Name);
    }
}
