/// <summary>
/// One step of a mission: its prompt and event data, and the targets the player is guided to.
/// </summary>
public struct sMissionStep
{
    public sMissionStepData BaseData;
    public sPathFindNpc[] PathFindNpcAy;

    /// <summary>
    /// Keeps the record's first StoryNpcCount targets.
    /// </summary>
    public sMissionStep(ref sMissionStepStorage data)
    {
        BaseData = data.BaseData;
        PathFindNpcAy = new sPathFindNpc[data.StoryNpcCount];
        for (int i = 0; i < PathFindNpcAy.Length; i++)
        {
            sPathFindNpcStorage npc = data.PathFindNpcAy[i];
            PathFindNpcAy[i].SceneID = npc.SceneID;
            PathFindNpcAy[i].X = npc.X;
            PathFindNpcAy[i].Y = npc.Y;
            PathFindNpcAy[i].SearchKind = npc.SearchKind;
            PathFindNpcAy[i].SceneIndex = npc.SceneIndex;
        }
    }
}
