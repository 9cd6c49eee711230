/*
 * Passed to CashFlowVerifyCallback. Success_0 is 0, each name ends with its own value, and values
 * such as 2 are unused.
 */
using System;
using UnityEngine;

//Enum Start
public enum eCashFlowServerVerifyState
{
    Success_0 = 0,
    PurchaseDataError_1 = 1,
    MoneyError_3 = 3,
    RelayError_4 = 4,
    ParameterLost_7 = 7,
    ParameterEmpty_9 = 9,
    Exception_10 = 10,
    AccountOrServerIdEmpty_11 = 11,
    OrderStateError_13 = 13,
    DatabaseError_15 = 15,
    IPNotMatch_20 = 20,
    Exception2_99 = 99,
}
//Enum End
