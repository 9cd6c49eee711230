/// <summary>
/// Has a single member, Basic, which takes the default value 0.
/// </summary>
public enum EBingo_RewardKind
{
    Basic,
}
