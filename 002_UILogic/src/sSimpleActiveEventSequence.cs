/// <summary>
/// One entry of a celebration tab's event list: the event and whether it shows a red dot.
/// </summary>
public struct sSimpleActiveEventSequence
{
    public ushort ID;
    public bool bShowPoint;
}
