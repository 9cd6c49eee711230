/// <summary>
/// CollectionSys's answer (3-60, the prize result) and pushes (80-1 one count, 80-2 all counts),
/// each as the receiver reads it.
/// </summary>
public partial class CollectionSys
{
    public void RecMsg_Prize(ref TNetMsg Msg)
    {
        Protocol_Rec(ref Msg.Value);
    }

    public void RecMsg_Count(ref TNetMsg Msg)
    {
        Protocol_Count(ref Msg.Value);
    }

    public void RecMsg_AllCount(ref TNetMsg Msg)
    {
        Protocol_AllCount(ref Msg.Value);
    }
}
