/// <summary>
/// ConsumerRankSys's answers: 43-1 (a box bought) the coins spent (dword) and the prizes (count
/// byte, sPrizeReward each); 63-1 (a stage box taken) the prizes.
/// </summary>
public partial class ConsumerRankSys
{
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
