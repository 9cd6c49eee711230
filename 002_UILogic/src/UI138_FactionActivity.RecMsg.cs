/// <summary>
/// The guild activity screen's answers: 15-27 (sign-up state) and 15-5 (sign-up), a bool each.
/// </summary>
public partial class UI138_FactionActivity
{
    public static void RecMsg_SignUp(ref TNetMsg Msg)
    {
        bool success = TPacket.GetBufToBool(ref Msg.Value);
        UI138_FactionActivity ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(138) as UI138_FactionActivity;
        if (ui != null)
        {
            ui.FightSignUp(success);
        }
    }
}
