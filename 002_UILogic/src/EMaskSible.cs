/// <summary>
/// Four values, 0 to 3, running from Front to BackGround in declaration order.
/// </summary>
public enum EMaskSible
{
    Front,
    Center,
    Middle,
    BackGround,
}
