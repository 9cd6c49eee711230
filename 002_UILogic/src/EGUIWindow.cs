/// <summary>
/// Sparse window ids: UI_Main is 2 and UI_Arch is 36.
/// </summary>
public enum EGUIWindow
{
    UI_Main = 2,
    UI_Arch = 36,
}
