/// <summary>
/// Result code. UPDATE_OK is fixed at 1, so 0 has no name.
/// </summary>
public enum eResultID
{
    UPDATE_OK = 1,
}
