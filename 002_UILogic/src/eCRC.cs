/// <summary>
/// Holds one int constant, CM_FORMATION, with the value 57.
/// </summary>
public static class eCRC
{
    public const int CM_FORMATION = 57;
}
