/// <summary>
/// One preset kind, Count10Sec, which is first and so zero.
/// </summary>
public enum AudioPresetType
{
    Count10Sec,
}
