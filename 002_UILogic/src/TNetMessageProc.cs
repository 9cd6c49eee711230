/// <summary>
/// Handler for one TNetMsg, passed by ref so the struct is not copied.
/// </summary>
public delegate void TNetMessageProc(ref TNetMsg Msg);
