/// <summary>
/// Page indexes: NewHandBook is 57 and Notice is 58.
/// </summary>
public enum PageIdx
{
    NewHandBook = 57,
    Notice = 58,
}
