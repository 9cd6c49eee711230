/// <summary> 商店主頁介面 </summary>
public interface IStore
{
    /// <summary> 返回上一頁 </summary>
    void Return();
    /// <summary>
    /// Refreshes the currency display after purchases.
    /// </summary>
    void CloseUI();
    void InitData();
    void RefreshCurrencyInfo();
}
