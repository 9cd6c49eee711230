using System;
using UnityEngine;

//Enum Start
public enum eCashFlowDataKind
{
    /// <summary>
    /// Names combine area and provider. Values 1 to 17 are contiguous.
    /// </summary>
    None = 0,
    TW_Google = 1,
    TW_IOS = 2,
    TW_MyCard = 3,
    TW_Friday = 4,
    GLOBAL_Google = 5,
    /// <summary>
    /// GLOBAL_quarizo is the only non-store, non-card provider here.
    /// </summary>
    GLOBAL_quarizo = 6,
    GLOBAL_IOS = 7,
    HK_Google = 8,
    HK_IOS = 9,
    HK_MyCard = 10,
    HK_Alipay = 11,
    CN_Google = 12,
    CN_IOS = 13,
    CN_MyCard = 14,
    CN_Alipay = 15,
    TH_Google = 16,
    TH_IOS = 17,
}
//Enum End
