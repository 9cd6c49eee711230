/// <summary>
/// GPlayerData's flag packets from the server: 18-1 a dynamic flag, sent when a mission is taken,
/// moves a step, ends or is given up (the operation byte, 0 clears the flag, else sets it; the flag
/// word and its status word, a mission's step); 18-2 a flag of the player set or cleared (the
/// operation byte, the flag word), e.g. 251 when the bridge is crossed. 85-1 a warrior's level and
/// experience (slot word, Lv word, Exp dword), pushed once his level up is paid (3-31).
/// </summary>
public partial class GPlayerData
{
    public const byte MSG_MISSION = 18;
    public const byte SUB_DYNAMIC_FLAG = 1;
    public const byte SUB_FLAG = 2;
    public const byte MSG_WARRIOR = 85;
    public const byte SUB_WARRIOR_EXP = 1;

    public void RecMsg_Flag(ref TNetMsg Msg)
    {
        byte operation = TPacket.GetBufToByte(ref Msg.Value);
        ushort flag = TPacket.GetBufToWord(ref Msg.Value);
        if (operation == (byte)EFlagOperation.Clear)
        {
            DelFlag(flag);
        }
        else
        {
            AddFlag(flag);
        }
    }

    public void RecMsg_DynamicFlag(ref TNetMsg Msg)
    {
        byte operation = TPacket.GetBufToByte(ref Msg.Value);
        ushort flag = TPacket.GetBufToWord(ref Msg.Value);
        ushort status = TPacket.GetBufToWord(ref Msg.Value);
        if (operation == (byte)EFlagOperation.Clear)
        {
            ClearDynamicFlagID(flag);
            return;
        }
        int index = GetDynamicFlagIndex(flag);
        if (index == -1)
        {
            index = GetFreeDynamicIndex();
        }
        if (index == -1)
        {
            return;
        }
        sDynamicFlag dyn;
        dyn.ID = flag;
        dyn.Status = status;
        SetDynamicFlag((byte)index, dyn);
    }

    public void RecMsg_WarriorExp(ref TNetMsg Msg)
    {
        ushort idx = TPacket.GetBufToWord(ref Msg.Value);
        sLv2nExp4 level;
        level.Lv = TPacket.GetBufToWord(ref Msg.Value);
        level.Exp = TPacket.GetBufToDWord(ref Msg.Value);
        SetWarriorExp(idx, level);
        // The level-up page shows the warrior's new level and what the next one needs.
        UI022_WarriorUpgrade ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.WarriorLvUp) as UI022_WarriorUpgrade;
        if (ui != null && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.WarriorLvUp) && ui.mNowManIdx == idx)
        {
            ui.setData((byte)idx);
            ui.mWarriorUpgradeUI.setData((byte)idx);
        }
    }
}
