namespace SG
{
    /// <summary>
    /// Screen numbers.
    /// </summary>
    public enum EUIType
    {
        UI008_HUD = 8,
    }
}
