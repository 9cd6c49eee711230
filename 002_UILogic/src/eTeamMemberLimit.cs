using System;
using UnityEngine;

//Enum Start
public enum eTeamMemberLimit : byte
{
    /// <summary>
    /// Count is 3, the number of members before it.
    /// </summary>
    None,
    /// <summary> 好友 </summary>
    Friend,
    /// <summary> 結義者 </summary>
    Sworn,
    Count
}
//Enum End
