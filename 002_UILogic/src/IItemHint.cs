/// <summary> 道具 tip 界面 </summary>
public interface IItemHint
{
    /// <summary> 打開 tip </summary>
    void InitUI();
    /// <summary> 關閉 tip </summary>
    void CloseUI();
}
