using UnityEngine;

/// <summary> 個人檔案分頁介面 </summary>
public interface IArchPage
{
    /// <summary>
    /// Page is a byte, so pages 0 to 255.
    /// </summary>
    void SetPage(byte page);
}
