namespace PROTOCOL
{
    /// <summary>
    /// Message modules.
    /// </summary>
    public enum CSMG
    {
        MODULE = 43,
    }
}
