/*
 * Fills one row of the mission diary list from the leader-title entry at the given index.
 * UpdateUnit stores the index and hides the row for Error, HIDDEN or None entries. Otherwise it
 * picks the root or sub icon, shows the name and rebinds the chapter button to the entry's own
 * click callback.
 */
using System;
using DG.Tweening;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DiaryUnit : UIBehaviour, IUnitSetup
{
    #region Method
    [System.Serializable]
    public struct DiaryItem
    {
        public GameObject ChapterObj;
        public GameObject CompleteObj;
        public Text Text_Complete;
        public Text Name;
        public Button Button_Chapter;

        public Image RootIcon;
        public Image SubIcon;
    }

    /// <summary>
    /// 记录所属的Index
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// 单位Item
    /// </summary>
    [SerializeField]
    public DiaryItem Item = new DiaryItem();
    #endregion

    #region Function
    /// <summary>
    /// 取得Unit
    /// </summary>
    public GameObject Unit { get { return gameObject; } }
    /// <summary>
    /// 取得Index
    /// </summary>
    public int Index { get { return mIndex; } }
    /// <summary>
    /// 套用单位资料
    /// </summary>
    /// <param name="count"></param>
    public void UpdateUnit(int count)
    {
        //记录
        mIndex = count;

        //找到跟确认资料
        sLeaderTitle LeaderTitleData = Singleton<MissionDiarySys>.Inst.GetLeaderTitle(count);
        //取得错误资料隐藏
        if (LeaderTitleData.TitleKind == ELeaderTitleKind.Error)
        {
            // Error and HIDDEN only hide ChapterObj and leave CompleteObj as it was; None further
            // down also hides CompleteObj.
            Item.ChapterObj.SetActive(false);
            return;
        }
        //隐藏
        else if (LeaderTitleData.TitleKind == ELeaderTitleKind.HIDDEN)
        {
            Item.ChapterObj.SetActive(false);
            return;
        }

        //根据类型显示
        switch (LeaderTitleData.TitleKind)
        {
            // Kinds not listed here leave both icons in whatever state the previous row shown by
            // this unit left them.
            case ELeaderTitleKind.None:
                Item.ChapterObj.SetActive(false);
                Item.CompleteObj.SetActive(false);
                return;
            case ELeaderTitleKind.Root:
                Item.RootIcon.gameObject.SetActive(true);
                Item.SubIcon.gameObject.SetActive(false);
                Item.CompleteObj.SetActive(false);
                break;
            case ELeaderTitleKind.Sub:
                Item.RootIcon.gameObject.SetActive(false);
                Item.SubIcon.gameObject.SetActive(true);
                // Sub rows show the completion mark when the mission in Value1 is complete, and
                // Value2 picks the icon colour.
                Item.CompleteObj.SetActive(Singleton<MissionDiarySys>.Inst.CheckMissionComplter(LeaderTitleData.Value1));
                if (LeaderTitleData.Value2)
                    Item.SubIcon.color = GColor.Game_Color_66;
                else Item.SubIcon.color = GColor.Title_Sub_Normal;
                break;
        }

        //显示名字
        Item.Name.text = LeaderTitleData.Name;
        //设定委派 如果不可按下会由UI098_MissionDiary.cs进行拦截
        Item.Button_Chapter.onClick.RemoveAllListeners();
        // Listeners are cleared first because the unit is reused; the closure captures this call's
        // LeaderTitleData, so each click passes the values applied by the latest UpdateUnit.
        Item.Button_Chapter.onClick.AddListener(delegate
        {
            LeaderTitleData.Click(Unit, LeaderTitleData.Value1, LeaderTitleData.Value2);
        });
        // Reached only for Root, Sub or unlisted kinds, since Error, HIDDEN and None returned
        // earlier.
        Item.ChapterObj.SetActive(true);
    }
    #endregion
}
