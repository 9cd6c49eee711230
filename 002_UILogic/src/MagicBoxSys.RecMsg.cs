/// <summary>
/// MagicBoxSys's 4-40 answer: a kind byte and its fields, as Protocol_Rec reads them.
/// </summary>
public partial class MagicBoxSys
{
    public void RecMsg_MagicBox(ref TNetMsg Msg)
    {
        Protocol_Rec(ref Msg.Value);
    }
}
