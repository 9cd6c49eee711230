using System;
using UnityEngine;

//Enum Start
public enum UIKind
{
    /// <summary> 點將 </summary>
    CardWarrior,
    /// <summary> 合成 </summary>
    Combin,
    /// <summary> 升級 </summary>
    Lvup,
    /// <summary> 詳細資訊 </summary>
    Info
};
//Enum End
