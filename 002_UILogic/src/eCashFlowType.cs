/*
 * Payment channel codes with sparse values, such as Web 60; All is 255.
 */
using System;
using UnityEngine;

//Enum Start
public enum eCashFlowType
{
    None = 0,
    IOS = 1,
    Google = 2,
    MyCard = 3,
    Alipay = 11,
    Web = 60,
    Friday = 61,
    SDK_quarizo = 79,
    All = 255,
}
//Enum End
