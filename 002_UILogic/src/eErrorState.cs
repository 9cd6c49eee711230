using System;
using UnityEngine;

//Enum Start
public enum eErrorState
{
    /// <summary>
    /// Names which state enum an error code belongs to.
    /// </summary>
    CashFlowState,
    eCashFlowCsutomState,
}
//Enum End
