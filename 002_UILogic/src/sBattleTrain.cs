/// <summary>
/// An entry with a click action, an icon name and a text number.
/// </summary>
public struct sBattleTrain
{
    public System.Action Click;
    public string IconName;
    public uint NameNo;
}
