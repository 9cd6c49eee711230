/// <summary>
/// Single member Del, which is 0 and therefore the enum's default value.
/// </summary>
public enum eChangeValBtn
{
    Del,
}
