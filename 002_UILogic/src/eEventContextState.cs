using System;
using UnityEngine;

//Enum Start
public enum eEventContextState
{
    /// <summary>
    /// Ctxt_Error is 255, apart from the run states 0 to 3.
    /// </summary>
    Ctxt_Idle = 0,
    Ctxt_Run = 1,
    Ctxt_Wait = 2,
    Ctxt_RunEnd = 3,
    Ctxt_Error = 255,
}
//Enum End
