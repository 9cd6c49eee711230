/// <summary>
/// Two nations: Zebrang is 0 and Lockey is 1.
/// </summary>
public enum eNation
{
    Zebrang,
    Lockey,
}
