/// <summary>
/// Has a single member, ContestAtkIncrease, which takes the default value 0.
/// </summary>
public enum EItemAtkType
{
    ContestAtkIncrease,
}
