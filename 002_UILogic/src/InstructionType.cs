using UnityEngine;

/// <summary>
/// Byte-backed with implicit values: Hide 0, UI 1, Move 2.
/// </summary>
public enum InstructionType : byte
{
    /// <summary> 隱藏 </summary>
    Hide,
    /// <summary> 創建UI </summary>
    UI,
    /// <summary> 創建走動中的物件 </summary>
    Move,
}
