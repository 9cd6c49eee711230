/// <summary>
/// ItemSys: the answer to BagSys's requests (40-1 to 40-6): the bag slots emptied and then the
/// slots newly filled (count byte, real index words, for both).
/// </summary>
public partial class ItemSys
{
    public void RecMsg_Bag(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            RemoveItemData(TPacket.GetBufToWord(ref Msg.Value));
        }
        count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            AddNewItem(TPacket.GetBufToWord(ref Msg.Value));
        }
    }
}
