/// <summary>
/// A static holder of constants rather than an enum; Messagebox is the int 0.
/// </summary>
public static class EGameUI
{
    public const int Messagebox = 0;
}
