using UnityEngine;

/// <summary>
/// 大背包頁面客戶端介面
/// </summary>
public interface IBagUI:IUIStandBy
{
    /// <summary> 畫面初始化 </summary>
    void InitUI();

    /// <summary> 關閉介面 </summary>
    void CloseUI();
}
