/// <summary> 個人檔案介面 </summary>
public interface IArchUI
{
    /// <summary>
    /// InitUI opens the screen and CloseUI closes it.
    /// </summary>
    void InitUI();
    void CloseUI();
}
