/// <summary>
/// WarReportSys's answers: 6-6 a level's reports (count byte, sLevelWarReport each), 19-7 a
/// dungeon's (count byte, sDungeonReprot each). Each opens the report screen UI050 on its kind.
/// </summary>
public partial class WarReportSys
{
    public void RecMsg_LevelReport(ref TNetMsg Msg)
    {
        CleanLevelWarReport();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            sLevelWarReport data = new sLevelWarReport(true);
            TPacket.GetBufToType(ref Msg.Value, ref data);
            SetLevelWarReport(i, data);
        }
        MonoSingleton<UGUIManager>.Inst.NextPage(50, (int)UI050_WarReport.UI_ReportKind.Normal);
    }

    public void RecMsg_DungeonReport(ref TNetMsg Msg)
    {
        CleanDungeonData();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            sDungeonReprot data = new sDungeonReprot(true);
            TPacket.GetBufToType(ref Msg.Value, ref data);
            SetDungeonWarReport(i, data);
        }
        MonoSingleton<UGUIManager>.Inst.NextPage(50, (int)UI050_WarReport.UI_ReportKind.Dungeon);
    }
}
