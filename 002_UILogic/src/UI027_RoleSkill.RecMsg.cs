/// <summary>
/// The role skill screen's answers: 4-69 (weapons taken off) no fields; 4-21 (an inheritance)
/// the result byte, 1 marking it done.
/// </summary>
public partial class UI027_RoleSkill
{
    private static UI027_RoleSkill Open
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(27) as UI027_RoleSkill; }
    }

    public static void RecMsg_RemoveWeapon(ref TNetMsg Msg)
    {
        if (Open != null)
        {
            Open.Rec_RemoveWeapan();
        }
    }

    public static void RecMsg_Inherit(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (Open == null)
        {
            return;
        }
        if (result == 1)
        {
            Open.EvoSucess();
        }
        Open.ResetUpdateUI(result);
    }
}
