/// <summary>
/// Its one value, FeedBoBo, always equals the constant GConst.FEEDBOBO_ACTID.
/// </summary>
public enum ActID
{
    FeedBoBo = GConst.FEEDBOBO_ACTID,
}
