namespace GameSDK_QUARIZO.UI
{
    /// <summary>
    /// Kinds of message the account SDK's screens show; SimpleText is a plain line of text.
    /// </summary>
    public enum EMessageType : byte
    {
        SimpleText = 0,
    }
}
