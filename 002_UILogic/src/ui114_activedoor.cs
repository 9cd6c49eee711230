/*
 * Shows a tabbed list of active-door entries. OnShow reads the current kind from ActiveDoorSys,
 * selects the matching tab and runs OnClick_Tag. OnClick_Tag lays out the tabs that have entries,
 * moves the arrow, stores the chosen kind back and rebuilds the scroll list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI114_ActiveDoor : BaseUGUI
{
    [SerializeField]
    private Image[] mArrowAy;
    [SerializeField]
    private GameObject[] mBtnAy;
    [SerializeField]
    private GameObject[] mRedDotAy;

    [SerializeField]
    private MultiGroupManager mTagGroup;

    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    public void OnClick_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void OnClick_Tag(int idx)
    {
        // Counts only the visible buttons, so the shown tabs pack to the left. If only tabs 0 and
        // 2 have entries, they sit at x -276 and -132.
        int cnt = 0;
        for (int i = 0; i < mBtnAy.Length; ++i)
        {
            if (Singleton<ActiveDoorSys>.Inst.GetCount(i) > 0)
            {
                // mRedDotAy is indexed like mBtnAy, so it must be at least as long.
                mRedDotAy[i].SetActive(Singleton<ActiveDoorSys>.Inst.GetRedDot(i));
                mBtnAy[i].SetActive(true);
                mBtnAy[i].transform.localPosition = new Vector3(-276 + (144 * cnt++), 2f, 0);
            }
            else
            {
                mRedDotAy[i].SetActive(false);
                mBtnAy[i].SetActive(false);
            }
        }
        for (int i = 0; i < mArrowAy.Length; ++i)
        {
            mArrowAy[i].enabled = i == idx;
        }

        // The tab index is offset by one: index 0 maps to kind value 1. OnShow subtracts one to go
        // back.
        Singleton<ActiveDoorSys>.Inst.ActiveDoorKind = EnumUtil.ToEnum<EActiveDoorKind>(idx + 1);
        ReSetUI();
    }

    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            var intdex = (int)Singleton<ActiveDoorSys>.Inst.ActiveDoorKind - 1;
            mTagGroup.OnTabBtnClickEvent(intdex);
            OnClick_Tag(intdex);
        }
    }

    private void ReSetUI()
    {
        // Two items per row and at least 6 items, even when ShowCount is smaller.
        mScrollSys.OneRowMuitItemExpand(2, Mathf.Max(6, Singleton<ActiveDoorSys>.Inst.ShowCount()));
        mScrollSys.MoveToSomeOneForMutil(1, 1);
        mScrollSys.RefreshData();
    }

    public override string ResName
    {
        get { return "UI114"; }
    }
}
