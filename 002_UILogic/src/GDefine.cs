/// <summary>
/// Shared game definitions: the base skill kinds.
/// </summary>
public static class GDefine
{
    public enum BASE_SKILL
    {
        TUPO,
    }
}
