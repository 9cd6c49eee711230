/*
 * Purchase result codes: Success_0 is 0, each suffix repeats its value, and None is 255, outside
 * the 1 to 12 error range.
 */
using System;
using UnityEngine;

//Enum Start
public enum eCashFlowState
{
    Success_0 = 0,
    PurchaseDataError_1 = 1,
    ReceiptHasExisted_2 = 2,
    ServerMaintain_3 = 3,
    BuyFailure_4 = 4,
    AddOrderFailure_5 = 5,
    ParameterEmpty_7 = 7,
    HashComparisonError_8 = 8,
    ParameterError_9 = 9,
    UnexpectedExceptionError_10 = 10,
    UIDOrServerIdError_11 = 11,
    QueryTheDatabaseError_12 = 12,
    None = 255,
}
//Enum End
