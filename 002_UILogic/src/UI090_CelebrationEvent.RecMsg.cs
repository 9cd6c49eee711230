/// <summary>
/// The celebration screen's 82-1 push: an event's data (sActiveEventData, its ProgressRate two
/// dwords as the constructor sizes it).
/// </summary>
public partial class UI090_CelebrationEvent
{
    public static void RecMsg_EventData(ref TNetMsg Msg)
    {
        sActiveEventData data = new sActiveEventData(true);
        TPacket.GetBufToType(ref Msg.Value, ref data);
        UI090_CelebrationEvent ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(90) as UI090_CelebrationEvent;
        if (ui != null)
        {
            ui.SetEventData(data);
        }
    }
}
