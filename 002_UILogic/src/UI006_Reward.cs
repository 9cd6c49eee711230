/*
 * The screen shows the list RewardSys holds. Each time it is shown, it chooses the close hint,
 * scrolls back to the first row, sizes the scroll view to the reward count and plays the chosen
 * effect. Hiding it empties RewardSys's DynamicShowList. Closing asks RewardSys how the screen was
 * opened, to decide between going back a page and closing it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards just received: RewardSys holds the list, five to a row; closing goes back the way
/// the screen was opened.
/// </summary>
public class UI006_Reward : BaseUGUI
{
    [SerializeField]
    private InfiniteScrollSys mRewardScrollSys;
    [SerializeField]
    private Text mTitle;
    [SerializeField]
    private Text mCloseHint;
    [SerializeField]
    private Transform mEffectRoot;
    [SerializeField]
    private Button mCloseBtn;

    /// <summary>
    /// Zero means no effect; only SetEffect writes it, so the value carries over to every later
    /// showing.
    /// </summary>
    private ushort mEffectID;
    private string mDefaultHint;

    public override string ResName
    {
        get { return "UI006_Reward"; }
    }

    public void SetTitle(string titleName)
    {
        mTitle.text = titleName;
    }

    public void SetEffect(ushort effectID)
    {
        mEffectID = effectID;
    }

    protected override void OnLoadComplete()
    {
        mRewardScrollSys.Init();
        // The prefab's hint text is cached once on load, so a custom hint never replaces it for
        // good.
        mDefaultHint = mCloseHint.text;
    }

    protected override void InitBtnFunc()
    {
        mCloseBtn.onClick.RemoveAllListeners();
        mCloseBtn.onClick.AddListener(CloseUI);
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            // The shown list is emptied on hide, so the next showing starts from whatever
            // RewardSys fills in.
            Singleton<RewardSys>.Inst.DynamicShowList.Clear();
            return;
        }
        // The default hint is the prefab's own text.
        mCloseHint.text = Singleton<RewardSys>.Inst.CloseHintKind == RewardSys.eCloseHintKind.Custom ?
            Singleton<RewardSys>.Inst.ContentHint : mDefaultHint;

        // Five rewards a row, as RewardUnit lays them out.
        int rows = (Singleton<RewardSys>.Inst.GetRewardCount() + 4) / 5;
        // Scrolls back to the first unit and then sets the row count: 7 rewards give (7+4)/5 = 2
        // rows, and 0 rewards give 0 rows.
        mRewardScrollSys.MoveToSomeOneForOneUnit(0);
        mRewardScrollSys.CommonExpand(rows);
        mRewardScrollSys.RefreshData();

        if (mEffectID != 0)
        {
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, mEffectID, false, mEffectRoot);
        }
    }

    protected override void OnShow(params int[] pageAy)
    {
        // Any page indexes are ignored; this shows the screen exactly as OnShow(true) does.
        OnShow(true);
    }

    public void CloseUI()
    {
        // Opened as a next page, it returns to the previous page; opened any other way, it closes
        // the Reward UI.
        if (Singleton<RewardSys>.Inst.OpenKind == RewardSys.eOpenKind.NextPage)
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Reward);
        }
    }
}
