/*
 * A row of reward icons in the reward box. Row `count` covers a consecutive block of the reward
 * box's reward list, one entry per icon. Each filled icon opens either a role view or an item hint
 * when tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailyEventPrizeUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  public sItemIcon[] mItemIcon;

  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  //更新Unit
  public void UpdateUnit(int count)
  {
    // For example, with 4 icons, row 2 covers rewards 8 to 11, and i % 4 maps them to icons 0 to
    // 3.
    int FirstID = count * mItemIcon.Length;
    for (int i = FirstID; i < FirstID + mItemIcon.Length; i++)
    {
      int index = i % mItemIcon.Length;
      if (i < Singleton<RewardBoxSys>.Inst.RewardInfoAy.Length && Singleton<RewardBoxSys>.Inst.RewardInfoAy[i].ID > 0)
      {
        ItemIconManager.ProcessReward(ref mItemIcon[index], Singleton<RewardBoxSys>.Inst.RewardInfoAy[i]);
        mItemIcon[index].Button.onClick.RemoveAllListeners();
        mItemIcon[index].Button.onClick.AddListener
        (
          () =>
          {
            // FirstID + index equals i for this icon. The reward is read again from the list when
            // tapped.
            RewardSys.sRewardInfo info = Singleton<RewardBoxSys>.Inst.RewardInfoAy[FirstID + index];
            if (info.IsWarrior)
              Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(info.ID);
            else
              GFunction.ItemHint(info.ID);
          }
        );
      }
      else
      {
        // Icons past the list's end, or with ID 0, are closed.
        ItemIconManager.ProcessClose(ref mItemIcon[index]);
      }
    }
  }

  public void OnLongUp()
  {
    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
  }
}
