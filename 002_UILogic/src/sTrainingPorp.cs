/// <summary>
/// Design-table record; StructReader.ReadsTrainingPorp fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTrainingPorp
{
    public byte Kind;
    public byte Arrow;
}
