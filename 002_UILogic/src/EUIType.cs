namespace Framework
{
    /// <summary>
    /// Screen numbers by name, as UGUIManager keys its screens.
    /// </summary>
    public enum EUIType : byte
    {
        Main = 2,
        Buff = 7,
    }
}
