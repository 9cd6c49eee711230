/// <summary>
/// Values the message boxes hand back to their click events.
/// </summary>
public static class MessageBoxSystem
{
    public static class TYPE
    {
        /// <summary>
        /// The box's buttons go on with the action (the caller writes nothing else into the value).
        /// </summary>
        public const int DOWRITE = 1;
    }
}
