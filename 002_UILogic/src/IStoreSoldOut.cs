/// <summary> 商店銷售完畢商品介面 </summary>
public interface IStoreSoldOut
{
    /// <summary>
    /// Text and refresh for sold-out items.
    /// </summary>
    void SetSoldOutText();
    void ShowGetSoldOutText();
    void RefreshSoldOut();
}
