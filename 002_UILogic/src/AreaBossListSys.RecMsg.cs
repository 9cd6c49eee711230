/// <summary>
/// The area bosses as the server pushes them: 71-3 the list (count byte, sExistingAreaBoss each).
/// </summary>
public partial class AreaBossListSys
{
    public void RecMsg_BossList(ref TNetMsg Msg)
    {
        sExistingAreaBoss[] bossAy = TPacket.GetBufToTypeAy<sExistingAreaBoss>(ref Msg.Value);
        ClearExistentBossesList();
        for (int i = 0; i < bossAy.Length; i++)
        {
            AssignBossToList(bossAy[i]);
        }
    }
}
