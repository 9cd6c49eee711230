/// <summary>
/// Protocol sub codes; only SDK_LOGIN_TEMPCODE_FB, valued 1, is declared in this enum.
/// </summary>
public enum PROTOCOL_SUB
{
    SDK_LOGIN_TEMPCODE_FB = 1,
}
