/// <summary>
/// Operation codes; Player, valued 41, is the only member defined here.
/// </summary>
public enum OpCode
{
    Player = 41,
}
