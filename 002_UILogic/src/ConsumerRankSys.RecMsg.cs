using System.Collections.Generic;

/// <summary>
/// ConsumerRankSys's answers: 15-41 (UI002 asked to open the rank) opens UI095; 15-45 (UI095's
/// rank asked) the players ranked (count byte, sConsumePlayerData each); 43-1 (a box bought) the
/// coins spent (dword) and the prizes (count byte, sPrizeReward each); 63-1 (a stage box taken)
/// the prizes.
/// </summary>
public partial class ConsumerRankSys
{
    public void RecMsg_Open(ref TNetMsg Msg)
    {
        Open_UI095();
    }

    public void RecMsg_RankList(ref TNetMsg Msg)
    {
        List<sConsumePlayerData> list = new List<sConsumePlayerData>(TPacket.GetBufToTypeAy<sConsumePlayerData>(ref Msg.Value));
        if (!IsNewData(list))
        {
            return;
        }
        m_PlayerDataList = list;
        foreach (sConsumePlayerData data in list)
        {
            if (data.PlayerID == GPlayerData.Inst.ManID)
            {
                m_MyRankData = data;
            }
        }
        SortAndRank();
        if (Get_UI095 != null && Get_UI095.Visible)
        {
            Get_UI095.Show(true);
        }
    }

    public void RecMsg_BuyBox(ref TNetMsg Msg)
    {
        SetPlayerSpend(TPacket.GetBufToDWord(ref Msg.Value));
        sPrizeReward[] prizeAy = TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value);
        if (prizeAy.Length > 0)
        {
            ShowReward(prizeAy);
        }
    }

    public void RecMsg_StageReward(ref TNetMsg Msg)
    {
        sPrizeReward[] prizeAy = TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value);
        if (prizeAy.Length > 0)
        {
            ShowReward(prizeAy);
        }
        RewardBack();
    }
}
