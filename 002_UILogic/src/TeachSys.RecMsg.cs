/// <summary>
/// TeachSys's 4-55 answer (a teaching step or its skip asked for a teaching flag): the flag word.
/// The player holds the flag, and the step that asked for it (SendGetFlag) goes on.
/// </summary>
public partial class TeachSys
{
    public void RecMsg_TeachFlag(ref TNetMsg Msg)
    {
        ushort flag = TPacket.GetBufToWord(ref Msg.Value);
        Singleton<GPlayerData>.Inst.AddFlag(flag);
        if (mTeachCondition == ETeachCondition.SendGetFlag && flag == StringUtil.ToInt(mTeachStepInfo.V1))
        {
            NextStep();
        }
    }
}
