using System;
using UnityEngine;

//Enum Start
public enum EWaitPathFindCond : byte
{
    /// <summary>
    /// Byte-backed with implicit values: Win 0, Lose 1, Direct 2, Scene 3, None 4. Here None is not
    /// the zero value.
    /// </summary>
    Win,
    Lose,
    Direct,
    Scene,
    None,
};
//Enum End
