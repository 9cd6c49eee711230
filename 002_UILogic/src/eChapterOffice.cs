/// <summary>
/// Single member God, which is 0 and therefore the default value.
/// </summary>
public enum eChapterOffice
{
    God,
}
