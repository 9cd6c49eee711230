/// <summary>
/// DungeonSys's 51-1 answer (a stage entered): the team members' ids (count byte, dwords), the
/// achievements (count byte, bytes) and the reward boxes (count byte, bytes). The dungeon asked for
/// (UI048's start) is then the one the player is in, for its PassTime minutes; the 51-2 answer (the
/// dungeon left) ends it. UI002 turns to its dungeon look and back.
/// </summary>
public partial class DungeonSys
{
    public void RecMsg_Stage(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetTeamMemberID(TPacket.GetBufToDWord(ref Msg.Value));
        }
        count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetDungeonAchieveTemp(i, TPacket.GetBufToByte(ref Msg.Value));
        }
        count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetRewardBox(i, TPacket.GetBufToByte(ref Msg.Value));
        }
        if (!InDungeon && DungeonTemp != 0)
        {
            mDungeonID = DungeonTemp;
            mDungeonBeginTime = Singleton<GData>.Inst.ServerDateTime;
            mDungeonEndTime = mDungeonBeginTime.AddMinutes(Singleton<GData>.Inst.GetDungeon(mDungeonID).PassTime);
            (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main).ChangeMainStage();
        }
    }

    public void RecMsg_Exit(ref TNetMsg Msg)
    {
        CleanDungeonDate();
        (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main).ChangeMainStage();
    }
}
