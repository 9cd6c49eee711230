/// <summary>
/// Design-table record; StructReader.ReadsLandMine fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sLandMine
{
    public ushort SceneIndex;
    public ushort SceneID;
    public ushort BlockNo;
    public byte Rate;
    [ArrayLength(3)]
    public sMineBattle[] sBattleAy;
}
