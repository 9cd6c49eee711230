/// <summary>
/// UIConsumeSys's 50-1 answer (the etc charge BingoSys asks for, EUIConsume): the new price, as
/// Protocol_RecUpdateMoney reads it.
/// </summary>
public partial class UIConsumeSys
{
    public void RecMsg_UpdateMoney(ref TNetMsg Msg)
    {
        Protocol_RecUpdateMoney(ref Msg.Value);
    }
}
