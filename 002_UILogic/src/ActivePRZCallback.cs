/// <summary>
/// Answer to ActiveSys.Send_ActivePRZ: whether the draw succeeded, and the item it gave.
/// </summary>
public delegate void ActivePRZCallback(bool success, uint itemId);
