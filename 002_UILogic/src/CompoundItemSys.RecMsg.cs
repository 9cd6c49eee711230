/// <summary>
/// CompoundItemSys's 3-26 answer (a compound made): no fields.
/// </summary>
public partial class CompoundItemSys
{
    public void RecMsg_Compound(ref TNetMsg Msg)
    {
        ServerReturnUpdateUI();
    }
}
