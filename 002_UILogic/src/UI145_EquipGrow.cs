using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The equipment grow screen: the item to enhance (page 0) or evolve (page 1), chosen from the
/// bag; for evolving, its material (another piece of the same item) is chosen in the bag's
/// evolution mode (BagSys.OpenSelectEquip), which gives it back through SetSelectEquipRealIdx.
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
    [SerializeField]
    private Button mMaterialBtn;
    [SerializeField]
    private Text mMaterialName;

    private EquipGrowSys.eUIKind mKind;
    private int mRealIdx = -1;
    private int mSelectRealIdx = -1;

    public override string ResName
    {
        get { return "UI145_EquipGrow"; }
    }

    protected override void InitBtnFunc()
    {
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(() => { MonoSingleton<UGUIManager>.Inst.LastPage(); });
        mMaterialBtn.onClick.RemoveAllListeners();
        mMaterialBtn.onClick.AddListener(() =>
        {
            ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData((ushort)mRealIdx);
            Singleton<BagSys>.Inst.OpenSelectEquip(info.ID, (ushort)mRealIdx, mSelectRealIdx);
        });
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
        mRealIdx = pageAy[1];
        ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData((ushort)mRealIdx);
        sItemType itemType = Singleton<GData>.Inst.GetItemType(info.ID);
        mIcon.overrideSprite = GFunction.GetItemIcon(info.ID);
        mColorLv.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);
        mName.text = GText.Get(itemType.Name);
        mMaterialBtn.gameObject.SetActive(mKind == EquipGrowSys.eUIKind.Evolution);
        SetSelectEquipRealIdx(-1);
    }

    /// <summary>
    /// The evolution's material, another piece of the item (-1 none yet).
    /// </summary>
    public void SetSelectEquipRealIdx(int realIdx)
    {
        mSelectRealIdx = realIdx;
        mMaterialName.text = realIdx < 0 ? string.Empty : GText.Get(Singleton<GData>.Inst.GetItemType(Singleton<ItemSys>.Inst.GetBagItemInfoData((ushort)realIdx).ID).Name);
    }
}
