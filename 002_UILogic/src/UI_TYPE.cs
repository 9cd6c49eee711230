/// <summary>
/// Int constants whose names carry their values: 16, 22 and 24.
/// </summary>
public static class UI_TYPE
{
    public const int UI016 = 16;
    public const int UI022 = 22;
    public const int UI024 = 24;
}
