using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The normal dungeons (DungeonSys.DungeonDate) as a list of DungeonUnit rows: a row shows the
/// dungeon's name, a red dot while it has attempts left at the player's level, and the selection.
/// Picking a row keeps it in DungeonSys; the start button sends it and returns to UI002.
/// </summary>
public class UI048_Dungeon : BaseUGUI
{
    [SerializeField]
    private InfiniteScrollSys mDungeonScrollSys;
    [SerializeField]
    private Text mContents;
    [SerializeField]
    private Text mTimes;
    [SerializeField]
    private Button mStartBtn;
    [SerializeField]
    private Button mCloseBtn;

    /// <summary>
    /// Index of the chosen row in DungeonSys.DungeonDate, -1 for none.
    /// </summary>
    private int mSelect = -1;

    public override string ResName
    {
        get { return "UI048_Dungeon"; }
    }

    protected override void OnLoadComplete()
    {
        mDungeonScrollSys.Init();
    }

    protected override void InitBtnFunc()
    {
        mStartBtn.onClick.RemoveAllListeners();
        mStartBtn.onClick.AddListener(OnStart);
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(CloseUI);
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            return;
        }
        mSelect = MonoSingleton<DungeonSys>.Inst.DungeonDate.Count > 0 ? 0 : -1;
        mDungeonScrollSys.MoveToSomeOneForOneUnit(0);
        Refresh();
    }

    /// <summary>
    /// Redraws the rows and the chosen dungeon; DungeonSys calls it when the player's data changes.
    /// </summary>
    public void Refresh()
    {
        mDungeonScrollSys.CommonExpand(MonoSingleton<DungeonSys>.Inst.DungeonDate.Count);
        mDungeonScrollSys.RefreshData();
        ShowSelect();
    }

    /// <summary>
    /// Fills row count; DungeonUnit passes its widgets.
    /// </summary>
    public void UpdateUnit(int count, ref DungeonUnit.DungeonItem item)
    {
        if (count < 0 || count >= MonoSingleton<DungeonSys>.Inst.DungeonDate.Count)
        {
            return;
        }
        sDungeon data = Singleton<GData>.Inst.GetDungeon(MonoSingleton<DungeonSys>.Inst.DungeonDate[count]);
        item.Text_Name.text = GText.Get(data.Name);
        item.RedDot.gameObject.SetActive(CanHit(data));
        item.Image_Select.gameObject.SetActive(count == mSelect);
        item.Button_Dungeon.onClick.RemoveAllListeners();
        int idx = count;
        item.Button_Dungeon.onClick.AddListener(() => OnSelect(idx));
    }

    private static int TimesLeft(sDungeon data)
    {
        return data.LimitTimes - Singleton<GPlayerData>.Inst.GetStageAttack(data.LimitTimesIndex, 1);
    }

    private static bool CanHit(sDungeon data)
    {
        return data.Level <= Singleton<GPlayerData>.Inst.Lv && TimesLeft(data) > 0;
    }

    private void OnSelect(int idx)
    {
        mSelect = idx;
        mDungeonScrollSys.RefreshData();
        ShowSelect();
    }

    private void ShowSelect()
    {
        bool has = mSelect >= 0 && mSelect < MonoSingleton<DungeonSys>.Inst.DungeonDate.Count;
        mStartBtn.interactable = has;
        if (!has)
        {
            mContents.text = string.Empty;
            mTimes.text = string.Empty;
            MonoSingleton<DungeonSys>.Inst.CleanDungeonTemp();
            return;
        }
        uint id = MonoSingleton<DungeonSys>.Inst.DungeonDate[mSelect];
        sDungeon data = Singleton<GData>.Inst.GetDungeon(id);
        mContents.text = GText.Get(data.Contents);
        mTimes.text = string.Format("{0}/{1}", Mathf.Max(0, TimesLeft(data)), data.LimitTimes);
        MonoSingleton<DungeonSys>.Inst.SetDungeonID(id);
    }

    /// <summary>
    /// A dungeon above the player's level, or with no tries left today, is refused with the
    /// message UI060's dungeons give (230194, 230195) and nothing is sent.
    /// </summary>
    private void OnStart()
    {
        sDungeon data = Singleton<GData>.Inst.GetDungeon(MonoSingleton<DungeonSys>.Inst.DungeonDate[mSelect]);
        if (data.Level > Singleton<GPlayerData>.Inst.Lv || TimesLeft(data) <= 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, GText.Get(data.Level > Singleton<GPlayerData>.Inst.Lv ? 230194u : 230195u));
            return;
        }
        MonoSingleton<DungeonSys>.Inst.SendDungeonSocket();
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    /// <summary>
    /// Back to the page that opened the list (its page stack, as UI114's doors push it).
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
}
