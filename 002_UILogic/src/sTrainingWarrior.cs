/// <summary>
/// Design-table record; StructReader.ReadsTrainingWarrior fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTrainingWarrior
{
    public byte ID;
    public ushort WarType;
    [ArrayLength(3)]
    public sTrainingPorp[] Porp;
    public ushort Repair;
}
