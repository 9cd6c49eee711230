/*
 * A stage treasure box in the spending ranking. It compares the player's spend against a stage's
 * threshold and checks that stage's claim flag. It then switches the glow effect, the opened or
 * closed sprite and the shake animation. Tapping the box either asks the server to claim the stage
 * or opens a reward preview. UpdateUnit must run first, because it sets the stage index every
 * other method reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConsumerRankStageBoxUint : UIBehaviour, IUnitSetup
{
  [System.Serializable]
  public struct SConsumerRankBox
  {
    public Text m_Vaule;
    public Image m_BoxPic;
  }

  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  public SConsumerRankBox m_AllObj;
  //宣告不用特效產生器的特效並設定是否顯示
  public EffectData m_PrizeLight;

  private ushort m_PrizeID;
  private ushort m_PrizeFlag;
  private List<sPrizeReward> m_Reward;

  //要設定Index，因為Click_Box才知道index
  private int m_Index = -1;

  private void SetLight(bool iIsSw)
  {
    if (m_PrizeLight == null)//在Construct只能初始化一次，所以用判斷
      m_PrizeLight = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.BattleAddEffect, (ushort)Effect.ParticlePath.IMG_XX01_VFX_Alert_Golden_R_V02, true, m_AllObj.m_BoxPic.transform);

    if (iIsSw == true)
    {
      m_PrizeLight.Play();
    }
    else
    {
      m_PrizeLight.Hide();
    }
  }

  private void SetBox()
  {
    // A claimed stage shows the opened-box sprite; every other state shows the closed one.
    if (IsTakeOver() == true)
    {
      m_AllObj.m_BoxPic.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01440");
    }
    else
    {
      m_AllObj.m_BoxPic.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01439");
    }
  }

  private void SetAct(bool iIsSw)
  {
    m_AllObj.m_BoxPic.transform.GetComponent<Animator>().enabled = iIsSw;
  }

  //點擊開箱時執行，判斷index
  public void Click_Box()
  {
    if (m_Index < 0)//避免錯誤，index是在UpdateUnit為止起先後，所以如果沒有執行UpdateUnit就不讓他執行
      return;

    if (IsTakeReward() == true)
    {
      TakeReward();
    }
    else
    {
      ShowReward();
    }
  }

  /// <summary>
  /// Claimable only when spend has reached the stage value and the flag is unset. For example, with
  /// value 500 and spend 300 this returns false; with spend 600 and no flag it returns true.
  /// </summary>
  private bool IsTakeReward()
  {
    if (Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].Value > Singleton<ConsumerRankSys>.Inst.m_MyRankData.Spend)
    {//判斷自身rank表格裡的獎勵值是否大於玩家自身的消費
      return false;
    }

    if (IsTakeOver() == true)
    {//是否領取過
      return false;
    }

    return true;
  }

  private bool IsTakeOver()
  {
    //確定是否有在這個活動消費過，若是沒有消費過不讓他進入下個判斷步驟
    if (Singleton<ConsumerRankSys>.Inst.m_MyRankData.Spend <= 0)
      return false;

    if (Singleton<GPlayerData>.Inst.CheckFlagAy(Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].PrizeFlag) == true)
    {
      return true;
    }

    return false;
  }

  //當按下開啟時，就點開所設定要開啟的UI，設定條件判斷綠光或沒有
  public void ShowReward()
  {
    ushort PrizeID = Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].PrizeID;
    List<sPrizeReward> rewards = new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(PrizeID).Reward);

    //原本使用RewardPreviewUI，現在使用RewardBox
    Singleton<RewardBoxSys>.Inst.SetRewards(rewards);
    //這個是Window的顯示
    Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(28042), GText.Get(360172));
  }

  private void TakeReward()
  {
    // The callback is registered before the request goes out, so the server reply can refresh this
    // box.
    Singleton<ConsumerRankSys>.Inst.d_CallBack_Reward = CallBack;

    //빌중인덱스 전송
    TPacket.PushByte((byte)m_Index);
    GSocket.SendMsg((int)eMSG.MSG_REQ_ACT_FLAG_AY, (int)eActKind.ACT_CONSUMER_RANK, true);
  }

  /// <summary>
  /// Re-evaluates the claim state after the reply and redraws the glow, the sprite and the
  /// animation to match it.
  /// </summary>
  private void CallBack()
  {
    SetLight(IsTakeReward());
    SetBox();
    SetAct(IsTakeReward());
  }

  public void UpdateUnit(int Count)
  {
    // Must be assigned before any of the lookups below, since they all index InfoAy by it.
    m_Index = Count;

    m_PrizeID = Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].PrizeID;
    m_PrizeFlag = Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].PrizeFlag;
    m_Reward = new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(m_PrizeID).Reward);
    // The stage's text template is formatted with the stage's spend threshold.
    m_AllObj.m_Vaule.text = string.Format(GText.Get(Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].Explan), Singleton<ConsumerRankSys>.Inst.GetMyPrizeData.InfoAy[m_Index].Value);

    SetLight(IsTakeReward());
    SetBox();
    SetAct(IsTakeReward());
  }
}
