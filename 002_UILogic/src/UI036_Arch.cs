/*
 * A window that hosts two modes behind the IArchUI field UISwitch: NormalArch and
 * FactionPathMission. OnShow(int[]) reads the mode from the first page value, sets the title,
 * fetches that mode's unit into its cached field and calls InitUI on it. Button and toggle
 * handlers then forward to whichever mode is active, either by casting UISwitch or by testing its
 * type. Update ticks the path mission timer only while that mode is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI036_Arch : BaseUGUI
{
    /// <summary>
    /// The active mode must implement IArchPage; otherwise the as-cast gives null and the call
    /// throws.
    /// </summary>
    public void SetPage(GameObject obj)
    {
        byte PetLv = 0;

        // Objects named "B01" and "B02" pick page 0 and page 1; any other name falls through and
        // leaves 0.
        switch (obj.name)
        {
            case "B01":
                PetLv = (byte)0;
                break;
            case "B02":
                PetLv = (byte)1;
                break;
        }

        (UISwitch as IArchPage).SetPage(PetLv);
    }

    public void selectUpdate(Toggle toggle)
    {
        // Only NormalArch handles these calls, so in path mission mode they do nothing.
        if (UISwitch is NormalArch nor)
        {
            nor.selectUpdate(toggle);
        }
    }

    public void EquipTitleBtnHandler()
    {
        if (UISwitch is NormalArch nor)
        {
            nor.EquipTitleBtnHandler();
        }
    }

    public UI_MailButton[] mAptBtnObj = new UI_MailButton[2];
    public enum eUIState
    {
        Arch = 0,
        PathMission,

        /// <summary>
        /// mUIKind holds None until the first OnShow(int[]); 0xFF keeps it apart from the real
        /// modes.
        /// </summary>
        None = 0xFF,
    }

    public const int BTN_COUNT = 2;
    public eUIState mUIKind = eUIState.None;

    public byte mNowPage;
    public GameObject mInfoPageObj;
    public GameObject mTitlePageObj;

    bool mIsShow;

    #region 업적
    public Text TitleText;

    public Text mCountText;

    public void CloseUI()
    {
        UISwitch.CloseUI();
    }

    #endregion
    public List<sAppellation> gTitleList = new List<sAppellation>();
    #region 칭호
    Slider m_sderRate;
    public Text mTitleNameText;
    public Text mAddValueText;
    public Text mTitleCountText;
    public Button TitleBtn;
    public Toggle HaveTog;
    #endregion
    public InfiniteScrollSys MenuSCRsys;
    public InfiniteScrollSys ArchSCRsys;
    public InfiniteScrollSys TitleSCRsys;
    public InfiniteScrollSys DownSCRsys;
    private void Update()
    {
        // Runs every frame, but calls UpdateTime only in PathMission mode and only when UISwitch
        // really is a FactionPathMission.
        if (mUIKind == eUIState.PathMission)
        {
            if (UISwitch is FactionPathMission factionPath)
            {
               factionPath.UpdateTime();
            }
        }
    }

    /// <summary>
    /// The four lists make their rows once, before the first page fills them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        // Each list is set up once here, when the window loads, before any mode is shown.
        MenuSCRsys.Init();
        ArchSCRsys.Init();
        TitleSCRsys.Init();
        DownSCRsys.Init();
    }

    protected override void OnShow(bool show)
    {
        if (show == false)
        {
            // Hiding the window turns the toggle off, so the next show starts with it cleared.
            HaveTog.isOn = false;
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // pageAy needs at least one element; 0 selects Arch and 1 selects PathMission.
        mUIKind = EnumUtil.ToEnum<eUIState>(pageAy[0]);
        switch (mUIKind)
        {
            case eUIState.Arch:
                this.TitleText.text = GText.Get(20513);
                // The field is passed by ref, so GetUnit can fill the cached mode unit.
                UISwitch = GFunction.GetUnit(ref mNormalArch);
                break;
            case eUIState.PathMission:
                // A camp other than the two listed leaves the title text unchanged.
                switch(Singleton<GPlayerData>.Inst.Camp)
                {
                    case (byte)eNation.Zebrang:
                        this.TitleText.text = GText.Get(210305);
                        break;
                    case (byte)eNation.Lockey:
                        this.TitleText.text = GText.Get(210307);
                        break;
                }   
                UISwitch = GFunction.GetUnit(ref mFactionPathMission);
                break;

            // For any other mode UISwitch keeps the value set by an earlier show, and InitUI below
            // runs on that.
            default:
                break;
        }

        UISwitch.InitUI();
    }

    #region Interface
    /// <summary>
    /// Set only in OnShow(int[]); SetPage, the handlers, Update and CloseUI all reach the active
    /// mode through it.
    /// </summary>
    public IArchUI UISwitch;
    private NormalArch mNormalArch;
    private FactionPathMission mFactionPathMission;
    #endregion

    #region Window
    /// <summary>
    /// Serializable so the mAptBtnObj entries can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public struct UI_MailButton
    {
        public Image Image_BG;
        public Image Image_now;
        public Text Text;
        public Image Dot;
    }
    #endregion

    #region Slider
    public struct UI_Reward
    {
        public GameObject Obj_Rewrd;
        public Image Image_Reward;
    }
    #endregion

    #region Pass
    public override string ResName
    {
        get
        {
            return "UI036";
        }
    }
    #endregion
}
