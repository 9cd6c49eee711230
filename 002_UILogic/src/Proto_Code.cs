/// <summary>
/// Protocol codes; Client_Map carries the explicit value 62.
/// </summary>
public enum Proto_Code
{
    Client_Map = 62,
}
