/// <summary>
/// Message settings the stores show their notices with.
/// </summary>
public static class ConfigParam
{
    /// <summary>
    /// The sale income notice, shown as GroceryStore shows the same text.
    /// </summary>
    public const EMessageType ShowMessageTimeParam4001 = EMessageType.Normal;
}
