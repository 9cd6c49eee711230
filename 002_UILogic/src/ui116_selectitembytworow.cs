/*
 * Shows a two-column selection list whose title and buttons depend on
 * SelectItemByTwoRowSys.SelectType. Both OnShow overloads set the type first, then run ResetView
 * and ResetListGroup. The bool overload always uses type 0. The page overload uses pageAy[0] and
 * closes the window unless exactly one value is given. Return and Exit close the window before
 * notifying the system.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI116_SelectItemByTwoRow : BaseUGUI
{
    public Text Text_Title;
    public Button Btn_Return;
    public Button Btn_Exit;

    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    public void OnClick_Return()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(UINum, true);
        Singleton<SelectItemByTwoRowSys>.Inst.ClickReturn();
    }

    public void OnClick_Exit()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(UINum, true);
        Singleton<SelectItemByTwoRowSys>.Inst.ClickExit();
    }

    private void ResetView()
    {
        // A type other than the two listed leaves the title empty.
        string ty = string.Empty;
        switch (Singleton<SelectItemByTwoRowSys>.Inst.SelectType)
        {
            case SelectItemByTwoRowSys.ESelectType.ServerList:
                ty = GText.Get(20295);
                break;
            case SelectItemByTwoRowSys.ESelectType.SceneBranch:
                ty = GText.Get(21647);
                break;
        }
        Text_Title.text = ty;

        // Each listed type shows exactly one button: Return for ServerList, Exit for SceneBranch.
        // Any other type hides both.
        Btn_Return.gameObject.SetActive(Singleton<SelectItemByTwoRowSys>.Inst.SelectType == SelectItemByTwoRowSys.ESelectType.ServerList);
        Btn_Exit.gameObject.SetActive(Singleton<SelectItemByTwoRowSys>.Inst.SelectType == SelectItemByTwoRowSys.ESelectType.SceneBranch);
    }

    private void ResetListGroup()
    {
        // Two items per row, sized from the system's current count.
        mScrollSys.OneRowMuitItemExpand(2, Singleton<SelectItemByTwoRowSys>.Inst.GetCount());
        mScrollSys.MoveToSomeOneForMutil(2, 0);
        mScrollSys.RefreshData();
    }

    protected override void OnLoadComplete()
    {
        // Init is skipped when the scroll view is unassigned or inactive at load.
        if (mScrollSys != null && mScrollSys.isActiveAndEnabled)
        {
            mScrollSys.Init();
        }
    }

    protected override void OnShow(bool show)
    {
        if (show)
        {
            Singleton<SelectItemByTwoRowSys>.Inst.SetType(0);
            ResetView();
            ResetListGroup();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // Needs exactly one page value. Anything else closes the window without changing the type.
        if (pageAy.Length != 1)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(UINum, true);
            return;
        }

        Singleton<SelectItemByTwoRowSys>.Inst.SetType(pageAy[0]);
        ResetView();
        ResetListGroup();
    }

    public override string ResName
    {
        get { return "UI116"; }
    }
}
