using System;
using UnityEngine;

//Enum Start
public enum EWarriorPropType
{
    /// <summary> 武 </summary>
    STR,
    /// <summary> 智 </summary>
    INT,
    /// <summary> 統 </summary>
    LED,
    /// <summary> 政 </summary>
    POL,
    /// <summary> 魅 </summary>
    SEP,   
};
//Enum End
