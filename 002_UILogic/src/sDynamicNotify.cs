/// <summary>
/// Pairs an sDynamicFlag value with an EFlagOperation named sOpt.
/// </summary>
public struct sDynamicNotify
{
    public sDynamicFlag sDyn;
    public EFlagOperation sOpt;
}
