/// <summary>
/// The talent screen's 4-36 answer (a talent learnt): its page, place (0-based) and new level bytes
/// (GPlayerData.SetJobSkillLv).
/// </summary>
public partial class UI033_OfficeTalent
{
    public static void RecMsg_Talent(ref TNetMsg Msg)
    {
        Singleton<GPlayerData>.Inst.SetJobSkillLv(TPacket.GetBufToByte(ref Msg.Value), TPacket.GetBufToByte(ref Msg.Value), TPacket.GetBufToByte(ref Msg.Value));
        UI033_OfficeTalent ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(33) as UI033_OfficeTalent;
        if (ui != null)
        {
            ui.Rcv_036();
        }
    }
}
