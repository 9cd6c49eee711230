/*
 * A leaderboard row for the spending ranking. It takes one player's entry, either from the rank
 * list or from the local player's own data. It shows a medal for ranks 1 to 3, or a rank number or
 * fallback text otherwise, plus name, level, spend and portrait. Rows whose entry has an empty
 * name are left untouched.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConsumerRankUnit : UIBehaviour, IUnitSetup
{
  [System.Serializable]
  public struct sConsumerRankUnit
  {
    //TopRank的物件
    public GameObject[] m_No1And3;
    //除了TopRank以外的物件
    public GameObject m_BackPic;
    public Text m_ElseRank;
    public Text m_PlayerName;
    public Text m_PlayerLv;
    public Text m_PlayerScore;
    public Image m_PlayerHeadPic;
  }

  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  public sConsumerRankUnit m_AllObj;
  private sConsumePlayerData m_PlayerData;
  //背後顯示一次
  private const byte m_BackPicShowNo = 3;

  private sConsumePlayerData SetPlayerData
  {
    set
    {
      m_PlayerData = value;

      // IsError returns true only when the name is non-empty. Only then is the row drawn and
      // activated.
      if (IsError())
      {
        SetRank();
        PlayerData();
        gameObject.SetActive(true);
      }
    }
  }

  //設定自己的ID【前三名有獎勵或沒有】
  private void SetRank()
  {
    if (m_PlayerData.Name == string.Empty)
    {
      D.log("玩家資料錯誤");
      return;
    }

    // Rank 0 counts as not in the top three.
    bool IsTopRank = m_PlayerData.Rank <= 3 && m_PlayerData.Rank != 0;

    //只有在前三名才會執行
    for (byte i = 0; i < m_BackPicShowNo && IsTopRank; i++)
    {
      // Only the medal for the player's own rank is active. For example, rank 2 turns on index 1
      // only.
      m_AllObj.m_No1And3[i].SetActive(m_PlayerData.Rank - 1 == i);
    }

    //只有在不是前三名執行
    m_AllObj.m_ElseRank.gameObject.SetActive(!IsTopRank);

    //有沒有背後的圖
    m_AllObj.m_BackPic.SetActive(IsTopRank);

    //只能顯示第4名以後，因為這個很好判斷，判斷方式可參考ConsumerRankRewardUint的6行左右的UpdateUnit
    if (m_PlayerData.Rank > 3 || m_PlayerData.Rank == 0)
    {
      // A rank the system treats as ranked is printed as its number; anything else shows a
      // fallback text.
      m_AllObj.m_ElseRank.text = Singleton<ConsumerRankSys>.Inst.IsInRank(m_PlayerData.Rank) ? m_PlayerData.Rank.ToString() : GText.Get(21132);
    }

    D.log("SetRank");
  }

  //玩家的各項資料
  private void PlayerData()
  {
    m_AllObj.m_PlayerName.text = m_PlayerData.Name;
    m_AllObj.m_PlayerLv.text = string.Format(GText.Get(20008), m_PlayerData.Lv);
    m_AllObj.m_PlayerScore.text = string.Format(GText.Get(360143), m_PlayerData.Spend);
    SetPlayerHead();

    D.log("PlayerData");
  }

  //設定玩家頭像
  private void SetPlayerHead()
  {
    m_AllObj.m_PlayerHeadPic.sprite = GFunction.GetWarriorIcon(m_PlayerData.HeadID);
    D.log("SetPlayerHead");
  }

  private bool IsError()
  {
    if (m_PlayerData.Name == string.Empty)
    {
      D.log("玩家資料錯誤");
      return false;
    }

    return true;
  }

  //設定UI資料，讓自身設定，MoShow裡面自己更新的
  public void SetUIData(sConsumePlayerData iPlayerData)
  {
    // The head, level and name come from the local player and override the argument; rank and
    // spend are kept from the argument.
    iPlayerData.HeadID = Singleton<GPlayerData>.Inst.GetWarrior(0).ID;
    iPlayerData.Lv = Singleton<GPlayerData>.Inst.Lv;
    iPlayerData.Name = Singleton<GPlayerData>.Inst.Name;
    SetPlayerData = iPlayerData;
  }

  //更新Unit
  public void UpdateUnit(int Count)
  {
    SetPlayerData = Singleton<ConsumerRankSys>.Inst.m_PlayerDataList[Count];
  }
}
