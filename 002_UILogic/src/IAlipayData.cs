/// <summary>
/// Read-only source of four strings: app ID, key, project name and seller.
/// </summary>
public interface IAlipayData
{
    string APPID { get; }
    string Key { get; }
    string ProjectName { get; }
    string Seller { get; }
}
