/// <summary>
/// One entry of the version list: the program version and the data version it needs.
/// </summary>
public struct sVersionCheck
{
    public int ExeVer;
    public string DataVer;
}
