using System;
using UnityEngine;

//Enum Start
public enum LoginType : byte
{
    /// <summary>
    /// Values are fixed provider codes rather than a sequence, so the declaration order does not
    /// matter.
    /// </summary>
    None,
    
    /// <summary> 拓未帳號系統 </summary>
    Topia = 26,
    /// <summary> 中文帳號系統 </summary>
    ZhongWen = 12,
    /// <summary> 網元聖堂帳號系統 </summary>
    YiJie = 28,
    /// <summary> 小米登入 </summary>
    Mi = 13,
    Facebook = 29,
    TerceraWeb = 30,
};
//Enum End
