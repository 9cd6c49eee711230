/// <summary>
/// Activity drop kinds.
/// </summary>
public static class ActivityData
{
    public enum EActDropType
    {
        CelebrityFame,
        LegionActivity,
    }
}
