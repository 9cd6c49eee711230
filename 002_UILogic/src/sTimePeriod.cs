/// <summary>
/// Design-table record; StructReader.ReadsTimePeriod fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTimePeriod
{
    public byte StartHour;
    public byte StartMinute;
    public byte EndHour;
    public byte EndMinute;
}
