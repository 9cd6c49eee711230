/// <summary>
/// Pairs a ushort flag number with an EFlagOperation named sOpt.
/// </summary>
public struct sFlagNotify
{
    public ushort Flag;
    public EFlagOperation sOpt;
}
