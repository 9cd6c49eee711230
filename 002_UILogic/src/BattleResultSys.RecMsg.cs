/// <summary>
/// BattleResultSys's answer to the battle's end (4-161, BattleSys.SendBattleEnd): the stars, the
/// prizes (count byte, sPrizeReward each), then the values given (count byte, then kind byte and
/// value dword each). The result screen opens on it, with what the answer grants.
/// </summary>
public partial class BattleResultSys
{
    public void RecMsg_BattleEnd(ref TNetMsg Msg)
    {
        byte starNum = TPacket.GetBufToByte(ref Msg.Value);
        SetBattlePrize(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value), starNum);
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            byte kind = TPacket.GetBufToByte(ref Msg.Value);
            SetGetValue(kind, TPacket.GetBufToDWord(ref Msg.Value));
        }
        OpenBattleResult();
        ShowPrizeResultUI();
    }
}
