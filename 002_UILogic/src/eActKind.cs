/// <summary>
/// One activity kind. ACT_CONSUMER_RANK is fixed at 1, not 0.
/// </summary>
public enum eActKind
{
    ACT_CONSUMER_RANK = 1,
}
