/// <summary>
/// Sparse explicit ids: BatleMain 11, UI060_Treasure 60, Login 101 and CreateRole 102.
/// </summary>
public enum EUIID
{
    BatleMain = 11,
    UI060_Treasure = 60,
    Login = 101,
    CreateRole = 102,
}
