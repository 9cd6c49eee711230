public partial class GMessage
{
    /// <summary>
    /// The buttons a message box offers.
    /// </summary>
    public enum EButton
    {
        Yes,
        No,
        YesNo,
    }
}
