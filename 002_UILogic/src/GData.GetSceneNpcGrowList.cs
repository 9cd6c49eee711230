using System.Collections.Generic;

public partial class GData
{
    /// <summary>
    /// The NPC rows of the scene loaded last (GrowDat_{scene}_C, by scene index).
    /// </summary>
    public List<sClientGrow> GetSceneNpcGrowList()
    {
        return mNpcGrowAy != null ? new List<sClientGrow>(mNpcGrowAy.Values) : new List<sClientGrow>();
    }
}
