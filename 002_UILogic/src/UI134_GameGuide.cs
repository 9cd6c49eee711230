using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game guide (number 134): a tab per guide page with its red dot, the page's entries, and
/// the chosen entry's text with a button that carries it out. The pages and entries are
/// ReddotSys's; ReddotSys calls OnRefreshMainPageKind / OnRefreshSubPageKind when a tab or an
/// entry is chosen.
/// </summary>
public class UI134_GameGuide : BaseUGUI
{
    [SerializeField]
    private Button[] mMainPageBtnAy;
    [SerializeField]
    private Image[] mMainPageReddotAy;
    [SerializeField]
    private Image[] mMainPageSelectAy;
    [SerializeField]
    private Button[] mSubPageBtnAy;
    [SerializeField]
    private Text[] mSubPageNameAy;
    [SerializeField]
    private Image[] mSubPageReddotAy;
    [SerializeField]
    private Text mInfoText;
    [SerializeField]
    private Button mActionBtn;
    [SerializeField]
    private Button mCloseBtn;

    public override string ResName
    {
        get { return "UI134_GameGuide"; }
    }

    protected override void InitBtnFunc()
    {
        for (int i = 0; i < mMainPageBtnAy.Length; i++)
        {
            int idx = i;
            mMainPageBtnAy[i].onClick.RemoveAllListeners();
            mMainPageBtnAy[i].onClick.AddListener(() => Singleton<ReddotSys>.Inst.OnMainPageClick(idx));
        }
        for (int i = 0; i < mSubPageBtnAy.Length; i++)
        {
            int idx = i;
            mSubPageBtnAy[i].onClick.RemoveAllListeners();
            mSubPageBtnAy[i].onClick.AddListener(() => Singleton<ReddotSys>.Inst.OnSubPageClick(idx));
        }
        mActionBtn.onClick.RemoveAllListeners();
        mActionBtn.onClick.AddListener(OnAction);
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(() => MonoSingleton<UGUIManager>.Inst.LastPage());
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            return;
        }
        Singleton<ReddotSys>.Inst.SortPage();
        Singleton<ReddotSys>.Inst.CheckMainPageReddot();
        Singleton<ReddotSys>.Inst.OnMainPageClick(Mathf.Max(0, Singleton<ReddotSys>.Inst.MainPage));
    }

    /// <summary>
    /// A tab was chosen: marks it, lists its entries and shows the entry ReddotSys picked.
    /// </summary>
    public void OnRefreshMainPageKind(int mainPage, ReddotInfo info)
    {
        bool[] reddotAy = Singleton<ReddotSys>.Inst.MainPageReddot;
        for (int i = 0; i < mMainPageBtnAy.Length; i++)
        {
            if (i < mMainPageSelectAy.Length)
            {
                mMainPageSelectAy[i].gameObject.SetActive(i == mainPage);
            }
            if (i < mMainPageReddotAy.Length)
            {
                mMainPageReddotAy[i].gameObject.SetActive(reddotAy != null && i < reddotAy.Length && reddotAy[i]);
            }
        }
        for (int i = 0; i < mSubPageBtnAy.Length; i++)
        {
            ReddotInfo entry = Singleton<ReddotSys>.Inst.GetReddotInfo(i);
            bool show = entry != null && entry.Active;
            mSubPageBtnAy[i].gameObject.SetActive(show);
            if (!show)
            {
                continue;
            }
            if (i < mSubPageNameAy.Length)
            {
                mSubPageNameAy[i].text = GText.Get(entry.Info.infoID);
            }
            if (i < mSubPageReddotAy.Length)
            {
                mSubPageReddotAy[i].gameObject.SetActive(entry.isReddot);
            }
        }
        OnRefreshSubPageKind(info);
    }

    /// <summary>
    /// An entry was chosen: its text, and the action button while there is one to carry out.
    /// </summary>
    public void OnRefreshSubPageKind(ReddotInfo info)
    {
        mInfoText.text = info != null ? GText.Get(info.Info.missionInfo) : string.Empty;
        mActionBtn.gameObject.SetActive(info != null);
    }

    private void OnAction()
    {
        Singleton<ReddotSys>.Inst.OnActionClick();
        MonoSingleton<UGUIManager>.Inst.CloseUI(UGUIManager.EUIType.NormalUI);
    }
}
