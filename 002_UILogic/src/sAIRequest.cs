using System;
using UnityEngine;

/// <summary>
/// AI要求結構(發送Log用)
/// </summary>
[Serializable]
public struct sAIRequest
{
    ///  <summary>    參照LogDef的要求類別與值   </summary>
    public byte Kind;
    ///  <summary>    參照LogDef的要求類別與值   </summary>
    public ushort Value;

    
}
