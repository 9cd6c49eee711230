using System;
using UnityEngine;

//Enum Start
public enum eRoleType
{
    /// <summary> 場景 </summary>
    None,
    /// <summary> 出生 </summary>
    Born,
    /// <summary> 登入 </summary>
    Login,
    /// <summary> 等級提升 </summary>
    LevelUp
}
//Enum End
