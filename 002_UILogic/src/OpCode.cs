public enum OpCode
{
    Player,
}
