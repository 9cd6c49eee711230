/// <summary>
/// A single condition kind, CondiValueThreshold, which as the first member is zero.
/// </summary>
public enum ActiveConditionKind
{
    CondiValueThreshold,
}
