/// <summary>
/// Result codes valued 0 to 2, with sRC_OK as the default 0.
/// </summary>
public enum EResultCode
{
    sRC_OK,
    sRC_ERR_PARAMETER,
    sRC_ERR_TIME_NOT_MATCH,
}
