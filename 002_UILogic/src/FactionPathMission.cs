using System;

/// <summary>
/// The faction path view of the profile screen (UI 036): the list of count achievements
/// (ArchSys.getArchCountList) and the time left until the day's missions are renewed at the
/// server's midnight.
/// </summary>
public class FactionPathMission : IArchUI, IArchPage, IArchUnit
{
    private UI036_Arch UI
    {
        get { return Singleton<ArchSys>.Inst.ArchUI; }
    }

    public void InitUI()
    {
        SetPage(0);
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void SetPage(byte page)
    {
        UI.mInfoPageObj.SetActive(true);
        UI.mTitlePageObj.SetActive(false);
        UI.DownSCRsys.CommonExpand(Singleton<ArchSys>.Inst.getArchCountList.Count);
        UI.DownSCRsys.MoveToSomeOneForOneUnit(Singleton<ArchSys>.Inst.CheckArchDownPos());
        UI.DownSCRsys.RefreshData();
    }

    public void UpdateUnit(int count, ref ArchUnit.ArchItem unit)
    {
        if (count < 0 || count >= Singleton<ArchSys>.Inst.getArchCountList.Count)
        {
            unit.ChapterObj.SetActive(false);
            return;
        }
        unit.ChapterObj.SetActive(true);
        sAchievement arch = Singleton<GData>.Inst.GetArchAI(Singleton<ArchSys>.Inst.getArchCountList[count].ID);
        bool done = Singleton<GPlayerData>.Inst.CheckFlagAy(arch.archFlag);
        bool claimed = Singleton<GPlayerData>.Inst.CheckFlagAy(arch.addFlag);
        unit.StatusOK.SetActive(claimed);
        unit.NowObj.SetActive(count == Singleton<ArchSys>.Inst.ArchDownPos);
        unit.Image_Reward.overrideSprite = GFunction.GetItemIcon(arch.ItemID);
        unit.Button_Reward.interactable = done && !claimed;
        unit.Button_Reward.onClick.RemoveAllListeners();
        ushort id = arch.ID;
        unit.Button_Reward.onClick.AddListener(() => { Singleton<ArchSys>.Inst.Send004_015(id); });
    }

    /// <summary>
    /// The time to the server's next midnight, shown while this view is up.
    /// </summary>
    public void UpdateTime()
    {
        DateTime now = Singleton<GData>.Inst.ServerDateTime;
        TimeSpan left = now.Date.AddDays(1) - now;
        UI.mCountText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
