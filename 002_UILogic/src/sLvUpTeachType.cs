/// <summary>
/// Design-table record; StructReader.ReadsLvUpTeachType fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sLvUpTeachType
{
    public byte OpenFunction;
    public byte TeachNo;
}
