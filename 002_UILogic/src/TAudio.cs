using UnityEngine;

/// <summary>
/// Index pairs with the AudioClip.
/// </summary>
public struct TAudio
{
    /// <summary> 編號 </summary>
    public int index;
    /// <summary> 物件  </summary>
    public AudioClip Clip;
}
