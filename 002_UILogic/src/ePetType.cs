/// <summary>
/// Two pet types: Attack is 0 and Support is 1.
/// </summary>
public enum ePetType
{
    Attack,
    Support,
}
