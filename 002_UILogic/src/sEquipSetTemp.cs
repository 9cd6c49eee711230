/// <summary>
/// Tally of the worn pieces of one equipment set.
/// </summary>
public struct sEquipSetTemp
{
    public ushort ID;
    public int Count;
}
