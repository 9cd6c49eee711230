/*
 * Shows the new-hand guide: a scrolling list of entries plus a title and message read from
 * NewHandBookSys. Each show reinitialises the tips in NewHandBookSys and resizes the list to its
 * entry count. Hiding resets the left-side selection to -1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI057_NewHandBook : BaseUGUI
{
    public override string ResName
    {
        get
        {
            return "UI057";
        }
    }

    public InfiniteScrollSys GetLeftKindScroll
    {
        get
        {
            return mScrollSys;
        }
    }

    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    [SerializeField]
    private Text mFunTitle;

    [SerializeField]
    private Text mFunMsg;

    public void OnClick_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void OnClick_Inquire()
    {
    }

    public void SetPageInfo()
    {
        mFunTitle.text = Singleton<NewHandBookSys>.Inst.GetTitle();
        mFunMsg.text = Singleton<NewHandBookSys>.Inst.GetMsg();
    }

    public void ReSetUI()
    {
        // The list is expanded to the current entry count before the refresh, so the refresh
        // covers every entry.
        mScrollSys.CommonExpand(Singleton<NewHandBookSys>.Inst.GetTitleListCount());
        mScrollSys.RefreshData();
    }

    protected override void OnLoadComplete()
    {
        // The scroll list is set up once, when the prefab finishes loading, before any show.
        mScrollSys.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            Singleton<NewHandBookSys>.Inst.LeftSelectKind = -1;
        }
        else
        {
            Singleton<NewHandBookSys>.Inst.InitTips();
            ReSetUI();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // Only an array of exactly two values is passed to InitTips; any other length falls back
        // to the default tips.
        if (pageAy.Length == 2)
        {
            Singleton<NewHandBookSys>.Inst.InitTips(pageAy);
        }
        else
        {
            Singleton<NewHandBookSys>.Inst.InitTips();
        }
        ReSetUI();
    }

}
