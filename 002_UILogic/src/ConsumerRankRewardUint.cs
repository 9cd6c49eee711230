/*
 * A ranking reward row. It takes a prize index from the list, or the player's own prize index from
 * the rank system, and looks up that prize's rewards. It then fills the rank label, the top-three
 * subtitle and the reward icon slots.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConsumerRankRewardUint : UIBehaviour, IUnitSetup
{
  [System.Serializable]
  public struct sStepUnit
  {
    public Text Rank;
    //排名前三以外才使用<第幾名>
    public Text Text_SubText;
    public Button Click;
  }

  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  public sStepUnit m_Unit;
  public sItemIcon[] m_ItemAy;

  /// <summary>
  /// Caches the last prize shown, so the next update can tell whether only the step value and
  /// labels need refreshing.
  /// </summary>
  private sStepPrize m_PrizeData;

  //UI的index用來選擇Prize的Index
  public int UnitIndex = 0;

  //更新Unit
  public void UpdateUnit(int Count)
  {
    UnitIndex = Count;
    ShowPrize();
  }

  public void UpdateSelfUnit()
  {
    UnitIndex = Singleton<ConsumerRankSys>.Inst.GetSelfPrizeIndex();
    ShowPrize();
  }

  private void ShowPrize()
  {
    sActPrize Prize = Singleton<ConsumerRankSys>.Inst.m_ActRankData.GetPrize();

    if (UnitIndex >= 0)
    {
      // The early return skips redrawing the rewards when the prize ID matches the last one shown;
      // the rank text and subtitle are still refreshed.
      if (m_PrizeData.Prize.ID == Singleton<GData>.Inst.GetPrize(Prize.InfoAy[UnitIndex].PrizeID).ID)
      {//如果跟上一次的資料一樣就跳過
        D.log("一樣的");
        m_PrizeData.Step = Prize.InfoAy[UnitIndex].Value;
        m_Unit.Rank.text = Singleton<ConsumerRankSys>.Inst.GetRankRangeSTR(UnitIndex);
        if (m_Unit.Text_SubText != null)
          m_Unit.Text_SubText.text = SetSubText();
        return;
      }
      else
      {
        m_PrizeData.Step = Prize.InfoAy[UnitIndex].Value;
        m_PrizeData.Prize = Singleton<GData>.Inst.GetPrize(Prize.InfoAy[UnitIndex].PrizeID);
      }
    }
    else
    {
      // A negative index means there is no prize to show. The cached data is cleared, its prize ID
      // becomes 0, and the emptiness check below hides every icon.
      m_PrizeData = new sStepPrize();
    }

    //Set Rank
    m_Unit.Rank.text = Singleton<ConsumerRankSys>.Inst.GetRankRangeSTR(UnitIndex);

    if (m_Unit.Text_SubText != null)
      m_Unit.Text_SubText.text = SetSubText();

    bool isEmpty = m_PrizeData.Prize.ID == 0 ||
                    m_PrizeData.Prize.Reward == null ||
                    m_PrizeData.Prize.Reward.Length <= 0;
    // Rewards are expanded in table order, without sorting, so slot i always shows the i-th reward
    // entry.
    var rewardIcon = isEmpty ? new RewardSys.sRewardInfo[0] : ItemIconManager.GetRewardDataNoSort(m_PrizeData.Prize.Reward);

    for (int i = 0; i < m_ItemAy.Length; i++)
    {
      if (isEmpty)
      {
        // Inside this branch isEmpty is true, so every slot is hidden.
        m_ItemAy[i].Self.SetActive(false == isEmpty);
        continue;
      }

      // Clearing listeners first stops hint handlers from piling up when a recycled cell is filled
      // again.
      m_ItemAy[i].Button.onClick.RemoveAllListeners();
      // Slots past the reward count are hidden. For example, with 2 rewards and 4 slots, slots 2
      // and 3 are switched off.
      if (GUtil.CheckIndex(rewardIcon, i))
      {
        ItemIconManager.ProcessReward(ref m_ItemAy[i], rewardIcon[i]);
        // Warrior rewards get no item-hint click; their listener stays cleared.
        if (rewardIcon[i].Kind != GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
        {
          SetItemHint(m_ItemAy[i].Button, rewardIcon[i].ID);
        }

        m_ItemAy[i].Self.SetActive(true);
      }
      else
      {
        m_ItemAy[i].Self.SetActive(false);
      }
    }
  }

  //建立按鍵
  private void BuildRewardBtn(int iIndex)
  {
    if (m_ItemAy[iIndex] != null)
      return;

    if (iIndex + 1 > m_ItemAy.Length)
    {
      D.error("Error Rweard Length Too Long");
      return;
    }

    m_ItemAy[iIndex].Self.transform.parent = m_ItemAy[0].Self.transform.parent;
    m_ItemAy[iIndex].Self.transform.localPosition = new Vector3(m_ItemAy[iIndex].Self.transform.localPosition.x + m_ItemAy[iIndex].Self.GetComponent<RectTransform>().rect.width * iIndex,
        m_ItemAy[iIndex].Self.transform.localPosition.y);
  }

  //前三名用第一名、第二名...副標題
  //前三名以外<第???名>副標題
  private string SetSubText()
  {
    // Indexes 0 to 2 map to the first-, second- and third-place subtitle texts. Any other index
    // gives an empty subtitle.
    switch (UnitIndex)
    {
      case 0:/* 第 1 名 */return GText.Get(38386);
      case 1:/* 第 2 名 */return GText.Get(38387);
      case 2:/* 第 3 名 */return GText.Get(38388);
      default: return string.Empty;
    }
  }

  private void SetItemHint(Button btn, ushort itemID)
  {
    btn.onClick.AddListener(() =>
    {
      GFunction.ItemHint(itemID);
    });
  }
}
