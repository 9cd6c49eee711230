/*
 * Shows one step prize: a caption built from the prize's text and step value, and up to five
 * reward icons. UpdateUnit uses the given index and UpdateSelfUnit the player's own prize index
 * from StepPrizeSys. Both then run ShowPrize, which reads that entry and rebuilds the icons and
 * their click hints.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StepUnit : UIBehaviour, IUnitSetup
{
  public int UnitIndex;

  [SerializeField]
  private StepUnit.sStepUnit mUnit = new StepUnit.sStepUnit();

  [SerializeField]
  private sItemIcon[] mItems = new sItemIcon[5];

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int Count)
  {
    this.UnitIndex = Count;
    this.ShowPrize();
  }

  public void UpdateSelfUnit()
  {
    this.UnitIndex = Singleton<StepPrizeSys>.Inst.GetSelfPrizeCount();
    this.ShowPrize();
  }

  private void ShowPrize()
  {
    sStepPrize stepPrize = Singleton<StepPrizeSys>.Inst.GetStepPrize(this.UnitIndex);
    this.mUnit.Rank.text = string.Format(GText.Get(stepPrize.Explan, new string[0]), (object) stepPrize.Step);
    // A prize with ID 0, or with a null or empty reward array, hides every icon slot.
    if (stepPrize.Prize.ID == (ushort) 0 || stepPrize.Prize.Reward == null || stepPrize.Prize.Reward.Length <= 0)
    {
      for (int index = 0; index < this.mItems.Length; ++index)
        this.mItems[index].Self.SetActive(false);
    }
    else
    {
      RewardSys.sRewardInfo[] rewardDataNoSort = ItemIconManager.GetRewardDataNoSort(stepPrize.Prize.Reward);
      // Slots beyond the reward count are hidden: with three rewards, slots 0 to 2 are filled and
      // 3 and 4 hidden. Warrior_15 rewards get no hint, and because the listeners were just
      // cleared, their button is left without one.
      for (int index = 0; index < this.mItems.Length; ++index)
      {
        this.mItems[index].Button.onClick.RemoveAllListeners();
        if (GUtil.CheckIndex<RewardSys.sRewardInfo>(rewardDataNoSort, index))
        {
          ItemIconManager.ProcessReward(ref this.mItems[index], rewardDataNoSort[index], false, false);
          if (rewardDataNoSort[index].Kind != GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.Warrior_15))
            this.SetItemHint(this.mItems[index].Button, rewardDataNoSort[index].ID);
        }
        else
          this.mItems[index].Self.SetActive(false);
      }
    }
  }

  private void SetItemHint(Button btn, ushort itemID)
  {
    btn.onClick.AddListener((UnityAction) (() => GFunction.ItemHint(itemID)));
  }

  [Serializable]
  public struct sStepUnit
  {
    public Text Rank;
    public Button Click;
  }
}
