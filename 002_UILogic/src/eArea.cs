using System;
using UnityEngine;

//Enum Start
public enum eArea
{
    /// <summary>
    /// 空值
    /// </summary>
    [EnumOrderAttribute(Order = 0)]
    None = 0,
    /// <summary>
    /// 台灣
    /// </summary>
    [EnumOrderAttribute(Order = 1)]
    TW = 1,

    /// <summary>
    /// 香港
    /// </summary>
    [EnumOrderAttribute(Order = 2)]
    HK = 2,

    /// <summary>
    /// 澳門
    /// </summary>
    [EnumOrderAttribute(Order = 3)]
    MA = 3,

    /// <summary>
    /// 中國
    /// </summary>
    [EnumOrderAttribute(Order = 4)]
    CN = 4,

    /// <summary>
    /// 泰國
    /// </summary>
    [EnumOrderAttribute(Order = 5)]
    TH = 5,

    /// <summary>
    /// Global 為全球版 (G-OL（Asia）、G2、G3)
    /// </summary>
    [EnumOrderAttribute(Order = 6)]
    Global = 6,
};
//Enum End
