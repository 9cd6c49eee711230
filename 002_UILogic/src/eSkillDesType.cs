/// <summary>
/// Single member PreView, which is 0 and therefore the enum's default.
/// </summary>
public enum eSkillDesType
{
    PreView,
}
