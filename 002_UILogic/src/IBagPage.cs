using UnityEngine;

/// <summary> 背包分頁 </summary>
public interface IBagPage
{
    /// <summary> 換頁 </summary>
    /// <param name="Obj">觸發物件</param>
    void PageSwitch(ref GameObject Obj);

    /// <summary> 設定物件名稱 </summary>
    void SetPageName();
}
