/// <summary>
/// GameAskSys: the 4-141 answer to a reply (AskProtocalMsg) and the 72-1 push of a question
/// (ShowAskMsg), each as the receiver reads it.
/// </summary>
public partial class GameAskSys
{
    public void RecMsg_AskAnswer(ref TNetMsg Msg)
    {
        AskProtocalMsg(ref Msg.Value);
    }

    public void RecMsg_Ask(ref TNetMsg Msg)
    {
        ShowAskMsg(ref Msg.Value);
    }
}
