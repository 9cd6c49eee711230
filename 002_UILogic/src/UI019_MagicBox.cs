/*
 * Drives the magic box panel from the MagicBoxSys singleton: open state, the magic value, exp,
 * money, two extra values, the scene name, a countdown label and a scrolling item list. SetUI
 * repaints everything in a fixed order. Showing the panel only asks MagicBoxSys to check items and
 * reset its data, and does not repaint the labels itself. Update rewrites the time label every
 * frame. Buttons forward to MagicBoxSys or step back through UGUIManager.
 */
using UnityEngine.UI;

public class UI019_MagicBox : BaseUGUI
{
    public Text ShowMagic;
    public Text ShowExp;
    public Text ShowMoney;
    public Text ShowValue1;
    public Text ShowValue2;
    public Text ShowTime;
    public Text OpenShowMsg;
    public Text SceneName;
    public UnityEngine.GameObject NoPrizeMsg;
    public UnityEngine.GameObject OpenShowObj;

    [UnityEngine.SerializeField] private InfiniteScrollSys mScrollSys = null;

    public UI019_MagicBox()
    {

    }

    //共用==============================================================
    public void Click_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void Click_AddMagic()
    {
        Singleton<MagicBoxSys>.Inst.BuyMagic();
    }

    public void Click_Switch()
    {
        Singleton<MagicBoxSys>.Inst.ChangeSwitch();
    }


    private void ResetScrollGroup()
    {
        // The empty-list message appears only when MagicBoxSys reports zero items, and the scroll
        // is still expanded with that zero count.
        NoPrizeMsg.SetActive(Singleton<MagicBoxSys>.Inst.GetShowItemCount() == 0);
        // Expansion comes first so that the move back to the start and the refresh work on the new
        // item count.
        mScrollSys.OneRowMuitItemExpand(1,
            Singleton<MagicBoxSys>.Inst.GetShowItemCount());

        mScrollSys.MoveToSomeOneForMutil(1, 0);
        mScrollSys.RefreshData();
    }
    public void ResetInfo()
    {
        // The open flag chooses the status text id and whether OpenShowObj is visible.
        if (Singleton<MagicBoxSys>.Inst.IsOpen)
        {
            OpenShowMsg.text = GText.Get(21362);
            OpenShowObj.SetActive(true);
        }
        else
        {
            OpenShowMsg.text = GText.Get(21361);
            OpenShowObj.SetActive(false);
        }

        ShowMagic.text = Singleton<MagicBoxSys>.Inst.MagicBoxValue.ToString();
        ShowExp.text = Singleton<MagicBoxSys>.Inst.GetExp();
        ShowMoney.text = Singleton<MagicBoxSys>.Inst.GetMoney();
        ShowValue1.text = Singleton<MagicBoxSys>.Inst.GetValue1();
        ShowValue2.text = Singleton<MagicBoxSys>.Inst.GetValue2();


        sSceneType tSceneType = Singleton<GData>.Inst.GetSceneData(Singleton<MagicBoxSys>.Inst.MagicBoxScene);
        // A NameNo of 0 clears the label; any other value is looked up as text and put into format
        // text 21487.
        SceneName.text = tSceneType.NameNo == 0 ? string.Empty : string.Format(GText.Get(21487), GText.Get(tSceneType.NameNo));
    }
    private void ResetTime()
    {
        ShowTime.text = Singleton<MagicBoxSys>.Inst.GetTime();
    }
    public void ResetUIInfo()
    {
        // This only resets the data in MagicBoxSys; the labels change only when SetUI runs.
        Singleton<MagicBoxSys>.Inst.ReSetMagicInfo();
    }
    //==============================================================
    public void SetUI()
    {

        // Info, then time, then the list, each reading the current MagicBoxSys state.
        ResetInfo();
        ResetTime();
        ResetScrollGroup();
    }
    protected override void OnLoadComplete()
    {
        // The scroll must be initialised here, after loading, before ResetScrollGroup expands it.
        mScrollSys.Init();
    }
    protected override void OnShow(bool show)
    {
        if (show)
        {
            // Items are checked before the data reset; hiding the panel does nothing.
            Singleton<MagicBoxSys>.Inst.CheckItem();
            ResetUIInfo();
        }
    }
    protected override void OnShow(int[] pageAy)
    {
        ResetUIInfo();
    }
    public override string ResName
    {
        get
        {
            return "UI019";
        }
    }

    /// <summary>
    /// The time label is refreshed every frame, so it keeps counting without any other call.
    /// </summary>
    private void Update()
    {
        ResetTime();
    }
}
