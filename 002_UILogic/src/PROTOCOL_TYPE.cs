/// <summary>
/// Protocol types, holding just PKT_SDK with the explicit value 60.
/// </summary>
public enum PROTOCOL_TYPE
{
    PKT_SDK = 60,
}
