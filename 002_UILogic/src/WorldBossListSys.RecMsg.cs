/// <summary>
/// The world bosses as the server pushes them: 71-1 the list (count byte, sWorldBossListData
/// each), 71-2 a boss gone (its id).
/// </summary>
public partial class WorldBossListSys
{
    public void RecMsg_BossList(ref TNetMsg Msg)
    {
        sWorldBossListData[] bossAy = TPacket.GetBufToTypeAy<sWorldBossListData>(ref Msg.Value);
        ClearBoss();
        for (int i = 0; i < bossAy.Length; i++)
        {
            AddBoos(bossAy[i]);
        }
    }

    public void RecMsg_BossGone(ref TNetMsg Msg)
    {
        DisappearBoss(TPacket.GetBufToWord(ref Msg.Value));
    }
}
