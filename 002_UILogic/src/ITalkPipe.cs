using UnityEngine;

/// <summary>
/// 與NPC對話時角色與動作呈現介面
/// </summary>
public interface ITalkPipe
{
    /// <summary>
    /// 根據資訊所給予的座標位置，定位模型的位置並給予偏移量
    /// </summary>
    void SetModelOffset(ref sTalkInfo info);
    /// <summary>
    /// 顯示模型輪廓，給予玩家分辨發言對象
    /// </summary>
    void SetModelLocateSible(ref sTalkInfo info);
    /// <summary>
    /// 顯示模型
    /// </summary>
    void ShowModelInUse(ref sTalkInfo info);
    /// <summary>
    /// 給預旋轉角度
    /// </summary>
    void SetModelRotation(ref sTalkInfo info);
    /// <summary>
    /// 隱藏模型
    /// </summary>
    void HideModelUnUse(ref sTalkInfo info, ref sTalkInfo lastinfo);
    /// <summary>
    /// 播放指定NPC模型動作
    /// </summary>
    void PlayAni(ref sTalkInfo info, ref sTalkInfo lastinfo);
    /// <summary>
    /// 設定模型名子
    /// </summary>
    void SetName(ref sTalkInfo info, ref sTalkInfo lastinfo);

    /// <summary>
    /// 取得指定模型的座標
    /// </summary>
    Transform GetModelLocation(ref sTalkInfo info);
}
