/// <summary>
/// Answer to ActiveSys.Send_ActiveQuery.
/// </summary>
public delegate void ActiveQueryCallback(bool success);
