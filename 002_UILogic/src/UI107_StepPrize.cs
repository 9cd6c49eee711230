/*
 * Milestone reward screen that lists steps from StepPrizeSys in an infinite scroll and shows the
 * player's own entry apart from the list. When the screen is shown, the scroll is sized to the
 * step count and refreshed, and then ShowSelf updates the self unit. ShowSelf switches the info
 * text between two layouts set in the inspector, chosen by StepPrizeSys.mSetSelfInfoKind. Each
 * layout holds a size, a position and a line spacing.
 */
using UnityEngine;
using UnityEngine.UI;


// 里程碑奖励界面
/* 
 * 由于里程碑奖励使用的组件和排行榜一致，因此这里不作为基类使用
 */

public class UI107_StepPrize : BaseUGUI
{
    public const int UIID = 107;
    // ------------ NOTE: 这里的悬挂不要删除 ------------
    public Text TitleText;
    public InfiniteScrollSys StepScroll;
    public StepUnit SelfUnit;
    public Text SelfInfoText;

    public GameObject SelfInfoBg;
    public TextPic CostText;
    // ------------ NOTE: 这里的悬挂不要删除 ------------
    [System.Serializable]
    public struct SetSelfInfoText {
        public float Width;
        public float Height;
        public float PosX;
        public float PosY;
        public float LineSpacing;
    }

    [SerializeField]
    SetSelfInfoText SetLeaderboard;
    [SerializeField]
    SetSelfInfoText SetDefines;

    public void ShowSelf() {
        SelfUnit.UpdateSelfUnit();
        // Kind 0 shows the background and an empty cost. Kind 1 hides the background and shows the
        // total purchase reward money after an inline icon. Any other value leaves the layout,
        // cost and background as they were.
        switch (Singleton<StepPrizeSys>.Inst.mSetSelfInfoKind) {
            case 0: {
                    SelfInfoText.rectTransform.anchoredPosition = new Vector2(SetLeaderboard.PosX, SetLeaderboard.PosY);
                    SelfInfoText.rectTransform.sizeDelta = new Vector2(SetLeaderboard.Width, SetLeaderboard.Height);
                    SelfInfoText.lineSpacing = SetLeaderboard.LineSpacing;
                    CostText.text = string.Empty;
                    SelfInfoBg.SetActive(true);
                }
                break;
            case 1: {
                    SelfInfoText.rectTransform.anchoredPosition = new Vector2(SetDefines.PosX, SetDefines.PosY);
                    SelfInfoText.rectTransform.sizeDelta = new Vector2(SetDefines.Width, SetDefines.Height);
                    SelfInfoText.lineSpacing = SetDefines.LineSpacing;
                    CostText.text = string.Format("<quad name=bk299 value=0.9 offsetY=0 />     {0}", Singleton<PurchaseSys>.Inst.PurchaseRewardMoneyTotal);
                    SelfInfoBg.SetActive(false);
                }
                break;
        }
        // The title and info text are set for every kind, including values the switch does not
        // match.
        TitleText.text = Singleton<StepPrizeSys>.Inst.GetSelfTitle();
        SelfInfoText.text = Singleton<StepPrizeSys>.Inst.GetSelfInfo();
    }

    public void CloseUI() {
        MonoSingleton<UGUIManager>.Inst.CloseUI(ResType.ResUI107, true);
    }

    #region 继承方法

    protected override void OnLoadComplete()
    {
        // The scroll must be initialized here before OnShow calls CommonExpand on it.
        StepScroll.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow) {
            StepScroll.CommonExpand(Singleton<StepPrizeSys>.Inst.GetStepNum());
            StepScroll.RefreshData();
            ShowSelf();
        }
    }

    public override string ResName
    {
        get { return "UI107"; }
    }

    #endregion
}
