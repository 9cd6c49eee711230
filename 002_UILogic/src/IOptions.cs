using System.Collections.Generic;
/// <summary>
/// 選項介面
/// </summary>
public interface IOptions
{
    /// <summary>
    /// InitFlag shows whether InitData has run.
    /// </summary>
    List<OptionsSys.sOptionsData> OptionData { get; }
    bool InitFlag { get; }

    /// <summary> 判斷物件挂入系統 </summary>
    void InitData();
    void CloseUI();
}
