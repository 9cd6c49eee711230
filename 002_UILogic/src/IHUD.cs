using UnityEngine;

/// <summary>
/// 頭上資訊HUD介面
/// </summary>
public interface IHUD
{
    /// <summary>
    /// HUD掛物件
    /// </summary>
    GameObject HUDAnchor();

    /// <summary>
    /// 取得綁定的MONO物件
    /// </summary>
    GameObject MonoObject();

    /// <summary>
    /// HUDAnchor and MonoObject both return GameObjects with different roles. The remaining members
    /// supply the text and role the HUD shows.
    /// </summary>
    RoleController GetRoleControllerOnHUD();

    string GetNameOnHUD();

    string GetGuildNameOnHUD();

    /// <summary>
    /// Called to set up the HUD.
    /// </summary>
    void InitHUD();
}
