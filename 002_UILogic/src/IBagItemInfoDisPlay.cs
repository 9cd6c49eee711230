/// <summary>
/// 道具/裝備 介面
/// </summary>
public interface IBagItemInfoDisPlay
{
    /// <summary> 資訊更新用判別 </summary>
    int NowSelect { set; }

    /// <summary>
    /// 設定左側換頁狀態
    /// </summary>
    bool SetLeftPageFlag { get; }

    /// <summary>
    /// 道具資訊顯示
    /// </summary>
    /// <param name="btnIdx">物件索引值</param>
    void ItemInfoDisplay(int btnIdx);

    /// <summary>
    /// 強制更新介面
    /// </summary>
    void ItemUpDate();
}
