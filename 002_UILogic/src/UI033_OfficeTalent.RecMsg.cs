/// <summary>
/// The talent screen's 4-36 answer (a talent learnt): no fields.
/// </summary>
public partial class UI033_OfficeTalent
{
    public static void RecMsg_Talent(ref TNetMsg Msg)
    {
        UI033_OfficeTalent ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(33) as UI033_OfficeTalent;
        if (ui != null)
        {
            ui.Rcv_036();
        }
    }
}
