/// <summary>
/// Design-table record; StructReader.ReadsMissionStepStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMissionStepStorage
{
    public sMissionStepData BaseData;
    public int StoryNpcCount;
    [ArrayLength(5)]
    public sPathFindNpcStorage[] PathFindNpcAy;
}
