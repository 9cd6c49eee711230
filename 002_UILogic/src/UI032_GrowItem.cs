/*
 * Binds the grow page's widgets to one IGrowItem: every button hands off to it, and the public
 * methods let other code set the list, the chosen item, the button states and the result effect.
 * GrowItemSys holds the shared state: the chosen item, the item count, the use-grow-value choice
 * and the continuous flag. StartContinuous sets that flag and CancelContinuous clears it. Showing
 * the page runs mGrowItem.InitData, and hiding it cancels any continuous run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The grow screen (GrowItemSys): the list of items, the one chosen with its grow level, the left
/// button (grow again and again; while that runs it shows its stop face and stops it) and the right button (grow once). The button work is
/// GrowItem's.
/// </summary>
public class UI032_GrowItem : BaseUGUI
{
    [SerializeField]
    private Text mTitle;
    [SerializeField]
    private InfiniteScrollSys mItemScrollSys;
    [SerializeField]
    private Image mSelectIcon;
    [SerializeField]
    private Text mSelectName;
    [SerializeField]
    private Text mSelectGrowLv;
    [SerializeField]
    private Toggle mUseGrowValue;
    [SerializeField]
    private Button mLeftBtn;
    [SerializeField]
    private GameObject mLeftBtnStop;
    [SerializeField]
    private Button mRightBtn;
    [SerializeField]
    private Button mReturnBtn;
    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Transform mEffectPos;
    [SerializeField]
    private GameObject mSuccess;
    [SerializeField]
    private GameObject mFail;

    /// <summary>
    /// Created with the page and kept for its whole life, so every button listener is bound to this
    /// one instance.
    /// </summary>
    private IGrowItem mGrowItem = new GrowItem();

    public override string ResName
    {
        get { return "UI032_GrowItem"; }
    }

    protected override void OnLoadComplete()
    {
        mItemScrollSys.Init();
    }

    /// <summary>
    /// Each listener list is cleared before adding, so running this again leaves one handler per
    /// button, not two.
    /// </summary>
    protected override void InitBtnFunc()
    {
        mLeftBtn.onClick.RemoveAllListeners();
        mLeftBtn.onClick.AddListener(mGrowItem.LeftButton);
        mRightBtn.onClick.RemoveAllListeners();
        mRightBtn.onClick.AddListener(mGrowItem.RightButton);
        mReturnBtn.onClick.RemoveAllListeners();
        mReturnBtn.onClick.AddListener(mGrowItem.ReturnPage);
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(mGrowItem.CloseUI);
        mUseGrowValue.onValueChanged.RemoveAllListeners();
        // The toggle writes straight to GrowItemSys, so the choice outlives the page and InitData
        // reads it back.
        mUseGrowValue.onValueChanged.AddListener((bool isOn) => { Singleton<GrowItemSys>.Inst.SelectUseGrowValue = isOn; });
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            mGrowItem.InitData();
        }
        else
        {
            // Hiding clears the continuous flag and restores both buttons, so the next opening
            // starts idle.
            CancelContinuous();
        }
    }

    /// <summary>
    /// The page numbers are ignored, and the page opens as OnShow(true) does.
    /// </summary>
    protected override void OnShow(params int[] pageAy)
    {
        OnShow(true);
    }

    public void SetTitle(uint textID)
    {
        mTitle.text = GText.Get(textID);
    }

    public void InitData()
    {
        // Setting isOn fires onValueChanged only if the value changes, and then it writes the same
        // stored value back.
        mUseGrowValue.isOn = Singleton<GrowItemSys>.Inst.SelectUseGrowValue;
        mItemScrollSys.MoveToSomeOneForOneUnit(0);
        // Jumps back to the first row, then sizes the list to GrowItemSys.ItemDataCount.
        mItemScrollSys.CommonExpand(Singleton<GrowItemSys>.Inst.ItemDataCount);
        RefreshSelect();
    }

    public void ResetAllBtn()
    {
        // Enables both buttons and hides the stop face and both result effects, but leaves
        // GrowItemSys.ContinuousFlag as it is.
        SetLeftBtnInteractable(true);
        SetRightBtnInteractable(true);
        mLeftBtnStop.SetActive(false);
        ClearEffect();
    }

    /// <summary>
    /// Shows the chosen item and redraws the list's select marks.
    /// </summary>
    public void RefreshSelect()
    {
        ItemInfo info = Singleton<GrowItemSys>.Inst.NowSelectItem;
        mSelectIcon.gameObject.SetActive(info != null);
        if (info != null)
        {
            mSelectIcon.overrideSprite = GFunction.GetItemIcon(info.ID);
            mSelectName.text = GText.Get(Singleton<GData>.Inst.GetItemType(info.ID).Name);
            // A grow level of 3 shows as "+3".
            mSelectGrowLv.text = string.Format("+{0}", info.GrowLv);
        }
        else
        {
            // With nothing chosen, the icon is hidden and both texts are cleared, so no earlier
            // item stays on screen.
            mSelectName.text = string.Empty;
            mSelectGrowLv.text = string.Empty;
        }
        // The rows are redrawn so their select marks follow NowSelectItem.
        mItemScrollSys.RefreshData();
    }

    public void SetLeftBtnInteractable(bool interactable)
    {
        mLeftBtn.interactable = interactable;
    }

    public void SetRightBtnInteractable(bool interactable)
    {
        mRightBtn.interactable = interactable;
    }

    /// <summary>
    /// A continuous run: the left button stops it, the right one waits.
    /// </summary>
    public void StartContinuous()
    {
        // The left button's interactable state is left unchanged, and only the right one is
        // disabled.
        Singleton<GrowItemSys>.Inst.ContinuousFlag = true;
        mLeftBtnStop.SetActive(true);
        SetRightBtnInteractable(false);
    }

    public void CancelContinuous()
    {
        Singleton<GrowItemSys>.Inst.ContinuousFlag = false;
        mLeftBtnStop.SetActive(false);
        // Unlike ResetAllBtn, this leaves any success or fail effect showing.
        SetLeftBtnInteractable(true);
        SetRightBtnInteractable(true);
    }

    public void ShowResult(bool success)
    {
        // Exactly one of the two effects is shown, and ClearEffect hides both.
        mSuccess.SetActive(success);
        mFail.SetActive(!success);
    }

    public void ClearEffect()
    {
        mSuccess.SetActive(false);
        mFail.SetActive(false);
    }
}
