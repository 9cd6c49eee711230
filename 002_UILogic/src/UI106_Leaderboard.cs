/*
 * Leaderboard screen that fills two infinite scroll lists from the shared LeaderboardSys singleton
 * and hands prize display and navigation off to other singletons. Each show path, with or without
 * page arguments, first runs InitLeadboard and then sizes and refreshes the player list. The title
 * list and the special unit are refreshed by their own separate calls. LastPage navigates back and
 * then clears the leaderboard data.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


// 排行榜界面
public class UI106_Leaderboard : BaseUGUI
{
    // ------------ NOTE: 这里的悬挂不要删除 ------------
    public InfiniteScrollSys PlayerScroll;
    public InfiniteScrollSys TitleScroll;
    public Button PrizeBtn;
    public GameObject PromptObj;
    public GameObject EmptyTxtObj;
    public Text PromptStr;
    // ------------ NOTE: 这里的悬挂不要删除 ------------
    [SerializeField]
    LeaderPlayerUnit mSpecialUnit;

    public void ShowLeaderTitle()
    {
        // The list is sized to the current title count before RefreshData, so the scroll redraws
        // that many entries.
        TitleScroll.CommonExpand(Singleton<LeaderboardSys>.Inst.GetTitleNum());
        TitleScroll.RefreshData();
    }

    public void ShowLeaderPlayer()
    {
        PlayerScroll.CommonExpand(Singleton<LeaderboardSys>.Inst.GetLeaderUnitNum());
        PlayerScroll.RefreshData();
    }

    public void ShowSpecial()
    {
        mSpecialUnit.UpdateSpecialUnit();
    }

    public void ShowPrize() {
        sLeaderType leader = Singleton<LeaderboardSys>.Inst.CurrentLeader;
        // A prize is shown only when the current leader has one and its ActPrize is nonzero; the
        // player's own rank is passed along with it.
        if (leader.HasPrize && leader.ActPrize != 0) {
            Singleton<StepPrizeSys>.Inst.SetActPrize(leader.ActPrize, Singleton<LeaderboardSys>.Inst.SelfPlayer.Rank, true);
        }
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();

    }

    public void LastPage()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
        // The data is cleared after navigating back, so reopening the screen depends on OnShow
        // running InitLeadboard again.
        Singleton<LeaderboardSys>.Inst.Clear();
    }
    #region 继承方法
    protected override void OnLoadComplete()
    {
        // The special unit starts hidden, and both scrolls are initialized here before any show
        // handler expands or refreshes them.
        mSpecialUnit.Unit.SetActive(false);
        PlayerScroll.Init();
        TitleScroll.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow) {
            Singleton<LeaderboardSys>.Inst.InitLeadboard();
            ShowLeaderPlayer();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // Passes the page array to InitLeadboard instead of using the parameterless setup.
        Singleton<LeaderboardSys>.Inst.InitLeadboard(pageAy);
        ShowLeaderPlayer();
    }

    public override string ResName
    {
        get
        {
            return "UI106";
        }
    }

    #endregion
}
