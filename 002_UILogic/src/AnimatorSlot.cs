using System;
using UnityEngine;

/// <summary>
/// This Class Use By ResourceController.
/// </summary>
[Serializable]
public class AnimatorSlot : ScriptableObject
{
    /// <summary>
    /// The animator used by ResourceController.AnimatorSlot.
    /// </summary>
    public RuntimeAnimatorController animator;
}
