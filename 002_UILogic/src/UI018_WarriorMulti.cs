/*
 * The screen owns the widgets and setters, while the current IForgeUI page decides what they show.
 * Every call to SwitchUI builds a fresh MeltingEquip or MeltingWarrior for the ForgeKind held by
 * MeltingSys, initialises it, and lets it fill the screen through the public setters. Buttons
 * forward to that page, but only when it implements IForgeMainPage or IForgeButton. The emerald
 * starlight toggle writes straight into MeltingSys. OnLoadComplete must run before any fill,
 * because it initialises both scroll lists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The forge screen (MeltingSys): main pages for warriors and equipment, a left list of what can
/// be melted, a right list of what is chosen, and the value it gives back. The page on show
/// (UISwitch) fills the lists and answers the buttons.
/// </summary>
public class UI018_WarriorMulti : BaseUGUI
{
    [SerializeField]
    private Button[] mMainPageBtn;
    [SerializeField]
    private Text[] mMainPageName;
    [SerializeField]
    private Image[] mMainPageImg;
    [SerializeField]
    private GameObject mTop01;
    [SerializeField]
    private GameObject mTop02;
    [SerializeField]
    private GameObject mLongTouchMsg;
    [SerializeField]
    private Image[] mTop02Icon;
    [SerializeField]
    private Text[] mTop02Value;
    [SerializeField]
    private Text mTitle;
    [SerializeField]
    private Text mLittleTitle;
    [SerializeField]
    private Text mGetValueText;
    [SerializeField]
    private Button mLeftBtn;
    [SerializeField]
    private Button mRightBtn;
    [SerializeField]
    private Text mLeftBtnText;
    [SerializeField]
    private Text mRightBtnText;
    [SerializeField]
    private Text[] mValueText;
    [SerializeField]
    private Image[] mValueImage;
    [SerializeField]
    private GameObject mNoSelect;
    [SerializeField]
    private Text mNoSelectText;
    [SerializeField]
    private GameObject mEmeraldStarlightCheckbox;
    [SerializeField]
    private Toggle mEmeraldStarlightToggle;
    [SerializeField]
    private InfiniteScrollSys mLeftDrag;
    [SerializeField]
    private InfiniteScrollSys mRightDrag;
    [SerializeField]
    private Transform mEffectPos;
    [SerializeField]
    private Button mCloseBtn;

    public Text RemainedEmeraldStarlight;

    /// <summary>
    /// Null until SwitchUI builds a page; the close button checks for this.
    /// </summary>
    private IForgeUI mUISwitch;

    /// <summary>
    /// The page on show: MeltingWarrior or MeltingEquip.
    /// </summary>
    public IForgeUI UISwitch { get { return mUISwitch; } }

    public override string ResName
    {
        get { return "UI018_WarriorMulti"; }
    }

    protected override void OnLoadComplete()
    {
        // Both scroll lists are initialised once on load, before any page expands or refreshes
        // them.
        mLeftDrag.Init();
        mRightDrag.Init();
    }

    protected override void InitBtnFunc()
    {
        for (int i = 0; i < mMainPageBtn.Length; i++)
        {
            // A per-iteration copy; capturing i would leave every handler reading
            // mMainPageBtn.Length once the loop ends.
            GameObject obj = mMainPageBtn[i].gameObject;
            // Old listeners are removed first, so handlers never pile up if this runs again.
            mMainPageBtn[i].onClick.RemoveAllListeners();
            mMainPageBtn[i].onClick.AddListener(() =>
            {
                // A page without main pages ignores these clicks.
                if (mUISwitch is IForgeMainPage)
                {
                    (mUISwitch as IForgeMainPage).SwitchMainPage(ref obj);
                }
            });
        }
        mLeftBtn.onClick.RemoveAllListeners();
        mLeftBtn.onClick.AddListener(() =>
        {
            if (mUISwitch is IForgeButton)
            {
                (mUISwitch as IForgeButton).InvokeLeftButtonEvent();
            }
        });
        mRightBtn.onClick.RemoveAllListeners();
        mRightBtn.onClick.AddListener(() =>
        {
            if (mUISwitch is IForgeButton)
            {
                (mUISwitch as IForgeButton).InvokeRightButtonEvent();
            }
        });
        mEmeraldStarlightToggle.onValueChanged.RemoveAllListeners();
        mEmeraldStarlightToggle.onValueChanged.AddListener((bool isOn) =>
        {
            // This also runs when hiding the checkbox resets the toggle, which turns the flag in
            // MeltingSys off.
            Singleton<MeltingSys>.Inst.IsUsingEmeraldStarlight = isOn;
        });
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(() =>
        {
            if (mUISwitch != null)
            {
                // Closing is left to the page; with no page built, the button does nothing.
                mUISwitch.CloseUI();
            }
        });
    }

    protected override void OnShow(params int[] pageAy)
    {
        // The first page index is cast to the UI state; with no indexes, OnShow() selects Melting.
        Singleton<MeltingSys>.Inst.UIState = (pageAy != null && pageAy.Length > 0) ?
            (MeltingSys.eUIState)pageAy[0] : MeltingSys.eUIState.Melting;
        SwitchUI();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Showing again rebuilds the page; hiding does nothing here.
            SwitchUI();
        }
    }

    /// <summary>
    /// Puts up the page of the current forge kind.
    /// </summary>
    public void SwitchUI()
    {
        // The exchange page is the exchange store: MeltingSys opens it on the inquiry's answer.
        if (Singleton<MeltingSys>.Inst.ForgeKind == MeltingSys.eKindOfForge.Exchange)
        {
            // For the exchange kind, only the inquiry is sent and mUISwitch stays whatever page it
            // was before.
            Singleton<MeltingSys>.Inst.SendInquiryExcangeData();
            return;
        }
        if (Singleton<MeltingSys>.Inst.ForgeKind == MeltingSys.eKindOfForge.Equip)
        {
            // A new page object on every call, so nothing is carried over from the previous page.
            mUISwitch = new MeltingEquip();
        }
        else
        {
            mUISwitch = new MeltingWarrior();
        }
        // InitUI runs before SetMainPageName.
        mUISwitch.InitUI();
        if (mUISwitch is IForgeMainPage)
        {
            (mUISwitch as IForgeMainPage).SetMainPageName();
        }
    }

    public void SetMainPageColor(MeltingSys.eKindOfForge kind)
    {
        for (int i = 0; i < mMainPageImg.Length; i++)
        {
            // Image i is lit when i equals the kind's enum value; kind value 1 whitens the second
            // image and greys the rest.
            mMainPageImg[i].color = i == (int)kind ? Color.white : Color.gray;
        }
    }

    public void SetMainPageName(uint[] nameAy)
    {
        // Bounded by both lengths, so extra names or extra labels are left alone; the icon, value
        // and image setters below follow the same rule.
        for (int i = 0; i < mMainPageName.Length && i < nameAy.Length; i++)
        {
            mMainPageName[i].text = GText.Get(nameAy[i]);
        }
    }

    public void SetUIGroup(MeltingSys.eUIGroup group)
    {
        // Each object shows only if its flag bit is set; G_TOP01 | Long_Touch_MSG shows mTop01 and
        // the message and hides mTop02.
        mTop01.SetActive((group & MeltingSys.eUIGroup.G_TOP01) != 0);
        mTop02.SetActive((group & MeltingSys.eUIGroup.G_TOP02) != 0);
        mLongTouchMsg.SetActive((group & MeltingSys.eUIGroup.Long_Touch_MSG) != 0);
    }

    public void SetTop02InfoIcon(ushort[] iconAy)
    {
        for (int i = 0; i < mTop02Icon.Length && i < iconAy.Length; i++)
        {
            mTop02Icon[i].overrideSprite = GFunction.GetItemIcon(iconAy[i]);
        }
    }

    public void SetInfoValue(uint[] valueAy)
    {
        for (int i = 0; i < mTop02Value.Length && i < valueAy.Length; i++)
        {
            mTop02Value[i].text = valueAy[i].ToString();
        }
    }

    public void SetTitle(uint textID)
    {
        mTitle.text = GText.Get(textID);
    }

    public void SetLittleTitle(uint textID)
    {
        mLittleTitle.text = GText.Get(textID);
    }

    public void SetGetValueText(uint textID)
    {
        mGetValueText.text = GText.Get(textID);
    }

    public void SetBtnText(uint left, uint right)
    {
        mLeftBtnText.text = GText.Get(left);
        mRightBtnText.text = GText.Get(right);
    }

    public void SetValueText(uint first, uint second)
    {
        // Needs at least two entries in mValueText.
        mValueText[0].text = first.ToString();
        mValueText[1].text = second.ToString();
    }

    public void SetValueImage(ushort[] iconAy)
    {
        for (int i = 0; i < mValueImage.Length && i < iconAy.Length; i++)
        {
            mValueImage[i].overrideSprite = GFunction.GetItemIcon(iconAy[i]);
        }
    }

    /// <summary>
    /// With nothing to melt the lists give way to a hint.
    /// </summary>
    public void SetNoSelect(bool isEmpty, uint textID)
    {
        // The text is set even when the hint is hidden.
        mNoSelect.SetActive(isEmpty);
        mNoSelectText.text = GText.Get(textID);
    }

    public void SetUsingEmeraldStarlightCheckboxDisplay(bool show)
    {
        mEmeraldStarlightCheckbox.SetActive(show);
        if (!show)
        {
            // Hiding the checkbox also unticks the toggle, so the hidden option cannot stay on.
            mEmeraldStarlightToggle.isOn = false;
        }
    }

    public void SetLeftDrag(int count)
    {
        // The list is expanded to count units and then redrawn with the page's data.
        mLeftDrag.CommonExpand(count);
        mLeftDrag.RefreshData();
    }

    /// <summary>
    /// The chosen things: RIGHT_MAX_NUM slots, RIGHT_ONE_ROW to a row.
    /// </summary>
    public void SetRightDrag()
    {
        // Row count is integer division, so any remainder that doesn't fill a row adds no row.
        mRightDrag.CommonExpand(MeltingSys.RIGHT_MAX_NUM / MeltingSys.RIGHT_ONE_ROW);
        mRightDrag.RefreshData();
    }

    public void MoveToSomeOneLeftDrag(int idx)
    {
        // Scrolls the left list so unit idx is in view.
        mLeftDrag.MoveToSomeOneForOneUnit(idx);
    }

    public void RefreshLeftDrag()
    {
        mLeftDrag.RefreshData();
    }

    public void RefreshRightDrag()
    {
        mRightDrag.RefreshData();
    }

    public Transform GetEffectPosTransform()
    {
        return mEffectPos;
    }

    /// <summary>
    /// A left cell with no page to fill it stays empty.
    /// </summary>
    public void SetLeftData(int count, ref WarriorListUnit.sWarriorListUnit unit)
    {
        unit.UnitObj.SetActive(false);
    }

    public void SetRightData(int count, ref WarriorSelectUnit.sWarriorSelectUnit[] unitAy)
    {
        for (int i = 0; i < unitAy.Length; i++)
        {
            // Every block in the row is shown, whatever count is.
            unitAy[i].Block.SetActive(true);
        }
    }
}
