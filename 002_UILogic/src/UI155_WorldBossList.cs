/*
 * Runs the world boss window: a close button and two toggles that switch between a boss page and a
 * reward page. Each page wraps an infinite scroll sized from WorldBossListSys counts. Toggle
 * changes drive the pages through listeners added in InitBtnFunc. OnLoadComplete initialises both
 * scrolls and starts on the boss page, and each later show reloads WorldBossListSys data and
 * returns to the boss page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI155_WorldBossList : BaseUGUI
{
    [Serializable]
    public class PageBoss
    {
        [SerializeField]
        private GameObject mSelf;
        [SerializeField]
        private InfiniteScrollSys mScrollSys;

        public void Init()
        {
            mScrollSys.Init();
        }

        /// <summary>
        /// Showing resizes the scroll to BossTagNum, jumps to the first entry and refreshes; hiding
        /// only deactivates the page.
        /// </summary>
        public void OnShow(bool isShow)
        {
            mSelf.SetActive(isShow);
            if (isShow)
            {
                mScrollSys.CommonExpand(Singleton<WorldBossListSys>.Inst.BossTagNum);
                mScrollSys.MoveToSomeOneForOneUnit(0);
                mScrollSys.RefreshData();
            }
        }
    }

    [Serializable]
    public class PageReward
    {
        [SerializeField]
        private GameObject mSelf;
        [SerializeField]
        private InfiniteScrollSys mScrollSys;
        [SerializeField]
        private Text mHintText;

        public void Init()
        {
            mScrollSys.Init();
        }

        /// <summary>
        /// Works like the boss page but is sized by BossRewardNum, and the hint text follows the
        /// page's visibility.
        /// </summary>
        public void OnShow(bool isShow)
        {
            mSelf.SetActive(isShow);
            mHintText.gameObject.SetActive(isShow);
            if (isShow)
            {
                mScrollSys.CommonExpand(Singleton<WorldBossListSys>.Inst.BossRewardNum);
                mScrollSys.MoveToSomeOneForOneUnit(0);
                mScrollSys.RefreshData();
            }
        }
    }

    [SerializeField]
    private Button mBtnClose;
    [SerializeField]
    private Toggle mToggleBoss;
    [SerializeField]
    private Toggle mToggleReward;
    [SerializeField]
    private PageBoss mPageBoss;
    [SerializeField]
    private PageReward mPageReward;

    /// <summary>
    /// 1 selects the reward toggle; 0 and any other value select the boss toggle. Setting isOn
    /// raises onValueChanged only when the value actually changes.
    /// </summary>
    private void SwitchPage(int pageKind = 0)
    {
        switch (pageKind)
        {
            case 1:
                mToggleReward.isOn = true;
                break;
            case 0:
            default:
                mToggleBoss.isOn = true;
                break;
        }
    }

    #region external inheritance
    protected override void InitBtnFunc()
    {
        mBtnClose.onClick.RemoveAllListeners();
        var soundPlayer = mBtnClose.GetComponent<SoundPlayer>();
        mBtnClose.onClick.AddListener(() =>
       {
           MonoSingleton<UGUIManager>.Inst.LastPage();
       });
        mToggleBoss.onValueChanged.RemoveAllListeners();
        mToggleBoss.onValueChanged.AddListener((bool isShow) => { mPageBoss.OnShow(isShow); });
        mToggleReward.onValueChanged.RemoveAllListeners();
        mToggleReward.onValueChanged.AddListener((bool isShow) => { mPageReward.OnShow(isShow); });
    }
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Data is reloaded before the page switch so the scroll counts are current. The boss
            // page is shown directly because setting a toggle that is already on raises no event.
            Singleton<WorldBossListSys>.Inst.InitShowData();
            SwitchPage();
            mPageBoss.OnShow(true);
        }
    }
    protected override void OnLoadComplete()
    {
        mPageBoss.Init();
        mPageBoss.OnShow(true);
        mToggleBoss.isOn = true;
        mPageReward.Init();
        mPageReward.OnShow(false);
        mToggleReward.isOn = false;
    }
    public override string ResName
    {
        get
        {
            return "UI155";
        }
    }
    #endregion
}
