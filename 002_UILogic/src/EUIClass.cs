/// <summary>
/// Explicit values that match the member names: UI002 is 2 and UI004 is 4.
/// </summary>
public enum EUIClass
{
    UI002 = 2,
    UI004 = 4,
}
