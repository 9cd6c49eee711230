using System;
using UnityEngine;

//Enum Start
public enum eCashFlowCsutomState
{
    /// <summary> 金流產品錯誤(可能是未上架或SDK有問題!) </summary>
    ErrorState_1 = 1,
    /// <summary> 無法取得金流產品訊息</summary>
    ErrorState_2 = 2,
    /// <summary> 開啟網頁失敗(通常的原因都是瀏覽網頁功能被關閉了!) </summary>
    ErrorState_3 = 3,
    /// <summary> 不知名的原因失敗 </summary>
    ErrorState_4 = 4,
    /// <summary> 啟動金流SDK失敗 </summary>
    ErrorState_5 = 5,
    /// <summary> 自創金流失敗狀態 </summary>
    ErrorState_6 = 6,
    /// <summary> 詢問產品儲值 </summary>
    OrderState_1 = 7,
    /// <summary> 詢問產品儲值已傳送 </summary>
    OrderState_2 = 8
}
//Enum End
