using System;
using UnityEngine;

//Enum Start
public enum eFateKind
{   
    /// <summary>
    /// Explicit values with gaps.
    /// </summary>
    NormalEquip = 2,//裝備
    SpecialEquip = 8,//特殊裝備(豪傑)
    Pet = 10,//寵物    
};
//Enum End
