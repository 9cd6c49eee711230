using System;
using UnityEngine;

//Enum Start
public enum EWarriorSortKind : byte
{
    /// <summary>全部</summary>
    All=0,    
    /// <summary>
    /// Explicit values 1 to 3. All is 0.
    /// </summary>
    kind1=1,
    kind2=2,
    Kind3=3
};
//Enum End
