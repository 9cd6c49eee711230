/// <summary>
/// BuyTimeSys's answer to the cost checks (47-1 a level, 48-1 a dungeon): money kind, cost,
/// the buy count and the most buys; then the cost box (or the VIP hint), whose confirm buys (47-2, 48-2).
/// </summary>
public partial class BuyTimeSys
{
    public void RecMsg_BuyInfo(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        uint money = TPacket.GetBufToDWord(ref Msg.Value);
        byte buyTime = TPacket.GetBufToByte(ref Msg.Value);
        SetBuyInfo(kind, money, buyTime, TPacket.GetBufToByte(ref Msg.Value));
        BuyProcess();
    }
}
