public interface IForgeUI
{
    /// <summary>
    /// RefreshData lets sub-pages refresh this main UI.
    /// </summary>
    void InitUI();
    void CloseUI();
    /// <summary> 給分支介面用來更新主介面、檢查RedPoint 的 </summary>
    void RefreshData();
}
