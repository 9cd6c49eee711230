/// <summary> 點兵分支介面 </summary>
public interface IGrowItem
{
    void CloseUI();
    void ReturnPage();
    /// <summary>
    /// RightButton and LeftButton take no arguments, so each implementer must act on its own state.
    /// </summary>
    void RightButton();
    void LeftButton();
    void InitData();
}
