/// <summary>
/// Settings the UI systems share.
/// </summary>
public static class UISystem
{
    /// <summary>
    /// The message type the UI systems show their server answers with.
    /// </summary>
    public const EMessageType eMessage = EMessageType.System;
}
