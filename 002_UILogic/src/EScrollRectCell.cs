/// <summary>
/// Has a single member, UI148, with the explicit value 148.
/// </summary>
public enum EScrollRectCell
{
    UI148 = 148,
}
