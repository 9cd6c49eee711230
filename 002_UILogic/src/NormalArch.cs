using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievement view of the profile screen (UI 036): page 0 lists the achievements of the
/// chosen class with their rewards, page 1 the titles (all, or only those owned) and the one to
/// wear.
/// </summary>
public class NormalArch : IArchUI, IArchPage, IArchUnit
{
    public byte mNowPage;

    private byte mArchClass = 1;
    private int mSelectTitle = -1;
    private List<sAchievement> mPageList = new List<sAchievement>();

    private UI036_Arch UI
    {
        get { return Singleton<ArchSys>.Inst.ArchUI; }
    }

    public void InitUI()
    {
        SetAllData();
        SetPage(0);
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Page 0 the achievements, page 1 the titles with the name of the one worn.
    /// </summary>
    public void SetPage(byte page)
    {
        mNowPage = page;
        UI.mInfoPageObj.SetActive(page == 0);
        UI.mTitlePageObj.SetActive(page == 1);
        if (page == 0)
        {
            SetArchClass(mArchClass);
        }
        else
        {
            UI.gTitleList = Singleton<ArchSys>.Inst.GetTitleList(UI.HaveTog.isOn);
            UI.mTitleCountText.text = string.Format("{0}/{1}", Singleton<ArchSys>.Inst.checkAppCount,
                Singleton<ArchSys>.Inst.GetTitleList(false).Count);
            UI.mTitleNameText.text = Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationName, Singleton<ArchSys>.Inst.manTitleID);
            UI.TitleSCRsys.CommonExpand(UI.gTitleList.Count);
            UI.TitleSCRsys.RefreshData();
        }
    }

    /// <summary>
    /// The achievements of one class, in their order.
    /// </summary>
    private void SetArchClass(byte archClass)
    {
        mArchClass = archClass;
        mPageList.Clear();
        List<sAchievement> all = Singleton<ArchSys>.Inst.mArchObj;
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].archClass == archClass)
            {
                mPageList.Add(all[i]);
            }
        }
        mPageList.Sort((a, b) => a.Order.CompareTo(b.Order));
        UI.ArchSCRsys.CommonExpand(mPageList.Count);
        UI.ArchSCRsys.RefreshData();
    }

    /// <summary>
    /// The counts and menus after the achievement data changed.
    /// </summary>
    public void SetAllData()
    {
        Singleton<ArchSys>.Inst.SetAllData();
        UI.mCountText.text = Singleton<ArchSys>.Inst.GetArchTotal().ToString();
        UI.MenuSCRsys.CommonExpand(Singleton<ArchSys>.Inst.classMax);
        UI.MenuSCRsys.RefreshData();
        UI.DownSCRsys.CommonExpand(Singleton<ArchSys>.Inst.getArchCountList.Count);
        UI.DownSCRsys.MoveToSomeOneForOneUnit(Singleton<ArchSys>.Inst.CheckArchDownPos());
        UI.DownSCRsys.RefreshData();
    }

    /// <summary>
    /// One achievement row: done or not, and its reward (claimed, or claimable once done); in the
    /// achievements list its name and explanation too. A row of the titles list is a title's.
    /// </summary>
    public void UpdateUnit(int count, ref ArchUnit.ArchItem unit)
    {
        if (unit.ChapterObj.transform.IsChildOf(UI.TitleSCRsys.transform))
        {
            UpdateTitleUnit(count, ref unit);
            return;
        }
        if (count < 0 || count >= mPageList.Count)
        {
            unit.ChapterObj.SetActive(false);
            return;
        }
        unit.ChapterObj.SetActive(true);
        sAchievement arch = Singleton<GData>.Inst.GetArchAI(mPageList[count].ID);
        if (unit.ChapterObj.transform.IsChildOf(UI.ArchSCRsys.transform))
        {
            unit.Text_Chapter.text = Singleton<GData>.Inst.GetBstring(EBstringKind.AcrhName, arch.ID);
            unit.Text_Content.text = Singleton<GData>.Inst.GetBstring(EBstringKind.AcrhExplain, arch.ID);
        }
        bool done = Singleton<GPlayerData>.Inst.CheckFlagAy(arch.archFlag);
        bool claimed = Singleton<GPlayerData>.Inst.CheckFlagAy(arch.addFlag);
        unit.StatusOK.SetActive(claimed);
        unit.LockObj.SetActive(!done);
        unit.Image_Reward.overrideSprite = GFunction.GetItemIcon(arch.ItemID);
        unit.Button_Reward.interactable = done && !claimed;
        unit.Button_Reward.onClick.RemoveAllListeners();
        ushort id = arch.ID;
        unit.Button_Reward.onClick.AddListener(() => { Singleton<ArchSys>.Inst.Send004_015(id); });
    }

    /// <summary>
    /// One title row: its name and explanation, owned or not.
    /// </summary>
    private void UpdateTitleUnit(int count, ref ArchUnit.ArchItem unit)
    {
        if (count < 0 || count >= UI.gTitleList.Count)
        {
            unit.ChapterObj.SetActive(false);
            return;
        }
        unit.ChapterObj.SetActive(true);
        sAppellation title = UI.gTitleList[count];
        unit.Text_Chapter.text = Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationName, title.ID);
        unit.Text_Content.text = Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationExplain, title.ID);
        unit.LockObj.SetActive(!Singleton<GPlayerData>.Inst.CheckFlagAy(title.appFlag));
    }

    /// <summary>
    /// The owned-titles toggle: the title list is built again.
    /// </summary>
    public void selectUpdate(Toggle toggle)
    {
        // The screen's close turns the toggle off too: a hidden page is not drawn.
        if (mNowPage == 1 && UI.gameObject.activeInHierarchy)
        {
            SetPage(1);
        }
    }

    /// <summary>
    /// Wears (or takes off) the title chosen in the list.
    /// </summary>
    public void EquipTitleBtnHandler()
    {
        if (mSelectTitle < 0 || mSelectTitle >= UI.gTitleList.Count)
        {
            mSelectTitle = 0;
        }
        if (UI.gTitleList.Count > 0)
        {
            Singleton<ArchSys>.Inst.Send004_118(mSelectTitle);
        }
    }
}
