/*
 * Fills the detail page from DetailInfoSys.ItemInfoData each time it is shown, reading the item
 * type and equipment set from GData. CloseUI checks DetailInfoSys.NowOpenKind to choose between
 * UGUIManager.LastPage and closing this UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Details of the item DetailInfoSys holds: icon, quality, name, level needed and its equipment
/// set. Closing goes back the way the screen was opened.
/// </summary>
public class UI072_DetailInfo : BaseUGUI
{
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Image mColorLv;
    [SerializeField]
    private Text mName;
    [SerializeField]
    private Text mLimitLv;
    [SerializeField]
    private Text mSetName;
    [SerializeField]
    private Button mCloseBtn;

    public override string ResName
    {
        get { return "UI072_DetailInfo"; }
    }

    protected override void InitBtnFunc()
    {
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(CloseUI);
    }

    protected override void OnShow(bool isShow)
    {
        // Hiding the page, or showing it with no item, leaves the widgets as they were.
        if (!isShow)
        {
            return;
        }
        ItemInfo info = Singleton<DetailInfoSys>.Inst.ItemInfoData;
        if (info == null)
        {
            return;
        }
        sItemType itemType = Singleton<GData>.Inst.GetItemType(info.ID);
        mIcon.overrideSprite = GFunction.GetItemIcon(info.ID);
        mColorLv.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);
        mName.text = GText.Get(itemType.Name);
        mLimitLv.text = itemType.LimitLV.ToString();

        sEquipmentSet set = new sEquipmentSet(true);
        // If GetEquipmentSet finds no set, the set name is left empty.
        mSetName.text = Singleton<GData>.Inst.GetEquipmentSet(info.SetOfEquip, ref set) ? GText.Get(set.SetName) : string.Empty;
    }

    /// <summary>
    /// Page numbers are ignored, and the page fills as in OnShow(true).
    /// </summary>
    protected override void OnShow(params int[] pageAy)
    {
        OnShow(true);
    }

    public void CloseUI()
    {
        // Opened as a next page, it goes back to the page before. Any other open kind closes this
        // UI.
        if (Singleton<DetailInfoSys>.Inst.NowOpenKind == DetailInfoSys.eOpenKind.NextPage)
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.DetailInfo);
        }
    }
}
