/// <summary>
/// UINameTopUIPanel is 0, and the other two members are fixed at 59 and 139.
/// </summary>
public enum UINameConst
{
    UINameTopUIPanel,
    UI059_Collection = 59,
    UINameViewShowPanel = 139,
}
