using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chapter stage, opened by number with the stage ID as page 0 (UI042_ChapterSelect and the
/// OpenStageUI link): its name, stamina cost, stars reached, and the challenge, sweep, ten-sweep
/// and double-reward buttons, whose checks and packets are ChapterLevelSys's; the report button
/// asks for the stage's war reports (UI050).
/// </summary>
public class UI045_ChapterLevel : BaseUGUI
{
    /// <summary>
    /// Attempts left when the stage has no daily limit (ChapterLevelSys.CheckCleanTime's "unlimited").
    /// </summary>
    private const int UNLIMITED = 255;

    [SerializeField]
    private Text mStageName;
    [SerializeField]
    private Text mPower;
    [SerializeField]
    private Text mTimes;
    [SerializeField]
    private Text mTwoStarName;
    [SerializeField]
    private Text mThreeStarName;
    [SerializeField]
    private Image[] mStarAy;
    [SerializeField]
    private Button mChallengeBtn;
    [SerializeField]
    private Button mCleanBtn;
    [SerializeField]
    private Button mManyCleanBtn;
    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Button mDoubleBtn;
    [SerializeField]
    private Button mReportBtn;

    private sChapterStage mStage;

    public override string ResName
    {
        get { return "UI045_ChapterLevel"; }
    }

    protected override void InitBtnFunc()
    {
        mChallengeBtn.onClick.RemoveAllListeners();
        mChallengeBtn.onClick.AddListener(OnChallenge);
        mCleanBtn.onClick.RemoveAllListeners();
        mCleanBtn.onClick.AddListener(() => Singleton<ChapterLevelSys>.Inst.Button_CleanOnClick(mStage, SurplusTime()));
        mManyCleanBtn.onClick.RemoveAllListeners();
        mManyCleanBtn.onClick.AddListener(() => Singleton<ChapterLevelSys>.Inst.Button_ManyCleanOnClick(mStage, SurplusTime()));
        mDoubleBtn.onClick.RemoveAllListeners();
        mDoubleBtn.onClick.AddListener(() => Singleton<ChapterLevelSys>.Inst.DoubleRewardSocket(mStage, 1));
        mReportBtn.onClick.RemoveAllListeners();
        mReportBtn.onClick.AddListener(() => Singleton<WarReportSys>.Inst.LevelSendSocket(mStage.ID));
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(() => MonoSingleton<UGUIManager>.Inst.LastPage());
    }

    protected override void OnShow(params int[] pageAy)
    {
        if (pageAy != null && pageAy.Length > 0)
        {
            Singleton<ChapterLevelSys>.Inst.SelectStageID = (uint)pageAy[0];
        }
        Refresh();
    }

    /// <summary>
    /// Redraws the chosen stage; ChapterLevelSys calls it when the player's data changes.
    /// </summary>
    public void Refresh()
    {
        mStage = Singleton<GData>.Inst.GetsChapterStage(Singleton<ChapterLevelSys>.Inst.SelectStageID);
        mStageName.text = GText.Get(mStage.StageName);
        mPower.text = mStage.Power.ToString();
        mTwoStarName.text = GText.Get(mStage.TwoStarName);
        mThreeStarName.text = GText.Get(mStage.ThreeStarName);
        int surplus = SurplusTime();
        mTimes.text = surplus == UNLIMITED ? string.Empty : string.Format("{0}/{1}", surplus, mStage.ChallengeTime);

        bool pass = Singleton<ChapterLevelSys>.Inst.CheckStagePass(mStage.ID);
        bool[] starAy =
        {
            pass,
            pass && Singleton<GPlayerData>.Inst.CheckStageAchieve(mStage.TwoStarFlag),
            Singleton<ChapterLevelSys>.Inst.CheckThreeStar(mStage),
        };
        for (int i = 0; i < mStarAy.Length && i < starAy.Length; i++)
        {
            mStarAy[i].gameObject.SetActive(starAy[i]);
        }
        // Sweeping needs the stage passed; the checks behind the buttons prompt for the rest.
        mCleanBtn.interactable = pass;
        mManyCleanBtn.interactable = pass;
        mDoubleBtn.interactable = pass;
    }

    /// <summary>
    /// Challenges left today as ChapterLevelSys's checks take them: the table's limit, or 255 for
    /// a stage without one. The table limit stands for what is left until the server tells the
    /// count used.
    /// </summary>
    private int SurplusTime()
    {
        return mStage.ChallengeTime == 0 ? UNLIMITED : mStage.ChallengeTime;
    }

    /// <summary>
    /// After ChapterLevelSys's checks pass (stamina, attempts, bag), the battle of the stage starts:
    /// BattleSys keeps the stage ID for the battle's end and for UI034's challenge again.
    /// </summary>
    private void OnChallenge()
    {
        if (!Singleton<ChapterLevelSys>.Inst.Button_ChallengeOnClickCheck(mStage, SurplusTime()))
        {
            return;
        }
        MonoSingleton<BattleSys>.Inst.SendBattleStart(mStage.ID);
    }
}
