using System;
using UnityEngine;

//Enum Start
public enum MainUIKind
{
    /// <summary>一般顯示</summary>
    Normal,
    /// <summary>副本顯示</summary>
    Dungeon,
    /// <summary>世界王活動</summary>
    Active,
};
//Enum End
