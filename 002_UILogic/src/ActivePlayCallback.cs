/// <summary>
/// Answer to ActiveSys.Send_PlayActive.
/// </summary>
public delegate void ActivePlayCallback(bool success);
