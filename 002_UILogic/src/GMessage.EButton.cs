public partial class GMessage
{
    /// <summary>
    /// The buttons a message box offers; the values are the tags its click events get back.
    /// </summary>
    public enum EButton
    {
        No = 0,
        Yes = 1,
        YesNo = 2,
    }
}
