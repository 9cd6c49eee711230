/// <summary>
/// The role skill screen's answers: 4-69 (an evolution) the warrior's slot byte and his sSaveMan as
/// evolved, then the bag slots the materials came from (as 3-4's); 4-21 (an inheritance) the result
/// byte, 1 marking it done.
/// </summary>
public partial class UI027_RoleSkill
{
    private static UI027_RoleSkill Open
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(27) as UI027_RoleSkill; }
    }

    /// <summary>
    /// The evolution's answer (4-69, UpdateConfirm; NetMsgTable registers it under this name): the
    /// warrior evolved and the materials used are stored; the open page is shown again as after a
    /// success (EvoSucess: the default warrior).
    /// </summary>
    public static void RecMsg_RemoveWeapon(ref TNetMsg Msg)
    {
        byte slot = TPacket.GetBufToByte(ref Msg.Value);
        sSaveMan man = new sSaveMan(true);
        TPacket.GetBufToType(ref Msg.Value, ref man);
        Singleton<GPlayerData>.Inst.SetWarrior(slot, man, true);
        Singleton<StoreSys>.Inst.SetBagSlots(ref Msg);
        if (Open != null)
        {
            Open.EvoSucess();
            Open.OnShow(new int[] { (int)eUIKind.WarEvolution });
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
